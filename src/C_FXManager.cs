/*
 * Spawns short-lived effects. AddFx clones the prefab at index type at a position, scales it under
 * this object, and destroys the clone after m_FxLife seconds.
 */
using UnityEngine;

public class C_FXManager : MonoBehaviour
{
	public static C_FXManager m_Instance {get; private set;}
	
	public GameObject[] m_FxPrefabs;
	public float m_FxLife = 2.0f;
	
	void Awake()
	{
		m_Instance = this;
	}
	
	public void AddFx(Vector3 pos, int type, float scale)
	{
		GameObject go = Instantiate(m_FxPrefabs[type], pos, Quaternion.identity) as GameObject;
		go.transform.parent = transform;
		go.transform.localScale = m_FxPrefabs[type].transform.localScale * scale;
		go.name = "P_Fx " + type;
		
		Destroy(go, m_FxLife);
	}
}
