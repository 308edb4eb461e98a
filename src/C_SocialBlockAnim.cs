/*
 * Drives idle crowd animation on a child named charactermodel. Once the current clip stops, it
 * waits half a second, then randomly cross-fades to one of five loops and sometimes floats a text
 * emote.
 */
using UnityEngine;

public class C_SocialBlockAnim : MonoBehaviour {
	
	public GameObject m_pModel;
	
	public string m_CurrentAnim;	
	
	public float m_Timer;
	
	void GetModelReference() {
		m_pModel = (transform.Find("charactermodel").gameObject);
		if(m_pModel == null) return;
	}
	
	// Use this for initialization
	void Start () {
		GetModelReference();
		
		m_CurrentAnim = "";
		
		m_Timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!m_pModel.animation.IsPlaying(m_CurrentAnim)) {
		
			m_Timer+=Time.deltaTime;
			if(m_Timer < 0.5f) return;
			
			m_Timer = 0;
			
			// Range(0,6) yields 0 to 5; 0 plays nothing, so the half-second wait repeats.
			int randomanim = Random.Range(0,6);
			if(randomanim == 1) {
				Play ("ChestBeatLoop");
				// Values 71 to 99 pass, a 29 in 100 chance, and the emote manager may still drop
				// the emote during its cooldown.
				if(Random.Range(0,100) > 70) C_TextEmoteManager.m_Instance.AddEmote(transform.position, "Grrr!");
			}
			if(randomanim == 2) {
				Play ("StampyLoop");
				if(Random.Range(0,100) > 70) C_TextEmoteManager.m_Instance.AddEmote(transform.position, "Bah!");
			}
			if(randomanim == 3) {
				Play ("ArgLoop");
				if(Random.Range(0,100) > 70) C_TextEmoteManager.m_Instance.AddEmote(transform.position, "Argh!");
			}
			if(randomanim == 4) {
				Play ("ArgLoop2");
				if(Random.Range(0,100) > 70) C_TextEmoteManager.m_Instance.AddEmote(transform.position, "Grumble!");
			}
			if(randomanim == 5) {
				Play ("FistshakeLoop");
				if(Random.Range(0,100) > 70) C_TextEmoteManager.m_Instance.AddEmote(transform.position, "Why?!!");
			}
		}
	}
	
    public void Play(string which) {
		if(m_pModel == 		null) return;
		
		// Requesting the clip that is already playing does not restart its cross-fade.
		if(m_pModel.animation.IsPlaying(which)) return;
		
		m_CurrentAnim = which;
        m_pModel.animation.CrossFade(which, 0.2f, PlayMode.StopAll);
    }
}
