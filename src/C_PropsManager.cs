/*
 * Spawns wearable prop pickups from four prefab arrays at a given ground position and parents each
 * copy under this object. Other scripts call the Drop methods through the m_Instance set in Awake.
 */
using UnityEngine;

public class C_PropsManager : MonoBehaviour {
	
	public static C_PropsManager m_Instance { get; private set;}
	
	public GameObject[] P_Hats;
	public GameObject[] P_Glasses;
	public GameObject[] P_Backpacks;
	public GameObject[] P_Gloves;
	
	void Awake() {
		m_Instance = this;	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void DropHat(float cx, float cz, int which) {
		// Passing -1 picks a random prefab: the int form of Random.Range excludes its maximum, so
		// with 4 hats the index is 0 to 3. Any other value must be a valid index.
		if(which==-1) which = Random.Range(0, P_Hats.Length);
		
		GameObject gcon;		
		
		// Hats and backpacks spawn at height 0.8, glasses and gloves at 0.7.
		Vector3 location = new Vector3(cx, 0.8f, cz);
		gcon = Instantiate(P_Hats[which], location, Quaternion.identity) as GameObject;
		// Parenting keeps the spawned props grouped under the manager in the hierarchy.
		gcon.transform.parent = transform;
		gcon.name = "P_Hat "+which;
	}
	
	public void DropGlasses(float cx, float cz, int which) {
		if(which==-1) which = Random.Range(0, P_Glasses.Length);
		
		GameObject gcon;
		
		Vector3 location = new Vector3(cx, 0.7f, cz);
		gcon = Instantiate(P_Glasses[which], location, Quaternion.identity) as GameObject;
		gcon.transform.parent = transform;
		gcon.name = "P_Hat "+which;
	}	
	
	public void DropBackpack(float cx, float cz, int which) {
		if(which==-1) which = Random.Range(0, P_Backpacks.Length);
		
		GameObject gcon;		
		
		Vector3 location = new Vector3(cx, 0.8f, cz);
		gcon = Instantiate(P_Backpacks[which], location, Quaternion.identity) as GameObject;
		gcon.transform.parent = transform;
		gcon.name = "P_Hat "+which;
	}
	
	
	public void DropGlove(float cx, float cz, int which) {
		if(which==-1) which = Random.Range(0, P_Gloves.Length);
		
		GameObject gcon;		
		
		Vector3 location = new Vector3(cx, 0.7f, cz);
		gcon = Instantiate(P_Gloves[which], location, Quaternion.identity) as GameObject;
		gcon.transform.parent = transform;
		gcon.name = "P_Hat "+which;
	}
}
