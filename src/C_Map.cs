/*
 * Builds and runs a square tile map. A byte-per-cell plan is read from a Map file into
 * m_CityPlanArray, then path nodes, enemy spawns and building prefabs are created from the cell
 * codes, and marked scenery meshes are merged. Each frame the happiness grid decays and is
 * refilled by emitters at certain codes, the plan is scanned for the level's goal code, and the
 * score is recomputed from each building's m_Score. Awake publishes the singleton, and Start picks
 * the level and calls Init, which creates the arrays that ResetWorld and every later method rely
 * on.
 */
using UnityEngine;
using System.IO;

public class C_Map : MonoBehaviour 
{
	/// <summary>
	/// Side length of the square grid; the map file must hold at least width*width bytes, read one
	/// per cell.
	/// </summary>
	public int m_MapWidth = 32;
	/// <summary>
	/// Set in Init to width squared, so ClearMap covers every cell of m_BuildingGrid.
	/// </summary>
	public int m_MapLength;
	public C_Array m_CityPlanArray;
	public C_Array m_HappyArray;
	public GameObject [] P_Buildings;
	public GameObject P_PathNode;
	/// <summary>
	/// One spawned building per cell, indexed z*width+x, so cell (3,2) on a 32-wide map is slot 67.
	/// </summary>
	public GameObject [] m_BuildingGrid;
	public int m_Walkable = 1;
	public int m_MapNumber = 1;
	public GameObject [] P_SkillBooks;
	public bool m_Combine = false;
	/// <summary>
	/// Cell-centre positions of code 67 cells, built in PlacePathNodes with room for 20 and then
	/// trimmed to the number found.
	/// </summary>
	public Vector3 [] m_AngryHulkSpots;
	/// <summary>
	/// Same as m_AngryHulkSpots but for code 68 cells.
	/// </summary>
	public Vector3 [] m_AngryHulkSpots2;
	/// <summary>
	/// Both scores are 0 or below: m_PossibleScore is minus the sum of all building scores'
	/// magnitudes, captured once per reset, and m_CurrentScore is the sum of the negative ones
	/// only.
	/// </summary>
	public int m_PossibleScore;
	public int m_CurrentScore;

	/// <summary>
	/// Minimum happiness kept on road cells (codes 31 to 94) after each frame's decay.
	/// </summary>
	public float m_EmitterCleanRoad = 0.5f;
	public int m_EmitterBasicRange = 4;
	public float m_EmitterBasicPeakValue = 0.5f;
	
	public int m_Emitter2Range = 4;
	public float m_Emitter2PeakValue = 0.5f;
	
	public int m_Emitter3Range = 4;
	public float m_Emitter3PeakValue = 0.5f;
	public GameObject m_pTutorial;
	public GameObject m_pBoxCollider;

	
	/// <summary>
	/// Set in Awake, so other components can reach the map from their own Start.
	/// </summary>
	public static C_Map m_Instance{get; private set;}
	
	void Awake ()
	{
		m_Instance = this;
	}
	
	
	void Start() 
	{
		// Without a C_Persist instance the level number set in the inspector is kept.
		if(C_Persist.m_Instance != null)
		{
			m_MapNumber = C_Persist.m_Instance.m_LevelSelected;
		}
		
		Init();
	}
	
	void CombineMeshes(GameObject holder, GameObject destination, bool hascollider,bool upnormals)
	{
		destination.GetComponent<MeshFilter> ().mesh = new Mesh ();
		MeshFilter [] meshFilters = holder.GetComponentsInChildren<MeshFilter> ();
		CombineInstance [] combine = new CombineInstance [meshFilters.Length];

		int i = 0;
		while (i < meshFilters.Length) 
		{
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			i++;
		}

		destination.GetComponent<MeshFilter> ().mesh = new Mesh ();
		destination.GetComponent<MeshFilter> ().mesh.CombineMeshes (combine,true,true);
		
		i = 0;
		while (i < holder.transform.childCount) 
		{

			// Destroy is deferred to the end of the frame, so childCount stays the same during
			// this loop and GetChild(i) reaches every child.
			Destroy(holder.transform.GetChild(i).gameObject);
			i++;
		}
		
		destination.gameObject.active = true;
		
		if(hascollider)
		{	
			// The collider is given the merged mesh so collisions match the combined scenery.
			MeshCollider mc = destination.GetComponent<MeshCollider> ();
			mc.sharedMesh = destination.GetComponent<MeshFilter> ().mesh;
		}
		
	}

