using UnityEngine;

public class C_SkillPickup : MonoBehaviour {
	
	public int m_SkillNumber;
	public int m_SkillArchetype;
	public float m_SkillDuration;
	
	public float m_DrainSpeed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins at 40 degrees per second about the up axis.
		transform.Rotate(Vector3.up * 40.0f * Time.deltaTime);
	}
	
	public void SetType(int whichtype, int whicharchetype) {
		
	}
}
