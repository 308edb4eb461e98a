/*
 * Keeps a single scene-wide registry of the walking characters it spawns and answers proximity
 * queries about them. AddAngry instantiates a prefab under this object, configures its
 * C_AngryActions and appends it to m_AngryList, up to m_MaxNumAngries. The cat and hulk spawners
 * parent their objects here too but do not add them to the list. Each frame, Update first removes
 * entries flagged m_ClearMe and spawns a replacement of the same archetype at a random building
 * door. It then nudges apart the neighbours of one randomly chosen crowded character. The query
 * methods scan the list in order, filtering on m_AtTargetLocation and m_UsingSkill.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_AngryManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so other scripts can reach the manager through this from their Start
	/// onward; a second manager would overwrite it.
	/// </summary>
	public static C_AngryManager m_Instance {get; private set;}
	public GameObject P_AngryPrefab;
	public GameObject P_AngryHulkPrefab;
	public GameObject P_AngryCatPrefab;
	
	/// <summary>
	/// Hard cap checked by AddAngry; spawns beyond it are dropped silently.
	/// </summary>
	public int m_MaxNumAngries=30;
	/// <summary>
	/// Only characters made by AddAngry are stored here; a character's index equals its m_ID only
	/// until an earlier entry is removed.
	/// </summary>
	public List<GameObject> m_AngryList = new List<GameObject>();

	// Private
	void Awake()
	{
		m_Instance = this;
	}

	// Use this for initialization
	void Start () {
		Init();
	}
	
	void Init()
	{
	}

	public void AddAngryCat(Vector3 spawnpos)
	{
		GameObject g;
		g = Instantiate(P_AngryCatPrefab,spawnpos,Quaternion.identity) as GameObject;		
		// Random.Range with integers excludes the upper bound, so the yaw is a whole number from 0
		// to 359.
		g.transform.eulerAngles = new Vector3(0,Random.Range(0,360),0);
		g.transform.parent = transform;
		g.name = "P_AngryCat";
	}

	public void AddAngry(Vector3 spawnpos, int archetype, int state)
	{
		bool ismale;
		ismale = true;
		// The integer range is 0 to 99, so the values 51 to 99 give female: a 49% chance against
		// 51% male.
		if((Random.Range(0,100))>50) {
			ismale = false;
		}
		AddAngry(spawnpos,archetype,state,ismale);
	}
	
	public void AddAngry(Vector3 spawnpos, int archetype, int state, bool ismale)
	{		
		GameObject g;
		
		if(m_AngryList.Count >= m_MaxNumAngries) {
			return;
		}
		
		g = Instantiate(P_AngryPrefab,spawnpos,Quaternion.identity) as GameObject;		
		// The yaw is 180 plus a whole number from -40 to 39, so new characters face roughly along
		// -Z, between 140 and 219 degrees.
		g.transform.eulerAngles = new Vector3(0,180+Random.Range(-40,40),0);
		g.transform.parent = transform;
		// Name and ID both use the count before this entry is added, so the first spawn is
		// "P_Angry 0" with m_ID 0.
		g.name = "P_Angry "+m_AngryList.Count;
		
		C_AngryActions a;
		a = g.GetComponent<C_AngryActions>();
		a.m_Archetype  = archetype;
		a.m_ID = m_AngryList.Count;
		
		// Archetype and ID are assigned before Init runs.
		a.Init(ismale);
		
		// Only -1 starts the character asleep; any other state, such as the 1 used for
		// replacements, leaves it as Init left it.
		if(state == -1) {
			a.StartAsleep();
		}
		
		
		m_AngryList.Add(g);
	}
	
	
	
	/// <summary>
	/// Hulks are parented to the manager but kept out of m_AngryList, so list queries and removal
	/// never see them; whichpath is stored as the hulk's patrol list index.
	/// </summary>
	public void AddAngryHulk(Vector3 spawnpos, int archetype, int whichpath)
	{
		GameObject g;
		g = Instantiate(P_AngryHulkPrefab,spawnpos,Quaternion.identity) as GameObject;
		g.transform.parent = transform;
		g.name = "P_AngryHulk";
		
		C_AngryHulk ua;
		ua = g.GetComponent<C_AngryHulk>();
		ua.m_Archetype = archetype;
		ua.m_WhichPatrolList = whichpath;
	}
	
	
	public GameObject FindActiveAngry()
	{
		int i;
		C_AngryActions aa;
		
		i=0;

		while(i<m_AngryList.Count) {
			aa = m_AngryList[i].GetComponent<C_AngryActions>();
			// Returns the first awake character in list order, or null when the list is empty or
			// everyone is asleep.
			if(!aa.m_Asleep) { return m_AngryList[i]; }
			i++;
		}
		return null;
	}

	/// <summary>
	/// Pushes every listed character that is closer than 0.75 to location, but not exactly on it,
	/// away from it. An extra 0.5 is added to x on whichever side the character stands. Returns how
	/// many were pushed. Example: a character at offset (0.3,0,0.4) has distance 0.5 and normalizes
	/// to (0.6,0,0.8), which becomes (1.1,0,0.8) for GetShuffled.
	/// </summary>
	public int TryShuffle(Vector3 location)
	{	
		int retval;
		
		int j;
		retval =0;
		Vector3 delta,shuffle;
		float margin;
		C_AngryMover m;
		
		delta = new Vector3();
		shuffle = new Vector3();
		margin = 0.75f;
		

		for(j=0;j<m_AngryList.Count;j++) {
			m = m_AngryList[j].GetComponent<C_AngryMover>();
		
			delta = m_AngryList[j].transform.position - location;
			// The zero-distance exclusion keeps a character that calls this with its own position
			// from pushing itself.
			if(delta.magnitude > 0 && delta.magnitude < margin) {
				shuffle = delta.normalized;
				if(m_AngryList[j].transform.position.x < location.x) {
					shuffle.x = shuffle.x - 0.5f;
				} else if(m_AngryList[j].transform.position.x > location.x) {
					shuffle.x = shuffle.x+ 0.5f;
				}
				m.GetShuffled(shuffle);
				retval++;
			}
		}
		return retval;
	}
	public void CheckForCrowd()
	{
		int i, id;
		Vector3 delta,newpos;
		float mindist;
		
		if(m_AngryList.Count == 0) {
			return;
		}
			
		// Only one randomly chosen character is tested per frame.
		id = Random.Range(0,m_AngryList.Count);
		
		newpos = m_AngryList[id].transform.position;
		mindist = 0.5f;
	
		
		for(i=0;i<m_AngryList.Count;i++) {
			if(i!=id) {
				delta = m_AngryList[i].transform.position - newpos;
				// TryShuffle runs once per neighbour found inside 0.5, so everyone within 0.75 of
				// the chosen character can be pushed several times in one frame; the chosen
				// character sits at distance zero and never moves.
				if(delta.magnitude < mindist) {
					TryShuffle(newpos);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Returns the first character in list order within margin, not necessarily the nearest, or
	/// null.
	/// </summary>
	public C_AngryActions NearbyAngry(Vector3 location, float margin)
	{
		int i;
		Vector3 delta;
		C_AngryActions aa;
			

		for(i=0;i<m_AngryList.Count;i++) {
			delta = m_AngryList[i].transform.position - location;
			
			if(delta.magnitude < margin) {
				aa = m_AngryList[i].GetComponent<C_AngryActions>();
				return aa;
			}
		}			
		return null;
	}
	
	/// <summary>
	/// Reports 1 if any character that stands at its target location and uses skill 3, 4, 5, 6 or 8
	/// is within 2 units of location, otherwise 0.
	/// </summary>
	public float AwakeAngry(Vector3 location)
	{
		int i;
		Vector3 delta;
		float margin;
		C_AngryActions aa;
		
		margin = 2;
			

		for(i=0;i<m_AngryList.Count;i++) {
			aa = m_AngryList[i].GetComponent<C_AngryActions>();
			if(aa.m_AtTargetLocation == 1) {
				if(  (aa.m_UsingSkill == 3) ||
					 (aa.m_UsingSkill == 4) ||
					 (aa.m_UsingSkill == 5) ||
					 (aa.m_UsingSkill == 6) ||
					 (aa.m_UsingSkill == 8) ) {
					
					delta = m_AngryList[i].transform.position - location;
					if(delta.magnitude < margin) {
						return 1;
					}
				}
			}
		}			
		return 0;
	}
	
	
		
	/// <summary>
	/// Returns the nearest character at its target location using skill 6 or 8 within 1.6 units, or
	/// null; max_dist starts at 1000, so the first qualifying character always sets it.
	/// </summary>
	public GameObject AOEAngry(Vector3 location)
	{
		int i;
		Vector3 delta;
		float max_dist = 1000;
		float margin;
		C_AngryActions aa;
		int retid = -1;
		
		margin = 1.6f;
		
		for(i=0;i<m_AngryList.Count;i++) {
			aa = m_AngryList[i].GetComponent<C_AngryActions>();
			if(aa.m_AtTargetLocation == 1) {
				if(  (aa.m_UsingSkill == 6) ||
				 (aa.m_UsingSkill == 8) ) {
					
					delta = m_AngryList[i].transform.position - location;
					if(delta.magnitude < margin && delta.magnitude < max_dist ) {
						max_dist = delta.magnitude;
						retid = i;
					}
				}
			}
		}			
		if(retid == -1) {
			return null;
		}			
		return m_AngryList[retid];
	}
		
		
	/// <summary>
	/// Works like AwakeAngry but also accepts skill 7, and returns the first matching character in
	/// list order rather than a flag.
	/// </summary>
	public GameObject AwakeHulk(Vector3 location)
	{
		int i;
		Vector3 delta;
		float margin;
		C_AngryActions aa;
		
		margin = 2;
			

		for(i=0;i<m_AngryList.Count;i++) {
			aa = m_AngryList[i].GetComponent<C_AngryActions>();
			if(aa.m_AtTargetLocation == 1) {
				if(  (aa.m_UsingSkill == 3) ||
					 (aa.m_UsingSkill == 4) ||
					 (aa.m_UsingSkill == 5) ||
					 (aa.m_UsingSkill == 6) ||
					 (aa.m_UsingSkill == 7) ||
					 (aa.m_UsingSkill == 8) ) {

					delta = m_AngryList[i].transform.position - location;
					if(delta.magnitude < margin) {
						return m_AngryList[i];
					}
				}
			}
		}			
		return null;
	}
	
	/// <summary>
	/// Returns 1 if any character at its target location using skill 13 is within 2 units, else 0;
	/// WhosCupOfTea below returns the nearest such character instead.
	/// </summary>
	public float CupOfTea(Vector3 location)
	{
		int i;
		Vector3 delta;
		float margin;
		C_AngryActions aa;
		
		margin = 2;
			

		for(i=0;i<m_AngryList.Count;i++) {
			aa = m_AngryList[i].GetComponent<C_AngryActions>();
			if(aa.m_AtTargetLocation == 1 && aa.m_UsingSkill == 13) {
				
				delta = m_AngryList[i].transform.position - location;
				if(delta.magnitude < margin) {
					return 1;
				}
			}
		}			
		return 0;
	}
	public GameObject WhosCupOfTea(Vector3 location)
	{
		int i;
		Vector3 delta;
		float margin;
		float max_dist;
		C_AngryActions aa;
		int retid;
		
		retid = -1;
		
		margin = 2.0f;
		max_dist = 1000;
			

		for(i=0;i<m_AngryList.Count;i++) {
			aa = m_AngryList[i].GetComponent<C_AngryActions>();
			if(aa.m_AtTargetLocation == 1 && aa.m_UsingSkill == 13) {
				
				delta = m_AngryList[i].transform.position - location;
				if(delta.magnitude < margin && delta.magnitude < max_dist) {
					max_dist = delta.magnitude;
					retid = i;
				}
			}
		}
		if(retid == -1) {
			return null;
		}
		return m_AngryList[retid];
	}
	
	// Update is called once per frame
	void Update () {
		// Removal runs before the crowd check, so the random pick in CheckForCrowd only lands on
		// characters still in the list.
		RemoveAngries();
		CheckForCrowd();
	}

	
	/// <summary>
	/// Makes up to ten passes over the square city plan and gives each cell whose plan value is 160
	/// a 49% chance of being picked. The first pick spawns an awake character of the given
	/// archetype outside that building's doorway and returns. If ten passes pick nothing, no
	/// replacement is spawned.
	/// </summary>
	void InputReplacementAngry(int type, float howmany)	
	{
		GameObject map;
		C_Map m;
		C_BuildingInfo b;
		int x,y;
		int cp,id;
		Vector3 door;
		bool gotone;
		int trys;
			
		// Reput in
		map = GameObject.Find("P_Map").gameObject;
		m = map.GetComponent<C_Map>();

		gotone = false;
		trys=0;
		while(!gotone && trys < 10) {
			trys++;
			for(x=0;x<m.m_MapWidth;x++) {
				for(y=0;y<m.m_MapWidth;y++) {
					cp = (int)(m.m_CityPlanArray.Read(x,y));
					if(cp == 160 && Random.Range(0,100)>50) {
						// The building grid is indexed row by row as y*width + x, so on a 10-wide
						// map cell (3,2) is 23.
						id = y*m.m_MapWidth + x;
						door = m.m_BuildingGrid[id].transform.position;
						b = m.m_BuildingGrid[id].GetComponent<C_BuildingInfo>();
						door.y += b.m_DoorwayOffset.y;							
						// The doorway's x and z offsets are scaled by a random 1 to 2, which
						// scatters spawns in front of the door; y uses the offset unscaled.
						door.x += b.m_DoorwayOffset.x * Random.Range(1.0f,2.0f);
						door.z += b.m_DoorwayOffset.z * Random.Range(1.0f,2.0f);

						AddAngry(door,type,1);
						C_TextEmoteManager.m_Instance.AddEmote(door,"I'm new!");

						gotone = true;
						x = y = m.m_MapWidth;						
						return;
					}
				}
			}
		}
	}

	void RemoveAngries()
	{
		int type;
		float ha;
		int i;
		C_AngryActions aa;
		
		ha = 0;

		for( i = 0 ; i < m_AngryList.Count; i++ ) {
			aa = m_AngryList[i].GetComponent<C_AngryActions>();
			// The archetype is read before Destroy so the replacement keeps it.
			if(aa.m_ClearMe) {
				type = aa.m_Archetype;
				Destroy( m_AngryList[i] );
				m_AngryList.RemoveAt( i );
				InputReplacementAngry(type, ha);						
				ha++;
			}
		} 
	}
	
	/// <summary>
	/// Destroys every child of the manager, which includes listed characters, cats and hulks, since
	/// all spawners parent here; m_AngryList is not cleared.
	/// </summary>
	public void KillHulks()
	{
		int i;
		for(i=0;i<transform.childCount;i++) {
			Destroy(transform.GetChild(i).gameObject);
		}
	}
	/// <summary>
	/// Destroy takes effect at the end of the frame, but the list is emptied at once, so queries in
	/// the meantime see no characters.
	/// </summary>
	public void KillList()
	{
		int i;
		for(i=0;i<m_AngryList.Count;i++) {
			Destroy(m_AngryList[i]);
		}
		m_AngryList.Clear();
	}
	
}
