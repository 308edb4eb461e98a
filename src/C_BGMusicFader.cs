using UnityEngine;

public class C_BGMusicFader : MonoBehaviour {
	private float FadeTimeMultiplyer = 0.2f;
	public static C_BGMusicFader m_Instance {get; private set;}
	
	void Awake()
	{
    	// Kept across scene loads so the music can fade out in the next scene.
    	DontDestroyOnLoad(transform.gameObject);
		m_Instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Music Fade out on loadlevel of main menu
		if(Application.loadedLevel != 0) {
			// 0.2 per second takes full volume to silence in 5 seconds. The object then destroys
			// itself.
			audio.volume -= FadeTimeMultiplyer * Time.deltaTime;
			if(audio.volume <= 0) {
				Destroy(transform.gameObject);
			}
		}
	}
	public void Reset()
	{
		audio.volume = 1;
	}
}