	void CombineScenery()
	{
		// PlaceBuilding parents building ID 146 under P_Combined and ID 145 under P_Combined2, so
		// each holder is merged into its own mesh.
		GameObject holder = GameObject.Find ("P_Combined").gameObject;
		GameObject dest = GameObject.Find ("P_Combined2").gameObject;
		
		CombineMeshes(holder,holder,true,false);
		CombineMeshes(dest,dest,true,false);
	}

	void ClearMap()
	{
		// Entries are destroyed but not set to null here; PlaceBuilding overwrites each slot
		// anyway.
		for (int i = 0; i < m_MapLength; i++)
		{
			if (m_BuildingGrid [i] != null)
			{
				Destroy (m_BuildingGrid [i]);
			}
		}
	}
	
	void LoadMapFromFile()
	{	
		ClearMap();
		
		string filename;
		// In the editor the map is read from the project's assets folder, in a build from the data
		// folder.
		if(Application.isEditor)
		{
			filename = "Assets//T_MAPS//Map"+m_MapNumber+".map";
		}
		else
		{
			filename = Application.dataPath+"/Map"+m_MapNumber+".map";
		}
		
		FileStream f = new FileStream (filename, FileMode.Open, FileAccess.Read);
		BinaryReader r = new BinaryReader (f);
		
		
		float tt = 0;
		// The file holds rows top to bottom: row i goes to z = width-1-i, so on a 32-wide map the
		// first byte lands at (0,31) and the last at (31,0).
		for (int i = 0; i < m_MapWidth; i++)
		{
			for (int j = 0; j < m_MapWidth; j++)
			{
				tt = r.ReadByte ();
				m_CityPlanArray.Write (j, m_MapWidth - 1 - i, tt);
				
			}
		}
		
		r.Close ();
		f.Close ();
		
		// Maps 0, 1 and 2 show the tutorial object; every other map hides it.
		if(m_MapNumber == 0)
		{
			m_pTutorial.SetActiveRecursively(true );
		}
		else if(m_MapNumber == 1)
		{
			m_pTutorial.SetActiveRecursively(true );
		}
		else if(m_MapNumber == 2)
		{
			m_pTutorial.SetActiveRecursively(true );
		}
		else
		{
			m_pTutorial.SetActiveRecursively(false );
		}
	}
	
	
	/// <summary>
	/// Spawns every P_SkillBooks prefab whose m_SkillNumber equals whichtype, so none match means
	/// nothing spawns and duplicates spawn several. Each copy goes at the cell centre, 0.8 high,
	/// under P_PickUps.
	/// </summary>
	public void DropSkill(float cx,float cz, int whichtype)
	{
		GameObject go;	
		GameObject skillbooks = GameObject.Find ("P_PickUps").gameObject;
		
		cx += 0.5f;
		cz += 0.5f;
		
		Vector3 p = new Vector3 (cx,0.5f,cz);
		
		for (int i = 0; i < P_SkillBooks.Length; i++)
		{
			C_SkillPickup skill = P_SkillBooks[i].GetComponent<C_SkillPickup> ();
			
			if(skill.m_SkillNumber == whichtype)
			{
				// This height replaces the 0.5 set in p above.
				p.y = 0.8f;
				go = Instantiate (P_SkillBooks [i], p, Quaternion.identity) as GameObject;
				go.transform.parent = skillbooks.transform;
				go.name = "P_SkillBook "+whichtype;
			}
		}


	}
	
	
	/// <summary>
	/// Raises each cell in a square of offsets from -radius to radius-1 on both axes to
	/// amount*(radius-d)/radius, where d is the distance from the offset to the centre, keeping
	/// whichever is larger. With radius 4 and amount 0.5, offset (2,0) gives 0.5*2/4 = 0.25.
	/// Offsets farther than radius give negative values and never lower a cell. A radius of 0 skips
	/// the loops.
	/// </summary>
	public void EmitHappiness(int cx, int cz , float amount , int radius , int whichtype)
	{
		int x = cx;
		int y = cz;

		float distance;
		float setamount;
		float current;
 
		Vector2 center = new Vector2(x,x);
		Vector2 targetpoint;
		
		for (int i = -radius; i < radius; i++) 
		{
			for(int j = -radius; j < radius; j++)
			{
				targetpoint = center;
				targetpoint.x += i;
				targetpoint.y += j;
				
				distance = Vector2.Distance(center,targetpoint);
				distance =  radius - distance;
				distance /= radius;
				setamount = amount * distance;
				current = m_HappyArray.Read(i+x,j+y);
				if(setamount > current)
				{
					m_HappyArray.Write(i+x ,j+y , setamount);
				
				}
			} 
		}

	}
	
