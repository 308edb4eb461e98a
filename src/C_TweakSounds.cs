using UnityEngine;

public class C_TweakSounds : MonoBehaviour 
{
	//the singleton instance
	public static C_TweakSounds m_Instance
	{
		get;
		private set;
	}
	
	//our global volumes
	public float[] m_GlobalVolumes;
	
	/// <summary>
	/// Set in Awake so other components can reach it from their Start.
	/// </summary>
	void Awake()
	{
		//setup singleton
		m_Instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	
}
