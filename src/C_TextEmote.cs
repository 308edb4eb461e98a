/*
 * Animates a floating text popup: it grows in with a slight wobble, drifts upward, keeps facing
 * the camera and fades out before destroying itself.
 */
using UnityEngine;

public class C_TextEmote : MonoBehaviour {
	
	public float m_Life;
	public float m_Sizer;
	public Color m_Color;
	
	public int m_Icon;
	
	// Use this for initialization
	void Start () {
		m_Life = 1.5f;
		m_Icon = -1;
	}	
	
	public void Init(int icon) {
		m_Icon = icon;
		FaceCamera();
		m_Color = new Color(1,1,1,1);
		m_Sizer = 0;
		transform.localScale = new Vector3(m_Sizer, m_Sizer, m_Sizer);

		// turn off icon if set
		if(m_Icon==-1) transform.Find("Icon").gameObject.active = false;
	}
	
	void FaceCamera() {
		GameObject d = GameObject.Find("P_Camera").gameObject;
		transform.LookAt(d.transform.position);
		
		// LookAt points the forward axis at the camera, and the half turn flips it to face away.
		transform.Rotate(0, 180, 0);
	}
	
	// Update is called once per frame
	void Update () {
		// animate sizer
		if(m_Sizer < 2) m_Sizer += 10*Time.deltaTime;
		
		// Real time drives the wobble, so it pulses at 10 radians per second whatever the time
		// scale is.
		float _factor = 0.1f * Mathf.Sin(10*Time.realtimeSinceStartup);
		_factor += m_Sizer;
		transform.localScale = new Vector3(_factor, _factor, _factor);
		
		// update position
		Vector3 _loc = transform.position;
		_loc.y += 0.5f*Time.deltaTime;
		transform.position = _loc;
		
		// animate face camera
		FaceCamera();
		
		float _bright = m_Life;
		if(_bright > 1) _bright = 1;
		
		// Alpha follows m_Life, which drops from 1.5 by 0.5 per second, so the object is destroyed
		// about 3 seconds after Start.
		m_Color = new Color(1,1,1,m_Life);
		renderer.material.SetColor("_Color", m_Color);
		
		// update life
		m_Life-= 0.5f*Time.deltaTime;
		if(m_Life<0) Destroy(transform.gameObject);
	}
}