	void UpdateEmitters()
	{
		// The first pass halves every cell, so a cell no emitter reaches fades 0.4, 0.2, 0.1 over
		// successive frames. The second pass then reapplies road minimums and emitters.
		int val = 0;
		float val2 = 0;
		float cleanmount = m_EmitterCleanRoad;
		
		for (int i = 0; i < m_MapWidth; i++)
		{
			for (int j = 0; j < m_MapWidth; j++)
			{
				val2 = m_HappyArray.Read (i, j);

				m_HappyArray.Write (i, j , val2 / 2);
			}
		}
		
		// radius and amount are reused; only the code 133 and 2x2 branches below read them.
		int radius = m_Emitter2Range;
		float amount = m_Emitter2PeakValue;
		
		for (int i = 0; i < m_MapWidth; i++)
		{
			for (int j = 0; j < m_MapWidth; j++)
			{
				val = (int)m_CityPlanArray.Read ( i, j );
				//if path node
				if(val >= 31 && val < 95)
				{	
					val2 = m_HappyArray.Read (i, j);
					
					if(val2 < cleanmount)
					{
						m_HappyArray.Write (i, j , cleanmount); 
					}
					
				}
				
				// Single-cell emitters using the basic range and peak.
				if(val == 129  || val == 140 || val == 144 || val == 138 || val == 142 || val == 151 || val == 155 || val == 169 || val == 167 || val == 157 || val == 161)
				{
					EmitHappiness(i, j, m_EmitterBasicPeakValue , m_EmitterBasicRange,1);
				}
				if(val == 115)
				{
					EmitHappiness(i, j, m_EmitterBasicPeakValue , m_EmitterBasicRange,1);
				}
				if(val == 117)
				{
					EmitHappiness(i, j, m_EmitterBasicPeakValue , m_EmitterBasicRange,1);
				}
				if(val == 119)
				{
					EmitHappiness(i, j, m_EmitterBasicPeakValue , m_EmitterBasicRange,1);
				}
				if(val == 121)
				{
					EmitHappiness(i, j, m_EmitterBasicPeakValue , m_EmitterBasicRange,1);
				}
				if(val == 123)
				{
					EmitHappiness(i, j, m_EmitterBasicPeakValue , m_EmitterBasicRange,1);
				}
				// With radius 1 the loops cover offsets -1 and 0 only, so only the cell itself
				// gets the full amount; the three neighbours get 0 or less and are left unchanged.
				if(val == 125)
				{
					EmitHappiness(i, j, m_EmitterBasicPeakValue , 1,1);
				}
				
				if(val == 153)
				{
					EmitHappiness(i, j, m_EmitterBasicPeakValue , 1,1);
					
				}
				
				// Code 131 emits from each cell of a 2x2 block starting at (i,j).
				if(val == 131)
				{
					amount = m_EmitterBasicPeakValue;
					EmitHappiness(i, j, m_EmitterBasicPeakValue , m_EmitterBasicRange,1);
					EmitHappiness(i+1, j+1, m_EmitterBasicPeakValue , m_EmitterBasicRange,1);
					EmitHappiness(i, j+1, m_EmitterBasicPeakValue , m_EmitterBasicRange,1);
					EmitHappiness(i+1, j, m_EmitterBasicPeakValue , m_EmitterBasicRange,1);

				}
				
				if(val == 133 )
				{
					radius = m_Emitter3Range;
					amount = m_Emitter3PeakValue;
					EmitHappiness(i, j, amount , radius,1);
				}						
				
				// Three 2x2 groups share the same range and peak and differ only in the type
				// argument they pass.
				if(val == 134 || val == 176 || val == 177 || val == 178 )
				{
					radius = m_Emitter2Range;
					amount = m_Emitter2PeakValue;
					
					EmitHappiness(i, j, amount , radius,1);
					
					EmitHappiness(i+1, j, amount , radius,1);
					EmitHappiness(i, j+1, amount , radius,1);
					EmitHappiness(i+1, j+1, amount , radius,1);
				}
				if(val == 135 || val == 179 || val == 180 || val == 181)
				{
					radius = m_Emitter2Range;
					amount = m_Emitter2PeakValue;
					
					EmitHappiness(i, j, amount , radius,2);
					
					EmitHappiness(i+1, j, amount , radius,2);
					EmitHappiness(i, j+1, amount , radius,2);
					EmitHappiness(i+1, j+1, amount , radius,2);
				}
				if(val == 136 || val == 182 || val == 183 || val == 184 )
				{
					radius = m_Emitter2Range;
					amount = m_Emitter2PeakValue;
					
					EmitHappiness(i, j, amount , radius,3);
					
					EmitHappiness(i+1, j, amount , radius,3);
					EmitHappiness(i, j+1, amount , radius,3);
					EmitHappiness(i+1, j+1, amount , radius,3);
				}
				
				
				
			}
		}

	}
	
	
	
