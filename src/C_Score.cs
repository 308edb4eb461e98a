/*
 * Displays the share of C_Map's possible score not yet earned as a whole percentage, copies that
 * number into C_Persist, and pulses the text larger whenever the shown number changes.
 */
using UnityEngine;

public class C_Score : MonoBehaviour {
	public SpriteText m_pSpriteText;
	
	public int m_LastScore;
	public float m_Sizer;
	
	void Start () {
		float fScreenWidth = Screen.width;
		float fScreenHeight = Screen.height;
		
		float ratio = fScreenWidth/fScreenHeight;
		
		// The parent's x is scaled by the aspect ratio minus 0.33: at 1024x768 the factor is about
		// 1.003, at 1920x1080 about 1.45.
		float magicOffset = ratio-1.33f;
		magicOffset++;
		
		Vector3 p = transform.parent.position;
		p.x *= magicOffset;
		transform.parent.position = p;
		
		m_pSpriteText = GetComponent<SpriteText>();
		
		m_LastScore = -1;
		
		m_Sizer = 1.5f;
	}
	
	// Update is called once per frame
	void Update () {
		float _fMaxScore = C_Map.m_Instance.m_PossibleScore;
		float _fCurrentScore = C_Map.m_Instance.m_CurrentScore;
		float _fPercentage = _fCurrentScore/_fMaxScore;
		_fPercentage *= 100;
		// Inverted: with 200 possible and 50 current, 25 becomes 75 and the text reads 75%.
		_fPercentage = 100f-_fPercentage;
		m_pSpriteText.Text = ""+(int)_fPercentage+"%";
		
		// persist
		if(C_Persist.m_Instance != null) C_Persist.m_Instance.m_PercentComplete = (int)_fPercentage;
		
		// animate the text
		if(m_LastScore == -1) m_LastScore = (int)_fPercentage;
		if(m_LastScore != (int)_fPercentage) {
			// A change pops the scale to 2, which then shrinks by one unit per second back to
			// about 1.5.
			m_Sizer = 2f;
			m_LastScore = (int)_fPercentage;
		}
		m_pSpriteText.transform.localScale = new Vector3(m_Sizer, m_Sizer, 1f);
		if(m_Sizer > 1.5f) 		
		   m_Sizer-=Time.deltaTime;
	}
}
