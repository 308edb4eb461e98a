using UnityEngine;

/// <summary>
/// Spawns text emotes as children and throttles the same text repeated back to back.
/// </summary>
public class C_TextEmoteManager : MonoBehaviour {
	public static C_TextEmoteManager m_Instance { get; private set;}
	
	public Material[] m_Materials;
	
	public GameObject P_Emote;
	
	public float m_Cooldown;
	
	string m_LastString;
	float m_CooldownTime;
	
	void Awake() {
		m_Instance = this;
	}
	
	// Use this for initialization
	void Start () {
		m_Cooldown = 0;
		m_LastString = "";
		m_CooldownTime = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_Cooldown>0) m_Cooldown-= Time.deltaTime*1;
	}
	
	public void AddEmote(Vector3 location, string content) {
		// A call is dropped while the cooldown runs. New text clears the cooldown. With a 1 s
		// cooldown, "Bah!" then "Bah!" both show and the second starts the cooldown, so a third
		// "Bah!" inside 1 s is dropped.
		if(m_Cooldown > 0) return;
		m_Cooldown = m_CooldownTime;
		
		// if word was different from last word, reset cooldown
		if(m_LastString != content) m_Cooldown = 0;
		
		m_LastString = content;
		
		GameObject gcon;
		gcon = Instantiate(P_Emote, location, Quaternion.identity) as GameObject;
		gcon.transform.parent = transform;
		gcon.name = "P_Emote "+content;
		
		// get text and change it
		gcon.GetComponent<TextMesh>().text = content;
		
		// init
		gcon.GetComponent<C_TextEmote>().Init(-1);
	}
	
	/// <summary>
	/// icon must index m_Materials, and the emote prefab needs an "Icon" child.
	/// </summary>
	public void AddEmote(Vector3 location, string content, int icon) {
		if(m_Cooldown > 0) return;
		m_Cooldown = m_CooldownTime;
		
		// if word was different from last word, reset cooldown
		if(m_LastString != content) m_Cooldown = 0;
		
		m_LastString = content;
		
		GameObject gcon;
		gcon = Instantiate(P_Emote, location, Quaternion.identity) as GameObject;
		gcon.transform.parent = transform;
		gcon.name = "P_Emote "+content;
		
		// get text and change it
		gcon.GetComponent<TextMesh>().text = content;
		
		// init
		gcon.GetComponent<C_TextEmote>().Init(icon);
		
		gcon.transform.Find("Icon").renderer.material = m_Materials[icon];
	}
	
}