	void Update() 
	{
		// Happiness is rebuilt before the completion check and the score update in every frame.
		UpdateEmitters();


		CheckForCompletion();
		CalculateScore();
	}
		
	
	
	/// <summary>
	/// Every cell whose code equals this level's goal code starts the camera's victory spin at that
	/// building's centre, 5 high. It runs every frame, so the call repeats for as long as the code
	/// is on the map.
	/// </summary>
	void CheckForCompletion()
	{
		for (int i = 0; i < m_MapWidth; i++)
		{
			for (int j = 0; j < m_MapWidth; j++)
			{
				int val;
				
				val = (int)m_CityPlanArray.Read (i, j);
				
				if(val == C_MCP.m_Instance.m_LevelCompleteReq[m_MapNumber])
				{
					int postemp; 				
					// Same z*width+x indexing as m_BuildingGrid.
					postemp = (j * m_MapWidth) + i;
					
					
					C_BuildingInfo cc = m_BuildingGrid [postemp].GetComponent<C_BuildingInfo> ();
					Vector3 vp = new Vector3(i+cc.m_Offset.x, 5,j+cc.m_Offset.z);
					C_Camera.m_Instance.StartVictorySpin(vp);
										
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the map with random content: destroys all buildings and path nodes, refills the
	/// plan, then places nodes before buildings, as ResetWorld does.
	/// </summary>
	void Regenerate()
	{
		int i = 0;
		while (i < transform.childCount) 
		{
			Destroy(transform.GetChild(i).gameObject);
			i++;
		}

		GameObject paths = GameObject.Find ("P_PathFinder").gameObject;
		i = 0;
		while (i < paths.transform.childCount) 
		{
			Destroy(paths.transform.GetChild(i).gameObject);
			i++;
		}

		m_CityPlanArray.RandomFill ();
		
		PlacePathNodes ();
		PlaceBuildings ();
	}
	
	/// <summary>
	/// Must run before ResetWorld: it creates both grids as components on this object and sizes the
	/// building grid. The random fill is later replaced by the file contents in LoadMapFromFile.
	/// </summary>
	void Init()
	{
		m_pTutorial = GameObject.Find ("Tutorial-Manager");

			
		m_MapLength = m_MapWidth * m_MapWidth;
		m_CityPlanArray = gameObject.AddComponent<C_Array> ();
		m_CityPlanArray.Init (m_MapWidth);
		
		m_CityPlanArray.RandomFill ();
		
		
		m_HappyArray = gameObject.AddComponent<C_Array> ();
		m_HappyArray.Init (m_MapWidth);
		
		m_BuildingGrid = new GameObject[m_MapWidth * m_MapWidth];
		
		ResetWorld ();
	}
	
	
	/// <summary>
	/// Clears enemies and pickups, loads the file, then places path nodes before buildings. That
	/// order matters: PlaceBuilding rewrites codes such as 2 to 1 and 67 to 65, so PlacePathNodes
	/// must read the original codes first. The scores are zeroed so CalculateScore captures a new
	/// possible total.
	/// </summary>
	public void ResetWorld()
	{
		GameObject AngryManager = GameObject.Find ("P_AngryManager").gameObject;
		AngryManager.GetComponent<C_AngryManager>().KillList ();
		
		AngryManager.GetComponent<C_AngryManager>().KillHulks ();
		
		GameObject pickups = GameObject.Find ("P_PickUps").gameObject;
		
		int i = 0;
		while (i < pickups.transform.childCount) 
		{
			Destroy(pickups.transform.GetChild(i).gameObject);
			i++;
		}
		
		LoadMapFromFile ();
		PlacePathNodes ();
		PlaceBuildings ();
		
		
		// Buildings have spawned the enemies by now, so an active one can be handed to the player.
		C_Player.m_Instance.FindStarterAngry(
				C_AngryManager.m_Instance.FindActiveAngry() );

		m_PossibleScore = m_CurrentScore = 0;
		CalculateScore ();
	}

	void PlacePathNodes()
	{
		int y, z;
		int type = 0;
		GameObject pathnode;
		Vector3 pos;
		GameObject paths = GameObject.Find ("P_PathFinder").gameObject;
		
		// The pathfinder and its children clear their old nodes before new ones are added.
		paths.BroadcastMessage("ClearChildNodes");
		
		int nodecount = 0;
		int nodecount2 = 0;


		m_AngryHulkSpots = new Vector3[20];
		m_AngryHulkSpots2 = new Vector3[20];
		
		for (y = 0; y < m_MapWidth; y++) {
			for (z = 0; z < m_MapWidth; z++) {
					
				type = (int)m_CityPlanArray.Read (y, z);

				// Codes 2, 66, 32, 16 and 80 get a walkable node at the cell centre; 67 and 68
				// only record hulk positions.
				if (type == 2  || type == 66  || type == 32 || type == 16  || type == 80) {
					pos.x = y + 0.5f;
					pos.z = z + 0.5f;
					pos.y = 0.5f;
					// The pathing height from C_MCP replaces the 0.5 set on the line before.
					pos.y = C_MCP.m_Instance.m_PathingHeight;
					
					pathnode = Instantiate (P_PathNode, pos, Quaternion.identity) as GameObject;
					pathnode.transform.parent = paths.transform;
				} else if (type == 67) {
					pos.x = y + 0.5f;
					pos.z = z + 0.5f;
					pos.y = C_MCP.m_Instance.m_PathingHeight;
					
					// At most 20 cells of each hulk code fit; a 21st would throw an out-of-range
					// exception.
					m_AngryHulkSpots [nodecount] = pos;
					
					nodecount++;
				} else if (type == 68) {
					pos.x = y + 0.5f;
					pos.z = z + 0.5f;
					pos.y = C_MCP.m_Instance.m_PathingHeight;
					
					m_AngryHulkSpots2 [nodecount2] = pos;
					
					nodecount2++;
				}
			}
		}
		
		System.Array.Resize<Vector3>(ref m_AngryHulkSpots, nodecount);
		System.Array.Resize<Vector3>(ref m_AngryHulkSpots2, nodecount2);
		
		// Sent after all nodes exist, so the pathfinder rebuilds from the full set.
		paths.BroadcastMessage ("ResetWorld");
	}
	
	/// <summary>
	/// Rebuilds one cell. It replaces any old object, spawns enemies for codes 70 to 78, maps the
	/// cell code to a prefab ID, spawns the first prefab whose m_BuildingID matches, then orients,
	/// scales and registers it. The final code is written back to the plan. A height above 0 fixes
	/// the Y scale instead of a random one.
	/// </summary>
	public void PlaceBuilding(int x , int z , float height)
	{
		GameObject go;
		GameObject combined = GameObject.Find ("P_Combined").gameObject;
		GameObject combined2 = GameObject.Find ("P_Combined2").gameObject;
		
		
		int type = (int)m_CityPlanArray.Read (x, z);

		int postemp;
		postemp = (z * m_MapWidth) + x;
		
		if (m_BuildingGrid [postemp] != null) {
			Destroy (m_BuildingGrid [postemp]);
		}
		
		// Cleared first, so the slot stays empty if no prefab matches.
		m_BuildingGrid [postemp] = null;
		
		// Empty cells return before the write-back, so they stay 0.
		if (type == 0) {
			return;
		}
		
		// Codes 70 to 72 add kinds 1 to 3 with 1, 73 to 75 the same kinds with -1, 76 and 77 add
		// hulks, and 78 a cat, each at the cell centre 0.5 high.
		if (type == 70) {
			GameObject AngryManager = GameObject.Find ("P_AngryManager").gameObject;
			C_AngryManager AMan = AngryManager.GetComponent<C_AngryManager> ();
			
			Vector3 tmpvec;
			tmpvec.x = x + 0.5f;
			tmpvec.z = z + 0.5f;
			tmpvec.y = 0.5f;
			
			AMan.AddAngry (tmpvec, 1, 1);
		}
		if (type == 71) {
			GameObject AngryManager = GameObject.Find ("P_AngryManager").gameObject;
			C_AngryManager AMan = AngryManager.GetComponent<C_AngryManager> ();
			
			Vector3 tmpvec;
			tmpvec.x = x + 0.5f;
			tmpvec.z = z + 0.5f;
			tmpvec.y = 0.5f;
			
			AMan.AddAngry (tmpvec, 2, 1);
		}
		if (type == 72) {
			GameObject AngryManager = GameObject.Find ("P_AngryManager").gameObject;
			C_AngryManager AMan = AngryManager.GetComponent<C_AngryManager> ();
			
			Vector3 tmpvec;
			tmpvec.x = x + 0.5f;
			tmpvec.z = z + 0.5f;
			tmpvec.y = 0.5f;
			
			AMan.AddAngry (tmpvec, 3, 1);
		}

		if (type == 73) {
			GameObject AngryManager = GameObject.Find ("P_AngryManager").gameObject;
			C_AngryManager AMan = AngryManager.GetComponent<C_AngryManager> ();
			
			Vector3 tmpvec;
			tmpvec.x = x + 0.5f;
			tmpvec.z = z + 0.5f;
			tmpvec.y = 0.5f;
			
			AMan.AddAngry (tmpvec, 1, -1);
		}
		if (type == 74) {
			GameObject AngryManager = GameObject.Find ("P_AngryManager").gameObject;
			C_AngryManager AMan = AngryManager.GetComponent<C_AngryManager> ();
			
			Vector3 tmpvec;
			tmpvec.x = x + 0.5f;
			tmpvec.z = z + 0.5f;
			tmpvec.y = 0.5f;
			
			AMan.AddAngry (tmpvec, 2, -1);
		}
		if (type == 75) {
			GameObject AngryManager = GameObject.Find ("P_AngryManager").gameObject;
			C_AngryManager AMan = AngryManager.GetComponent<C_AngryManager> ();
			
			Vector3 tmpvec;
			tmpvec.x = x + 0.5f;
			tmpvec.z = z + 0.5f;
			tmpvec.y = 0.5f;
			
			AMan.AddAngry (tmpvec, 3, -1);
		}


		if (type == 76) {
			GameObject AngryManager = GameObject.Find ("P_AngryManager").gameObject;
			C_AngryManager AMan = AngryManager.GetComponent<C_AngryManager> ();
			
			Vector3 tmpvec;
			tmpvec.x = x + 0.5f;
			tmpvec.z = z + 0.5f;
			tmpvec.y = 0.5f;
			
			AMan.AddAngryHulk (tmpvec, 3, 1);
		}
		if (type == 77) {
			GameObject AngryManager = GameObject.Find ("P_AngryManager").gameObject;
			C_AngryManager AMan = AngryManager.GetComponent<C_AngryManager> ();
			
			Vector3 tmpvec;
			tmpvec.x = x + 0.5f;
			tmpvec.z = z + 0.5f;
			tmpvec.y = 0.5f;
			
			AMan.AddAngryHulk (tmpvec, 3, 2);
		}
		if (type == 78) {
			GameObject AngryManager = GameObject.Find ("P_AngryManager").gameObject;
			C_AngryManager AMan = AngryManager.GetComponent<C_AngryManager> ();
			
			Vector3 tmpvec;
			tmpvec.x = x + 0.5f;
			tmpvec.z = z + 0.5f;
			tmpvec.y = 0.5f;
			
			AMan.AddAngryCat (tmpvec);
		}
		
		
		
		// Cells that are roads or spawn points with extra meaning are turned into the plain
		// building IDs they display: 2 becomes 1, 66 to 68 and 70 to 78 become 65, 16 becomes 17,
		// and 80 becomes 81.
		if(type == 2)
		{
			type = 1;
		}
		
		if(type == 66)
		{
			type = 65;
		}
		if(type == 67)
		{
			type = 65;
		}
		if(type == 68)
		{
			type = 65;
		}
		if(type == 76)
		{
			type = 65;
		}
		if(type == 77)
		{
			type = 65;
		}
		if(type == 78)
		{
			type = 65;
		}
		
		
		if (type == 80) {
			type = 81;
		}
		if (type == 16) {
			type = 17;
		} 
		
		
		if (type >= 70 && type < 76) {
			type = 65;
		}
		
		
		
		Vector3 rot;
		rot = Vector3.zero;
		
		Vector3 pos;
		pos.x = x;
		
		pos.y = 0;
		pos.z = z;
		
		
		
		int cornertype = -1;
		
		
		// Codes 200 to 236 are variants of prefab 130: 205 gives combo index 5 and type 130. The
		// plan is updated at once so neighbour reads see 130.
		if (type >= 200 && type <= 236) {
			cornertype = type - 200;
			type = 130;
			
			m_CityPlanArray.Write(x,z, 130.0f);
		}
		
		for (int i = 0; i < P_Buildings.Length; i++) {
			C_BuildingInfo b = null;
			
			b = P_Buildings [i].GetComponent<C_BuildingInfo> ();
			
			if (b != null) {			
				if (b.m_BuildingID == type) {
					if(type == 98)
					{
						break;
					}

					// The offset is half the footprint, so doubling it gives the width: an offset
					// of 1 makes e read x+2, just past a 2-wide building. s and w always read the
					// adjacent cell at -1.
					int offsetx = (int)(b.m_Offset.x * 2); 
					int offsetz = (int)(b.m_Offset.z * 2); 
					
					
					int n = (int)m_CityPlanArray.Read(x , z+offsetz);
					int s = (int)m_CityPlanArray.Read(x , z-1);
					int e = (int)m_CityPlanArray.Read(x+offsetx , z);
					int w = (int)m_CityPlanArray.Read(x-1 , z);
					
					// Orientation passes run in order and each later match overrides the earlier
					// ones. Roads (1 to 99) come first, then codes 161 to 163, then 112/113, then
					// ID-specific checks for code 32. Within a pass s wins over n, e and w. Y
					// rotation 0, 180, 270 or 90 faces south, north, east or west.
					if((s > 0 && s < 100)){
						rot = new Vector3(0, 0,0);
					}
					else {
						if((n > 0 && n < 100) ){
							rot = new Vector3(0, 180,0);
						}
						else{
							if((e > 0 && e < 100) ){
								rot = new Vector3(0, 270,0);
							}
							else{
								if((w > 0 && w < 100) ){
									rot = new Vector3(0, 90,0);
								}
							}
							
						}						
					}	

					if((s >= 161 && s <= 163)){
						rot = new Vector3(0, 0,0);
					}
					else {
						if((n >= 161 && n <= 163) ){
							rot = new Vector3(0, 180,0);
						}
						else{
							if((e >= 161 && e <= 163) ){
								rot = new Vector3(0, 270,0);
							}
							else{
								if((w >= 161 && w <= 163) ){
									rot = new Vector3(0, 90,0);
								}
							}
							
						}						
					}	

					if((s == 112 || s == 113)){
						rot = new Vector3(0, 0,0);
					}
					else {
						if((n == 112 || n == 113) ){
							rot = new Vector3(0, 180,0);
						}
						else{
							if((e == 112 || e == 113)  ){
								rot = new Vector3(0, 270,0);
							}
							else{
								if((w == 112 || w == 113) ){
									rot = new Vector3(0, 90,0);
								}
							}
							
						}						
					}	



					if(b.m_BuildingID == 161  || b.m_BuildingID == 162 || b.m_BuildingID == 163 ) // check for lane
					{ 
						if((n == 32)){
							rot = new Vector3(0, 180,0);
						}
						else {
							if((s == 32) ){
								rot = new Vector3(0, 0,0);
							}
							else{
								if((e == 32) ){
									rot = new Vector3(0, 270,0);
								}
								else{
									if((w == 32) ){
										rot = new Vector3(0, 90,0);
									}
								}
								
							}						
						}	
					}



					if((b.m_BuildingID>=114 && b.m_BuildingID <=120)){ // check for grid

					if((n == 32)){
						rot = new Vector3(0, 180,0);
					}
					else {
						if((s == 32) ){
							rot = new Vector3(0, 0,0);
						}
						else{
							if((e == 32) ){
								rot = new Vector3(0, 270,0);
							}
							else{
								if((w == 32) ){
									rot = new Vector3(0, 90,0);
								}
							}
							
						}						
					}	
					
				}
					

					// IDs up to 100 and 112/113 always end unrotated, whatever the passes above
					// found.
					if(b.m_BuildingID <= 100)
					{
						rot = new Vector3(0, 0,0);
					}					
					if(b.m_BuildingID == 112  || b.m_BuildingID == 113 )
					{
						rot = new Vector3(0, 0,0);
					}
					
					// The offset centres a multi-cell prefab over its footprint, measured from the
					// cell's corner.
					pos += b.m_Offset ;
					
					go = Instantiate (P_Buildings [i], pos, Quaternion.identity) as GameObject;
					
					go.transform.eulerAngles = rot;
					
					
					//if you want to dynamically change the height we determine it here
					
					Vector3 scale;

					// Most buildings get a random height between 0.8 and 1.1; the IDs below keep a
					// scale of 1.
					scale = new Vector3 ( 1  , 0.8f + Random.Range(0,0.3f) , 1 );


					if(b.m_BuildingID <= 100)
					{
						scale = new Vector3 ( 1  , 1 , 1 );
					}
					
					if(b.m_BuildingID == 160)
					{
						scale = new Vector3 ( 1  , 1 , 1 );
					}
					else if((b.m_BuildingID >= 112  && b.m_BuildingID <= 119) )
					{
						scale = new Vector3 ( 1  , 1 , 1 );
					}
					else if(b.m_BuildingID >= 237 && b.m_BuildingID <= 254)
					{
						scale = new Vector3 ( 1  , 1 , 1 );
					}
					else if(b.m_BuildingID == 162)
					{
						scale = new Vector3 ( 1  , 1 , 1 );
					}
					
					
					if(height > 0)
					{
						scale.y = height;
					}
					
					go.transform.localScale = scale;
					
				
					
					go.transform.parent = transform;
					
					
					// Solid buildings get a box collider as wide as the footprint on X and Z, 2
					// high and lowered by 0.5. An offset of 0.5 gives a 1x2x1 box. The 1.0 start
					// value of addy is always replaced.
					if(b.m_IsSolid)
					{
						float addy = 1.0f;
						
						addy = b.m_Offset.x * 2;
						pos.y -= 0.5f;
						
						GameObject go3 = Instantiate (m_pBoxCollider, pos, Quaternion.identity) as GameObject;
						go3.transform.localScale = new Vector3 ( addy  , 2 , addy );
						
						go3.transform.parent = go.transform;
					}

					// These are reparented under the combine holders; CombineScenery then merges
					// their meshes and destroys the objects themselves.
					if(b.m_BuildingID == 145)
					{
						go.transform.parent = combined2.transform;
					}
					if(b.m_BuildingID == 146)
					{
						go.transform.parent = combined.transform;
					}

					
					go.name = "P_Building " + type + " at " + x +" "+ z;
					
					b = go.GetComponent<C_BuildingInfo>();
					
					// -1 unless the cell was a 200 to 236 variant.
					b.m_ComboID = cornertype;
					b.Init (x, z);
					
					m_BuildingGrid [postemp] = go;
					
					
					i = P_Buildings.Length;
				}
				
			}
		}
		
		
		// Later readers, such as the emitters and the completion check, see the remapped code, for
		// example 1 where the file had 2.
		m_CityPlanArray.Write (x, z, type);
		
		
	}
	
	
	/// <summary>
	/// Fills every cell, X outer and Z inner, and merges the scenery only after all buildings
	/// exist.
	/// </summary>
	void PlaceBuildings()
	{
		int x,z;

		
		for (x = 0; x < m_MapWidth; x++) 
		{
			for (z = 0; z < m_MapWidth; z++) 
			{
				PlaceBuilding(x , z , 0);
			}
		}
		
		CombineScenery ();
	}
	
	
	/// <summary>
	/// Example: buildings scoring -3 and 2 give newscore -3 and newscore2 -5. Cells without a
	/// building add nothing.
	/// </summary>
	public void CalculateScore( )
	{
		int i,j;
		int post;
		
		int newscore = 0;
		int newscore2 = 0;
		int atomicscore = 0;
		
		int count = 0;
		for (i = 0; i < m_MapWidth; i++) 
		{
			for (j = 0; j < m_MapWidth; j++) 
			{
				post = (j * m_MapWidth) + i;
				
				if (m_BuildingGrid [post] != null) 
				{
					atomicscore = m_BuildingGrid [post].GetComponent<C_BuildingInfo>().m_Score;
					
					if(m_PossibleScore == 0 && atomicscore != 0)
					{
						count++;
					}
						
					
					if(atomicscore < 0)
					{
						newscore += atomicscore;
						newscore2 += atomicscore;
					}
					else if(atomicscore > 0)
					{
						newscore2 -= atomicscore;
					}
				}
			}
		}


		// Only set when zero, which ResetWorld ensures; later calls leave it unchanged.
		if(m_PossibleScore == 0)
		{
			m_PossibleScore = newscore2;
		}

		m_CurrentScore = newscore;

	}
	
}
