/*
 * Plays the sound prefabs by index, either as a one-shot through this object's own AudioSource or
 * as a copy of the prefab placed at a world point that removes itself after the clip. Awake must
 * run first, since it sets the shared instance and the source.
 */
using UnityEngine;

public class C_GlobalSoundManager : MonoBehaviour
{
	public static C_GlobalSoundManager m_Instance {get; private set;}
	
	public GameObject[] m_SoundPrefabs;
	public AudioSource m_AudioSource;
	
	void Awake()
	{
		m_Instance = this;
		m_AudioSource = GetComponent<AudioSource>();
	}
	
	AudioSource GetPrefabSource(int i)
	{
		return m_SoundPrefabs[i].GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// The volume comes from the tweak table when it has an entry for this index, and otherwise
	/// from the prefab's own source.
	/// </summary>
	float GetVolume(int i, AudioSource source)
	{
		float volume = source.volume;
		if (C_TweakSounds.m_Instance != null && C_TweakSounds.m_Instance.m_GlobalVolumes != null
			&& i < C_TweakSounds.m_Instance.m_GlobalVolumes.Length)
		{
			volume = C_TweakSounds.m_Instance.m_GlobalVolumes[i];
		}
		return volume;
	}
	
	public void Play(int i)
	{
		AudioSource source = GetPrefabSource(i);
		
		m_AudioSource.PlayOneShot(source.clip, GetVolume(i, source));
	}
	
	public void PlayInSpace(int i, Vector3 pos)
	{
		AudioSource source = GetPrefabSource(i);
		
		GameObject go = Instantiate(m_SoundPrefabs[i], pos, Quaternion.identity) as GameObject;
		go.transform.parent = transform;
		go.name = "P_Sound " + i;
		
		AudioSource player = go.GetComponent<AudioSource>();
		player.loop = false;
		player.volume = GetVolume(i, source);
		player.Play();
		
		Destroy(go, source.clip.length + 0.5f);
	}
}
