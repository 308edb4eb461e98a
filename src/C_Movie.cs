/*
 * Plays a movie texture with its audio after a five-second delay, then loads Scene_Game with level
 * 0 selected once playback ends or Escape is held.
 */
using UnityEngine;
using System.Collections;

public class C_Movie : MonoBehaviour 
{
	public MovieTexture m_MovTexture;
	public bool m_Started = false;
	
	void Start() 
	{
		renderer.material.mainTexture = m_MovTexture;
		// Stopped first so neither picture nor sound runs before the coroutine starts them.
		m_MovTexture.Stop();
		transform.audio.Stop();
		StartCoroutine(StartMovie());
	}
	
	
	
	IEnumerator StartMovie()
    {
		print(Time.time);
		yield return new WaitForSeconds(5);
		print(Time.time);

		m_MovTexture.Play();
		transform.audio.Play();
		m_Started = true;

		yield return null;
	}
	
	void Update() 
	{
		// The flag keeps the not-yet-playing movie from triggering the scene change during the
		// delay.
		if(m_Started)			
		{
			if(!m_MovTexture.isPlaying)
			{
				m_Started = false;
				C_Persist.m_Instance.m_LevelSelected = 0;
				Application.LoadLevel("Scene_Game");
			}
			
			if(Input.GetKey(KeyCode.Escape))
			{
				m_Started = false;
				C_Persist.m_Instance.m_LevelSelected = 0;
				Application.LoadLevel("Scene_Game");
			}
		}
	}
}
