/*
 * Moves this object to follow the mouse, converting its screen position to world space with
 * m_pCamera and then forcing z to m_Zplane.
 */
using UnityEngine;

public class C_CrossHair : MonoBehaviour {
	public static C_CrossHair m_Instance {get; private set; }
	public Vector3 m_MousePos;
	public Camera m_pCamera;
	public float m_Zplane;
	public bool m_IsValid;
	
	void Awake()
	{
		m_Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		m_IsValid = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_MousePos = Input.mousePosition;
		
		Vector3 pos = m_pCamera.ScreenToWorldPoint(new Vector3(m_MousePos.x, m_MousePos.y, 0));
		pos.z = m_Zplane;
		this.transform.position = pos;
	}
}
