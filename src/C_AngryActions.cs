/*
 * Runs one townsperson character every frame. Its happiness drifts toward the map's happiness
 * value under its feet, and that happiness caps an attention budget, which the active numbered
 * skill spends. Player clicks come in through the public NewTarget methods. They set
 * m_TargetObject and m_TargetPosition and ask C_AngryMover for a path. Update then calls
 * UpdateNormalAngry, which moves the character, detects arrival, calls SkillSetDuration once on
 * arrival and SkillPerformActive on every frame after that. Repair skills 1 and 2 queue buildings
 * in a ten-slot ring that CheckStack reads. Init must run before Update, because it allocates that
 * ring and fetches the sibling components.
 */
using UnityEngine;

/// <summary>
/// Reads tuning values from C_MCP.m_Instance every frame. It expects sibling C_AngryMover,
/// C_AngryAudio, C_AngryAnim and C_AngryProps components, and scene objects named P_Map, P_Player,
/// P_Camera and P_AngryManager.
/// </summary>
public class C_AngryActions : MonoBehaviour 
{
	public C_AngryMover m_pC_AngryMover;
	public C_Map m_pMap;
	public C_AngryAnim m_pC_AngryAnim;
	public C_AngryAudio m_pC_AngryAudio;
	public C_AngryProps m_pC_AngryProps;
	
	/// <summary>
	/// Seconds spent standing idle since the last random idle variant was chosen.
	/// UpdateAnimationState adds to it and resets it.
	/// </summary>
	public float 	m_AnimIdle;
	public bool 	m_IsMale;
	/// <summary>
	/// Attention budget that SkillPerformActive spends at the skill's drain rate.
	/// UpdateHappinessLevels refills it toward m_AttentionSpanMax, which it sets equal to
	/// m_Happiness every frame, so in practice the cap is at most 1.
	/// </summary>
	public float 	m_AttentionSpan;
	public float	m_AttentionSpanMax;
	/// <summary>
	/// m_Happiness is clamped to at most 1. m_HappinessLevel is a bucket from 0 to 4 stored as a
	/// float, and a level of 0 sends the character into the fugue state.
	/// </summary>
	public float	m_Happiness;
	public float 	m_HappinessLevel;
	/// <summary>
	/// Last value read from the map's happiness grid under the character. It keeps its old value
	/// while the character stands outside the map.
	/// </summary>
	public float	m_MapHappy;
	/// <summary>
	/// Must be at least 1, because SetMaterials indexes m_Materials[m_Archetype - 1].
	/// SkillTryCollect compares it with a skill pickup's archetype.
	/// </summary>
	public int 		m_Archetype;
	/// <summary>
	/// While set, the character walks home with happiness and attention held at zero, and every
	/// NewTarget method returns without doing anything.
	/// </summary>
	public bool 	m_FugueState;
	public bool 	m_Asleep;
	public bool		m_ClearMe;
	
	public int 		m_ID; 
	/// <summary>
	/// Gates SkillActivate and the number-key input in UpdateNormalAngry. GoInsideBuilding and
	/// DropFocus clear it.
	/// </summary>
	public bool 	m_PlayerFocus;
	
	public GameObject	m_TargetObject;
	public Vector3		m_TargetPosition;
	/// <summary>
	/// Set to -1 for no target, 1 for a ground point, 2 for a building and 3 for a building to
	/// staff, matching the NewTarget methods that assign it.
	/// </summary>
	public int 			m_TargetType;
	/// <summary>
	/// A prop or skill pickup the character is walking to. Update calls SkillTryCollect on it every
	/// frame until that call returns nonzero or a new target clears it.
	/// </summary>
	public GameObject	m_TargetSkillBook;
	/// <summary>
	/// Ring buffer of buildings queued for repair. m_StackWrite is the next slot to fill,
	/// m_StackRead is the slot being worked, and m_StackTotal is recounted by CheckStack.
	/// </summary>
	public GameObject[] m_StackedObjects;
	public int 			m_StackRead;
	public int 			m_MaxStackSize;
	public int 			m_StackWrite;
	public int 			m_StackTotal;
	
	/// <summary>
	/// Three skill slots picked by the number keys. Slot 0 starts as skill 1. Slots 1 and 2 start
	/// at -1, meaning empty, and are filled by collecting skill pickups.
	/// </summary>
	public int[] 	m_Skills;
	public int 		m_ActiveSkillSlot;
	/// <summary>
	/// Skill number currently armed, or -1 for none. SkillSetDuration promotes 1 to 2 on arrival,
	/// and 99 means staffing a building.
	/// </summary>
	public int 		m_UsingSkill;
	/// <summary>
	/// Set to 1 once the character is within 0.4 units of m_TargetPosition. While it is 1,
	/// SkillPerformActive runs every frame.
	/// </summary>
	public int		m_AtTargetLocation;
	/// <summary>
	/// Seconds left on a timed skill. A value above zero also tells NewTargetMeansClearActiveSkills
	/// and UpdateAnimationState that a skill is in progress.
	/// </summary>
	public float 	m_SkillDuration;
	public int 		m_StaffSlot;
	public bool		m_InsideBuilding;
	
	/// <summary>
	/// Body uses index m_Archetype - 1. The second head material uses indices 3 to 8, chosen in
	/// SetMaterials from mood, sleep and fugue.
	/// </summary>
	public Material[] m_Materials;
	//______________________________________________________________________________________________
	void Start () 
	{

	}
	//______________________________________________________________________________________________
	public void Init (bool ismale) 
	{
		// Ring size. The array is allocated with this size at the end of Init.
		m_MaxStackSize = 10;
		m_StackRead  = m_StackWrite  = m_StackTotal = 0;
		
		m_IsMale = ismale;
		m_AnimIdle = 0;
		m_Asleep = false;
		
		m_AttentionSpanMax = 100.0f;
		m_AttentionSpan = 0.0f;
		
		m_Happiness = 0;
		m_HappinessLevel = 0;
		
		m_ClearMe = false;
		
		m_PlayerFocus = false;
		m_FugueState = false;
		
		m_TargetObject = null;
		// Off-map value so that no arrival test can match before a real target is set.
		m_TargetPosition = new Vector3(-99,-99,-99);
		m_TargetType = -1;
		
		m_InsideBuilding = false;
		
		m_Skills = new int[3];
		m_Skills[0] = 1;
		m_Skills[1] = -1;
		m_Skills[2] = -1;

		m_UsingSkill = -1;
		m_ActiveSkillSlot = -1;
		m_AtTargetLocation = 0;
		
		m_StaffSlot = -1;
		
		m_TargetSkillBook = null;
		
		// Each sibling is fetched and initialised before anything below uses it.
		m_pC_AngryMover = GetComponent<C_AngryMover>();	
		m_pC_AngryMover.Init();
		m_pC_AngryAudio = GetComponent<C_AngryAudio>();
		m_pC_AngryAudio.Init();
			
		// The map component is found through the scene object's name.
		var go = GameObject.Find("P_Map").gameObject;
		m_pMap = go.GetComponent<C_Map>();
				
		m_pC_AngryAnim = GetComponent<C_AngryAnim>();
		m_pC_AngryProps = GetComponent<C_AngryProps>();
		m_pC_AngryProps.Init();
	
		// SkillClearActive returns at once here because m_UsingSkill was just set to -1, so
		// ClearStack never touches the ring before it exists. SetMaterials needs m_Archetype and
		// m_Materials already assigned.
		SkillClearActive();
		SetMaterials();		
		
		// Allocated last. AddToStack, CheckStack and ClearStack all index this array, so none of
		// them may run before Init.
		m_StackedObjects = new GameObject[m_MaxStackSize];
	}
	//_____________________________________________________________________________________________
	public bool AddToStack(GameObject gob)
	{
		bool retval = false;
		
		// Linear duplicate scan over all ten slots, so a building is never queued twice.
		for (int i=0;i<m_MaxStackSize;i++)
		{
			if (m_StackedObjects[i] == gob)
			{
				return false;
			}
		}
		
		// Asks the mover whether the doorway is reachable. This requires a C_BuildingInfo on the
		// object.
		bool check = m_pC_AngryMover.FindNewPath(gob.transform.position + gob.GetComponent<C_BuildingInfo>().m_DoorwayOffset);
		if (check==false)
		{
			return false;
		}
		
		// Re-paths to the character's own position so the test path is not followed. CheckStack
		// sends the character to queued buildings later, in order.
		m_pC_AngryMover.FindNewPath(this.transform.position);
		
		// Writes only into an empty slot, but the write index advances either way. For example,
		// with slot 4 still occupied, the call returns false and the next add tries slot 5.
		if (m_StackedObjects[m_StackWrite] == null)
		{
			m_StackedObjects[m_StackWrite] = gob;
			retval = true;
		}
		
		// Wraps the index, so after writing slot 9 the next write goes to slot 0.
		m_StackWrite ++;
		if (m_StackWrite == m_MaxStackSize)
		{
			m_StackWrite = 0;
		}
		
		return retval;
	}
	//_____________________________________________________________________________________________
	public void CheckStack()
	{
		// Recounted from scratch every frame. SkillPerformActive reads a total of 0 as "queue
		// finished".
		m_StackTotal = 0;
		for (int i=0;i<m_MaxStackSize;i++)
		{
			if (m_StackedObjects[i] != null)
			{
				m_StackTotal ++;
			}
		}
		
		if (m_StackTotal==0)
		{
			return;
		}
		
		// An empty read slot advances the reader by one and waits for the next frame. With ten
		// slots, the next filled entry is found within at most nine frames.
		if (m_StackedObjects[m_StackRead]==null)
		{
			NextInStack();
			return;
		}
		
		m_TargetObject = m_StackedObjects[m_StackRead];
		C_BuildingInfo cbi = m_StackedObjects[m_StackRead].GetComponent<C_BuildingInfo>();
		// A building's target is its doorway. Any other object's target is its position placed on
		// the ground plane at height 0.5.
		if (cbi!=null)
		{
			m_TargetPosition = m_StackedObjects[m_StackRead].transform.position + cbi.m_DoorwayOffset;
		}
		else
		{
			m_TargetPosition = m_StackedObjects[m_StackRead].transform.position;
			m_TargetPosition.y = 0.5f;
		}
		
		// Paths only when standing still, so the mover is not sent a new path request every frame
		// while it walks.
		if (m_pC_AngryMover.m_IsWalking==0)
		{
			m_pC_AngryMover.FindNewPath(m_TargetPosition);
		}
	}
	//_____________________________________________________________________________________________
	public void ClearStack()
	{
		m_StackTotal = 0;
		m_StackRead = m_StackWrite = 0;
		
		for (int i=0;i<m_MaxStackSize;i++)
		{
			m_StackedObjects[i] = null;
		}
	}
	//_____________________________________________________________________________________________
	public void NextInStack()
	{
		m_StackRead ++;
		if (m_StackRead == m_MaxStackSize)
		{
			m_StackRead = 0;
		}
	}
	//_____________________________________________________________________________________________
	public void SetMaterials ()
	{
		var goH = transform.Find("P_CharacterModel/Body").gameObject;
		goH.renderer.material = m_Materials[m_Archetype - 1];
		
		int i = 3;
		if (m_HappinessLevel == 1) { i = 3; }
		if (m_HappinessLevel == 2) { i = 4; }
		if (m_HappinessLevel == 3) { i = 5; }
		if (m_HappinessLevel == 4) { i = 6; }
		// Sleep is tested after fugue, so it wins. StartAsleep sets both flags.
		if (m_FugueState == true)  { i = 8; }
		if (m_Asleep == true)  	   { i = 7; }
		
		goH = transform.Find("P_CharacterModel/Head").gameObject;
		// The renderer's material array is copied, edited and assigned back, because changing the
		// returned array alone does not update the renderer. The head needs at least two material
		// slots.
		Material[] mats = goH.renderer.sharedMaterials;
		
		mats[0] = m_Materials[m_Archetype - 1];
		mats[1] = m_Materials[i];
		
		goH.renderer.sharedMaterials = mats;		
	}
	//_____________________________________________________________________________________________
	public void StartAsleep()
	{
		m_Asleep = true;
		m_FugueState = true;
	}
	//_____________________________________________________________________________________________
	void GetMapHappy()
	{
		int px = (int)this.transform.position.x;
		int pz = (int)this.transform.position.z;
		
		if (px < 0 || px > m_pMap.m_MapWidth-1 || pz < 0 || pz > m_pMap.m_MapWidth-1)
		{
			return;
		}
		
		m_MapHappy = m_pMap.m_HappyArray.Read(px,pz);
	}
	//_____________________________________________________________________________________________
	void UpdateHappinessLevels()
	{
		bool sleep = true;
		
		GetMapHappy();
		
		float upspeed = C_MCP.m_Instance.m_HappyUpSpeed;
		float downspeed = C_MCP.m_Instance.m_HappyDownSpeed;
		
		// A 0.01 dead band stops oscillation. For example, with happiness 0.3, a map value of 0.6,
		// an up speed of 0.5 and a frame of 0.02 s, happiness rises by 0.01 per frame until it
		// comes within 0.01 of 0.6, then snaps to it.
		if (m_Happiness > m_MapHappy + 0.01f)
		{
			m_Happiness -= downspeed * Time.deltaTime;
		}
		else if (m_Happiness < m_MapHappy - 0.01f)
		{
			m_Happiness += upspeed * Time.deltaTime;
		}
		else
		{
			m_Happiness = m_MapHappy;
		}
		
		// Only the top is clamped. Zero or a negative value falls into level 0 below.
		if (m_Happiness > 1.0f)
		{
			m_Happiness = 1.0f;
		}
		
		// Buckets the value. For example, 0.3 gives level 2, 0.8 gives level 4, and exactly 0.25
		// gives level 2 because each test is a strict less-than.
		if (m_Happiness <= 0)
		{
			m_HappinessLevel = 0;
		}
		else if (m_Happiness < 0.25f)
		{
			m_HappinessLevel = 1;
		}
		else if (m_Happiness < 0.5f)
		{
			m_HappinessLevel = 2;
		}
		else if (m_Happiness < 0.75f)
		{
			m_HappinessLevel = 3;
		}
		else if (m_Happiness <= 1.0f)
		{
			m_HappinessLevel = 4;
		}

		// The attention cap follows happiness, so the 100 set in Init lasts only until the first
		// update.
		m_AttentionSpanMax = m_Happiness;
		float regen = C_MCP.m_Instance.m_AttentionSpanRegenerationRate;
		
		if (sleep==true && m_AttentionSpan < m_AttentionSpanMax)
		{
			// For example, with a regeneration rate of 0.1 per second and a 0.02 s frame,
			// attention gains 0.002 per frame while below the cap.
			m_AttentionSpan += regen * Time.deltaTime;
		}
		
		// Also pulls attention down at once when happiness falls below it.
		if (m_AttentionSpan > m_AttentionSpanMax)
		{
			m_AttentionSpan = m_AttentionSpanMax;
		}
		
	}
	//____________________________________________________________________________________________
	void SetFocus ()
	{	
		m_PlayerFocus = true;
		m_pC_AngryMover.m_ShowLine = true;
		
		if (m_Asleep==true)
		{
			m_pC_AngryAudio.PlayMeh(m_IsMale);
			C_TextEmoteManager.m_Instance.AddEmote(transform.position,"Zzzz");
		}
		else if (m_FugueState==true)
		{
			m_pC_AngryAudio.PlayMeh(m_IsMale);
			C_TextEmoteManager.m_Instance.AddEmote(transform.position,"Grr off home");
		}
		else if (m_AtTargetLocation==1)
		{
			return;
		}
		else
		{
			m_pC_AngryAudio.PlayHello(m_IsMale);
			C_TextEmoteManager.m_Instance.AddEmote(transform.position,"Hello");
			m_pC_AngryAnim.Play("wave1");
			
			// Paths to its own position, which halts any walk in progress while it waves.
			m_pC_AngryMover.FindNewPath(this.transform.position);
		}
	}
	//_____________________________________________________________________________________________
	public void DropFocus ()
	{	
		if (m_PlayerFocus==true)
		{
			m_PlayerFocus = false;
		}
	}
	//_____________________________________________________________________________________________
	void TellPlayertoDropMe()
	{
		
		var go = GameObject.Find("P_Player").gameObject;
		if (go!=null)
		{
			var cp = go.GetComponent<C_Player>();
			cp.m_FocusAngry = null;
		}
			
		DropFocus();
		
		go = GameObject.Find("P_Camera").gameObject;
		if (go!=null)
		{
			var cc = go.GetComponent<C_Camera>();
			if (cc.m_TargetObject == this.gameObject)
			{
				cc.m_TargetObject = null;
			}
		}
	}
	//_____________________________________________________________________________________________
	void SkillSprayDecal ()
	{
		GameObject go = m_TargetObject;
		C_BuildingInfo cbi = go.GetComponent<C_BuildingInfo>();
		int n= cbi.m_Textures.Length;
		if (n>0)
		{
			cbi.m_WhichTexture +=1;
			cbi.m_WhichTexture = Random.Range(0,n); 
			if (cbi.m_WhichTexture >= n)
			{
				cbi.m_WhichTexture = 0;
			}
			go.renderer.material.SetTexture("_MainTex",cbi.m_Textures[cbi.m_WhichTexture]);
		}
	}
	//_____________________________________________________________________________________________
	void SkillCleanHouse ()
	{
		C_BuildingInfo cbi = m_TargetObject.GetComponent<C_BuildingInfo>();
		
		int px = cbi.m_MapX;
		int pz = cbi.m_MapZ;
		
		if (px<0 || pz<0 || px>m_pMap.m_MapWidth || pz>m_pMap.m_MapWidth)
		{
			return;
		}
		
		// The plan array holds numeric values. They are cast to int so they can be compared with
		// the listed ids.
		int id = (int)m_pMap.m_CityPlanArray.Read(px,pz);
		
		cbi.m_HasWorkers = false;
		// Emotes appear one unit above the building's origin.
		Vector3 pos = m_TargetObject.transform.position;
		pos.y ++;
		float height = m_TargetObject.transform.localScale.y;
				
		// Each test is a separate if, but id holds one value, so at most one block runs.
		if (id==1)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,65);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		if (id==18)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,65);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		if (id==17)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,81);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		if (id==19)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,82);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		if (id==20)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,83);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		if (id==21)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,84);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		if (id==22)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,85);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		// Ids 8 to 11 each drop a different prop type at the cell centre, px+0.5 and pz+0.5,
		// passing -1 as the last argument.
		if (id==8)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,65);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_PropsManager.m_Instance.DropHat(px+0.5f,pz+0.5f,-1);
			C_GlobalSoundManager.m_Instance.PlayInSpace(11,m_TargetObject.transform.position);
		}		
		if (id==9)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,65);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_PropsManager.m_Instance.DropGlasses(px+0.5f,pz+0.5f,-1);
			C_GlobalSoundManager.m_Instance.PlayInSpace(11,m_TargetObject.transform.position);
		}
		if (id==10)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,65);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_PropsManager.m_Instance.DropBackpack(px+0.5f,pz+0.5f,-1);
			C_GlobalSoundManager.m_Instance.PlayInSpace(11,m_TargetObject.transform.position);
		}	
		if (id==11)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,65);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_PropsManager.m_Instance.DropGlove(px+0.5f,pz+0.5f,-1);
			C_GlobalSoundManager.m_Instance.PlayInSpace(11,m_TargetObject.transform.position);
		}		
			
		// Ids 3 to 5 drop a skill pickup whose number equals the id.
		if (id==3)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,65);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			m_pMap.DropSkill (px,pz, 3);
			C_GlobalSoundManager.m_Instance.PlayInSpace(11,m_TargetObject.transform.position);
		}	
		if (id==4)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,65);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			m_pMap.DropSkill (px,pz, 4);
			C_GlobalSoundManager.m_Instance.PlayInSpace(11,m_TargetObject.transform.position);
		}	
		if (id==5)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,65);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			m_pMap.DropSkill (px,pz, 5);
			C_GlobalSoundManager.m_Instance.PlayInSpace(11,m_TargetObject.transform.position);
		}	
			
		if (id==120)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,121);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		if (id==122)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,123);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		if (id==126)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,127);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		if (id==124)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,125);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		if (id==128)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,129);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==137)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,138);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==139)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,140);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==143)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,144);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==141)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,142);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		
		if (id==150)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,151);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==152)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,153);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==154)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,155);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==156)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,157);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==158)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,159);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==164)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,165);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==166)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,167);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==168)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,169);
			m_pMap.PlaceBuilding (px,pz,height);
			C_FXManager.m_Instance.AddFx(new Vector3(px+0.5f,0,pz+0.5f),4,1.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
				
		// Id 130 carries the old building's combo id over to the object PlaceBuilding puts at
		// row-major index c = pz*width+px. For example, with width 64 and cell (5,2), c is 133.
		// SetInfo is then called on the new object.
		if (id==130)
		{
			int comboid = cbi.m_ComboID;
			m_pMap.m_CityPlanArray.Write(px,pz,131);
			m_pMap.PlaceBuilding (px,pz,height);
			int c = pz*m_pMap.m_MapWidth+px;
			m_pMap.m_BuildingGrid[c].GetComponent<C_BuildingInfo>().m_ComboID = comboid;
			m_pMap.m_BuildingGrid[c].GetComponent<C_BuildingInfo>().SetInfo ();
			C_FXManager.m_Instance.AddFx(new Vector3(px+1.0f,0,pz+1.0f),10,2.0f);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"What's This!");
			C_GlobalSoundManager.m_Instance.PlayInSpace(17,pos);
		}		
		
		// This group shows only the emote, with no effect.
		if (id==240)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,241);
			m_pMap.PlaceBuilding (px,pz,height);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==243)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,244);
			m_pMap.PlaceBuilding (px,pz,height);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==246)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,247);
			m_pMap.PlaceBuilding (px,pz,height);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==249)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,250);
			m_pMap.PlaceBuilding (px,pz,height);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		if (id==252)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,253);
			m_pMap.PlaceBuilding (px,pz,height);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		
		if (id==237)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,238);
			m_pMap.PlaceBuilding (px,pz,height);
			C_TextEmoteManager.m_Instance.AddEmote(pos,"FIXED!");
		}
		
		// With skill 2 armed and slot 0 holding skill 1, SkillActivate switches back to skill 1
		// without clearing the queue. Arrival at the next queued building then promotes it to 2
		// again.
		SkillActivate(0);
	}
	//_____________________________________________________________________________________________
	void SkillClearBlock (int px, int pz, int arche)
	{
		C_BuildingInfo cbi = m_TargetObject.GetComponent<C_BuildingInfo>();
		
		// The grid cell comes from the target's building info.
		px = cbi.m_MapX;
		pz = cbi.m_MapZ;
		
		if (px<0 || pz<0 || px>m_pMap.m_MapWidth || pz>m_pMap.m_MapWidth)
		{
			return;
		}
		
		int id = (int)m_pMap.m_CityPlanArray.Read(px,pz);
		if (id == 160 + arche)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,65);
			// Rebuilds at height 0. The waypoint graph is then rebuilt so that paths reflect the
			// changed cell.
			m_pMap.PlaceBuilding (px,pz,0f);
		}
		
		m_pC_AngryMover.m_pWayPointMaster.RebuildChildNodes();
		
		SkillClearActive();
	}
	//_____________________________________________________________________________________________
	void SkillFixSundry (int px, int pz, int arche)
	{
		C_BuildingInfo cbi = m_TargetObject.GetComponent<C_BuildingInfo>();
		
		px = cbi.m_MapX;
		pz = cbi.m_MapZ;
		
		if (px<0 || pz<0 || px>m_pMap.m_MapWidth || pz>m_pMap.m_MapWidth)
		{
			return;
		}
		
		int id = (int)m_pMap.m_CityPlanArray.Read(px,pz);
		float height = m_TargetObject.transform.localScale.y;
		if (id == 114)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,115);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		else if (id == 116)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,117);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		else if (id == 118)
		{
			m_pMap.m_CityPlanArray.Write(px,pz,119);
			m_pMap.PlaceBuilding (px,pz,height);
		}
		
		SkillClearActive();
	}
	//_____________________________________________________________________________________________
	public void SkillActivate (int whichslot)
	{
		if (m_PlayerFocus==false)
		{
			return;
		}
		
		int n;
		if (whichslot > 50)
		{
			n = whichslot;
		}
		else
		{
			n = m_Skills[whichslot];
		}
		if (n==-1)
		{
			return;
		}
		
		// The old target is dropped before the new skill is armed, so the new skill starts with no
		// destination.
		m_TargetPosition = Vector3.zero;
		m_AtTargetLocation = 0;
		m_TargetObject = null;
		m_TargetType = -1;
		
		if (n == m_UsingSkill)
		{
			SkillClearActive ();
			return;
		}
		
		// Switching away from skill 2 skips SkillClearActive, so the repair queue survives a
		// switch between 1 and 2.
		if (m_UsingSkill !=2)
		{
			SkillClearActive();
		}
		m_UsingSkill = n;
		m_ActiveSkillSlot = whichslot;
	}
	//_____________________________________________________________________________________________
	void CheckAtTargetLocationForSkill ()
	{
		float deltamin = 0.4f ;
		
		if(Vector3.Distance(m_TargetPosition, this.transform.position)<deltamin)
		{
			if (m_AtTargetLocation != 1)
			{
				SkillSetDuration ();
			}
			m_AtTargetLocation = 1;
			// Skill 7 runs while walking, since NewTargetBuilding starts it at once. On reaching
			// the destination its duration is above zero, so the clear call ends it.
			if (m_UsingSkill == 7)
			{
				NewTargetMeansClearActiveSkills();
			}
		}
	}
	//_____________________________________________________________________________________________
	int SkillTryCollect (GameObject gob)
	{	
		int retval = 0;
		
		float deltamin = 0.5f;
		// Objects tagged as props are wearable items. Anything else is treated as a skill pickup
		// carrying a C_SkillPickup.
		if (gob.tag == "PropTag")
		{
			if(Vector3.Distance(gob.transform.position, this.transform.position)< deltamin)
			{
				C_FunProp cfp = gob.GetComponent<C_FunProp>();
				
				int proptype = cfp.m_Proptype;
				int n = cfp.m_PropNumber;
				
				int lasthat = -1;
				int lastglasses = -1;
				int lastbackpack = -1;
				int lastglove = -1;
				
				
				float px = gob.transform.position.x;
				float pz = gob.transform.position.z;
				
				// Types 0 to 3 are hat, glasses, backpack and glove. An item of the same type
				// already worn is dropped where the new one lay before the new one is put on.
				if (proptype==0)
				{
					lasthat = m_pC_AngryProps.m_HatProp;
					if (lasthat >-1)
					{
						C_PropsManager.m_Instance.DropHat(px,pz,lasthat);
					}
					m_pC_AngryProps.SetHatProp(n);
				}
				else if (proptype==1)
				{
					lastglasses = m_pC_AngryProps.m_GlassesProp;
					if (lastglasses >-1)
					{
						C_PropsManager.m_Instance.DropGlasses(px,pz,lastglasses);
					}
					m_pC_AngryProps.SetGlassesProp(n);
				}
				else if (proptype==2)
				{
					lastbackpack = m_pC_AngryProps.m_BackpackProp;
					if (lastbackpack >-1)
					{
						C_PropsManager.m_Instance.DropBackpack(px,pz,lastbackpack);
					}
					m_pC_AngryProps.SetBackpackProp(n);
				}
				else if (proptype==3)
				{
					lastglove = m_pC_AngryProps.m_GloveProp;
					if (lastglove >-1)
					{
						C_PropsManager.m_Instance.DropGlove(px,pz,lastglove);
					}
					m_pC_AngryProps.SetGloveProp(n);
				}
				
				Object.Destroy(gob);
				m_pC_AngryAnim.Play("pickup");
				m_pC_AngryAudio.PlayAha(m_IsMale);
				C_TextEmoteManager.m_Instance.AddEmote(transform.position,"Ooh!");
				m_TargetSkillBook = null;
				retval = 1;
			}
		}
		else
		{
			if(Vector3.Distance(gob.transform.position, this.transform.position)< deltamin)
			{
				C_SkillPickup csp = gob.GetComponent<C_SkillPickup>();
				// The pickup is refused when its archetype differs from the character's.
				if (m_Archetype != csp.m_SkillArchetype)
				{
					m_pC_AngryAudio.PlayNo(m_IsMale);
					m_pC_AngryAnim.Play("ohno");
					C_TextEmoteManager.m_Instance.AddEmote(transform.position,"No");
					m_TargetSkillBook = null;
					return -1;
				}
				// Only the learned slots 1 and 2 are checked for duplicates. Slot 0 is not
				// compared.
				if (m_Skills[1] == csp.m_SkillNumber || m_Skills[2] == csp.m_SkillNumber)
				{
					m_pC_AngryAudio.PlayNo(m_IsMale);
					m_pC_AngryAnim.Play("ohno");
					C_TextEmoteManager.m_Instance.AddEmote(transform.position,"No");
					m_TargetSkillBook = null;
					return -1;
				}
				
				int which;
				// The first empty slot is filled. When both are full, the pickup is refused and
				// left in the world.
				if (m_Skills[1] == -1)
				{
					which = 1;
				}
				else if (m_Skills[2] == -1)
				{
					which = 2;
				}
				else
				{
					m_pC_AngryAudio.PlayNo(m_IsMale);
					m_pC_AngryAnim.Play("ohno");
					C_TextEmoteManager.m_Instance.AddEmote(transform.position,"No");
					m_TargetSkillBook = null;
					return -1;
				}
				
				m_Skills[which] = csp.m_SkillNumber;
				Object.Destroy(gob);
				m_pC_AngryAnim.Play("pickup");
				m_pC_AngryAudio.PlayAha(m_IsMale);
				C_TextEmoteManager.m_Instance.AddEmote(transform.position,"Ooh!");
				m_TargetSkillBook = null;
				retval = 1;
			}
		}
		
		return retval;
	}
	//_____________________________________________________________________________________________
	void SkillPickup (GameObject gob)
	{
		int result = SkillTryCollect(gob);
		
		if (result==0)
		{
			SkillClearActive ();
			Vector3 target = gob.transform.position;
			target.y = 0.5f;
			NewTargetGround(target);
			m_TargetSkillBook = gob;
		}
	}
	//_____________________________________________________________________________________________
	void PropPickup (GameObject gob)
	{
		int result = SkillTryCollect(gob);
		
		if (result==0)
		{
			Vector3 target = gob.transform.position;
			target.y = 0.5f;
			NewTargetGround(target);
			m_TargetSkillBook = gob;
		}
	}
	//_____________________________________________________________________________________________
	void SkillClearActive ()
	{
		if (m_UsingSkill == -1)
		{
			return;
		}
		
		m_UsingSkill = -1;
		m_ActiveSkillSlot = -1;
		m_TargetPosition = new Vector3 (0,0,0);
		m_TargetObject = null;
		m_AtTargetLocation = 0;
		m_SkillDuration = 0.0f;
		
		m_pC_AngryAudio.StopAll();
		
		ClearStack();
	}
	//_____________________________________________________________________________________________
	void SkillSetDuration ()
	{	
		m_SkillDuration = 10.0f;
		
		if (m_UsingSkill ==12)
		{
			GameObject go = m_TargetObject;
			C_BuildingInfo cbi = go!=null ? go.GetComponent<C_BuildingInfo>() : null;
			
			if (cbi==null || cbi.m_Textures.Length <= 0)
			{
				SkillClearActive();
				m_pC_AngryAudio.PlayNo(m_IsMale);
				return;
			}
		}
		
		// Skill 1 is the move-to-building phase. On arrival it always becomes skill 2, the working
		// phase.
		if (m_UsingSkill ==1)
		{
			if(m_TargetObject!=null)
			{
				m_UsingSkill = 2;
			}
			else
			{
				m_UsingSkill = 2;
			}
		}
		
		// The duration comes from the skill book with the same number, and the last match wins.
		// With no match, the 10-second default stays.
		for (int i=0;i<m_pMap.P_SkillBooks.Length;i++)
		{
			C_SkillPickup csp = m_pMap.P_SkillBooks[i].GetComponent<C_SkillPickup>();
			if (csp.m_SkillNumber == m_UsingSkill)
			{
				m_SkillDuration = csp.m_SkillDuration;
				
				if (m_UsingSkill == 3) { m_pC_AngryAudio.Play(13,true); }
				if (m_UsingSkill == 4) { m_pC_AngryAudio.PlayBabble(m_IsMale); }
				if (m_UsingSkill == 5) { m_pC_AngryAudio.Play(15,true); }
				if (m_UsingSkill == 6) { m_pC_AngryAudio.Play(16,true); }
				if (m_UsingSkill == 7) { m_pC_AngryAudio.Play(17,true); }
				if (m_UsingSkill == 8) { m_pC_AngryAudio.Play(18,true); }
				if (m_UsingSkill == 9) { m_pC_AngryAudio.Play(19,true); }
				if (m_UsingSkill ==10) { m_pC_AngryAudio.PlaySocialBreak(m_IsMale); 
					C_GlobalSoundManager.m_Instance.PlayInSpace (16, this.transform.position); }
				if (m_UsingSkill ==11) { m_pC_AngryAudio.Play(21,true); }
				if (m_UsingSkill ==13) { m_pC_AngryAudio.PlayWantTea(m_IsMale); }
				if (m_UsingSkill ==14) { m_pC_AngryAudio.Play(21,true); }
			}
		}
		
		// When integrity has already reached its required value, the skill is cleared and skill 2
		// is re-armed in slot 0 with no target. SkillPerformActive then sees an empty queue and
		// returns to skill 1.
		if (m_UsingSkill == 2)
		{
			if (m_TargetObject != null)
			{
				if (m_TargetObject.GetComponent<C_BuildingInfo>().m_Integrity 
					>= m_TargetObject.GetComponent<C_BuildingInfo>().m_RequiredIntegrity)
				{
					SkillClearActive();
					m_TargetPosition = new Vector3 (0,0,0);
					m_AtTargetLocation = 0;
					m_TargetObject = null;
					m_TargetType = -1;
					m_UsingSkill = 2;
					m_ActiveSkillSlot = 0;
				}
				else if (m_TargetObject.GetComponent<C_BuildingInfo>().m_BuildingID <= 65)
				{
					m_pC_AngryAudio.Play(11,true);
				}
			}
		}
		
		// A missing target gives id 0. The skill is cancelled unless the target is one of the
		// three ids SkillFixSundry handles.
		if (m_UsingSkill == 14)
		{
			int id = 0;
			if (m_TargetObject != null) id = m_TargetObject .GetComponent<C_BuildingInfo>().m_BuildingID;
			if (id != 114 && id != 116 && id != 118)
			{
				SkillClearActive ();
			}
		}
	}
	//_____________________________________________________________________________________________
	void GoInsideBuilding ()
	{
		if (m_InsideBuilding==true)
		{
			return;
		}
		
		C_GlobalSoundManager.m_Instance.PlayInSpace(13,this.transform.position);
		
		m_InsideBuilding = true;
		for (int i=0;i<this.transform.childCount;i++)
		{
			this.transform.GetChild(i).gameObject.SetActiveRecursively(false);
		}
		
		if (m_PlayerFocus == true)
		{
			TellPlayertoDropMe();
		}
	}
	//_____________________________________________________________________________________________
	public void GoOutsideBuilding ()
	{
		m_InsideBuilding = false;
		SkillClearActive();
		m_StaffSlot = -1;
		
		for (int i=0;i<this.transform.childCount;i++)
		{
			this.transform.GetChild(i).gameObject.SetActiveRecursively(true);
		}
		this.transform.gameObject.active=true;
		this.transform.position = new Vector3(
					this.transform.position.x, 0.5f, this.transform.position.z); 
		SetFocus ();
	}
	//_____________________________________________________________________________________________
	void RanOutOfAttention ()
	{
		C_TextEmoteManager.m_Instance.AddEmote(transform.position, "Bored now!");
		GoFugue();
	}
	//_____________________________________________________________________________________________
	void FaceObject ()
	{
		if (m_TargetObject == null)
		{
			return;
		}
		
		Vector3 delta = m_TargetObject.transform.position - this.transform.position;
        float angle = Mathf.Atan2(delta.x,delta.z);
        Vector3 rotation = new Vector3(0.0f, Mathf.Rad2Deg*angle,0.0f); 
        this.transform.eulerAngles = rotation;
	}
	//_____________________________________________________________________________________________
	void SkillPerformActive ()
	{	
		float a = 0;
		int px = (int)this.transform.position.x;
		int pz = (int)this.transform.position.z;
        // a becomes drain per second times frame time. For example, 0.2 per second at 0.02 s per
        // frame costs 0.004. A skill with no book, such as 99, costs nothing.
        for (int i=0;i<m_pMap.P_SkillBooks.Length;i++)
        {
            C_SkillPickup csp = m_pMap.P_SkillBooks[i].GetComponent<C_SkillPickup>();
            if (csp.m_SkillNumber == m_UsingSkill)
            {
				a = csp.m_DrainSpeed * Time.deltaTime;
            }
        }
		
		if (m_UsingSkill==2)
		{
			// An empty queue means the repair work is finished. Re-arming slot 0 returns the
			// character to skill 1, ready for more clicks.
			if (m_StackTotal==0)
			{
				SkillClearActive();
				SkillActivate(0);
				return;
			}
			
			if (m_TargetObject == null)
			{
				return;
			}
			
			var mybuilding = m_TargetObject.GetComponent<C_BuildingInfo>();
			
			float deltamin = 0.4f ;
			// Outside the 0.4 radius the building is marked as unworked and no progress is made
			// this frame.
			if (Vector3.Distance(m_TargetPosition, this.transform.position)>deltamin)
			{
				mybuilding.m_HasWorkers = false;
				m_pC_AngryAudio.StopAll();
				return;
			}			
			
			// Random.Range(0,100) returns 0 to 99, so the effect spawns on 19 of 100 values, about
			// 19% of frames. The effect type depends on which side of id 199 the building falls.
			if (mybuilding.m_BuildingID < 199)
			{
				if (Random.Range(0,100) > 80)
				{
					C_FXManager.m_Instance.AddFx(m_TargetObject.transform.position,0,1.0f);
				}
			}
			else if (mybuilding.m_BuildingID >= 199)
			{
				if (Random.Range(0,100) > 80)
				{
					C_FXManager.m_Instance.AddFx(m_TargetObject.transform.position,9,1.0f);
				}
			}
			
			if (mybuilding.m_BuildingID > 65)
			{
				if (Random.Range(0,100) > 90)
				{
					m_pC_AngryAudio.PlayBuildingSounds();
				}
				FaceObject ();
			}
			
			// Attention is checked before progress is added. For example, with 0.003 attention
			// left and a cost of 0.004, the character gives up and goes into fugue instead of
			// adding the last step.
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				mybuilding.m_HasWorkers = false;
				m_pC_AngryAudio.StopAll();
				return;
			}
			// Integrity rises by the same amount attention pays. At 0.2 per second, reaching a
			// required integrity of 1 takes 5 seconds.
			mybuilding.m_Integrity += a;
			mybuilding.m_HasWorkers = true;
			
			// On completion the cell is rebuilt, and SkillCleanHouse re-arms slot 0.
			if (mybuilding.m_Integrity >= mybuilding.m_RequiredIntegrity)
			{
				SkillCleanHouse();
				m_pC_AngryAudio.StopAll();
			}
		}
		
		// Skills 3 to 8, and 13 below, share one pattern: check attention, count down, then act
		// for this frame. They emit happiness around the character's own cell using the C_MCP
		// power and range values.
		if (m_UsingSkill==3)
		{
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			// When the countdown ends, the skill is cleared, but the happiness emission below
			// still runs for this last frame.
			m_SkillDuration -= 1.0f * Time.deltaTime;
			if (m_SkillDuration <= 0)
			{
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
				SkillClearActive();
			}
			
			m_pMap.EmitHappiness (px,pz,C_MCP.m_Instance.m_Aoe1Power,
									C_MCP.m_Instance.m_Aoe1Range,1);
			
			if (Random.Range(0,100)> 90)
			{
				C_FXManager.m_Instance.AddFx(m_TargetPosition,1, 1.0f);
			}
		}
		
		if (m_UsingSkill==4)
		{
		
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			m_SkillDuration -= 1.0f * Time.deltaTime;
			if (m_SkillDuration <= 0)
			{
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
				SkillClearActive();
			}
			
			m_pMap.EmitHappiness (px,pz,C_MCP.m_Instance.m_Aoe1Power,
									C_MCP.m_Instance.m_Aoe1Range,2);
									
			if (Random.Range(0,100)> 90)
			{
				C_FXManager.m_Instance.AddFx(m_TargetPosition,2, 1.0f);
			}
		}
		
		if (m_UsingSkill==5)
		{
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			m_SkillDuration -= 1.0f * Time.deltaTime;
			if (m_SkillDuration <= 0)
			{
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
				SkillClearActive();
			}
			
			m_pMap.EmitHappiness (px,pz,C_MCP.m_Instance.m_Aoe1Power,
									C_MCP.m_Instance.m_Aoe1Range,3);
			if (Random.Range(0,100)> 90)
			{
				C_FXManager.m_Instance.AddFx(m_TargetPosition,5, 1.0f);
			}
		}
		
		if (m_UsingSkill==6)
		{
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			m_SkillDuration -= 1.0f * Time.deltaTime;
			if (m_SkillDuration <= 0)
			{
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
				SkillClearActive();
			}
			
			m_pMap.EmitHappiness (px,pz,C_MCP.m_Instance.m_Aoe2Power,
									C_MCP.m_Instance.m_Aoe2Range,1);
									
			if (Random.Range(0,100)> 90)
			{
				C_FXManager.m_Instance.AddFx(m_TargetPosition,1, 1.0f);
			}
		}
		
		if (m_UsingSkill==7)
		{
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			m_SkillDuration -= 1.0f * Time.deltaTime;
			if (m_SkillDuration <= 0)
			{
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
				SkillClearActive();
			}
			
			// Doubles walking speed for skill 7. Update restores the normal speed on every frame
			// when skill 7 is not armed.
			m_pC_AngryMover.m_NormalAngrySpeed = C_MCP.m_Instance.m_NormalAngrySpeed * 2;
			
			// Adds a ground effect on about 79% of frames, for values 21 to 99.
			if (Random.Range(0,100)> 20)
			{
				Vector3 pos = transform.position;
				pos.y = 0.0f;
				C_FXManager.m_Instance.AddFx(pos,7, 1.0f);
			}
		}
		
		if (m_UsingSkill==8)
		{
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			m_SkillDuration -= 1.0f * Time.deltaTime;
			if (m_SkillDuration <= 0)
			{
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
				SkillClearActive();
			}
			
			m_pMap.EmitHappiness (px,pz,C_MCP.m_Instance.m_Aoe2Power,
									C_MCP.m_Instance.m_Aoe2Range,3);
			if (Random.Range(0,100)> 90)
			{
				C_FXManager.m_Instance.AddFx(m_TargetPosition,5, 1.0f);
			}
		}
		
		if (m_UsingSkill==9)
		{
			if (m_TargetObject==null)
			{
				SkillClearActive();
				return;
			}
			
			// Skill 9 works on the cell under its target, and the grid coordinates come from the
			// target's position.
			px = (int)m_TargetObject.transform.position.x;
			pz = (int)m_TargetObject.transform.position.z;
			
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			if (Random.Range(0,100)> 80)
			{
				C_FXManager.m_Instance.AddFx(m_TargetPosition,0, 1.0f);
			}
			
			FaceObject ();
			
			m_SkillDuration -= 1.0f * Time.deltaTime;
			if (m_SkillDuration <= 0)
			{
				SkillClearBlock (px,pz, 1);
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
			}
		}
			
		if (m_UsingSkill==10)
		{
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			FaceObject ();
			
			m_SkillDuration -= 1.0f * Time.deltaTime;
			// During the last two seconds, a uniform draw in [0, dt) falls below dt/3 on about one
			// frame in three, giving a steady effect rate whatever the frame length.
			if (m_SkillDuration < 2.0f && m_TargetObject!=null)
			{
				Vector3 pos = m_TargetObject.transform.position;
				pos.y += 0.3f;
				float chance = Random.Range(0, Time.deltaTime);
				if (chance < Time.deltaTime/3.0f)
				{
					C_FXManager.m_Instance.AddFx(pos,8, 1.0f);
				}
			}
			
			if (m_SkillDuration <= 0)
			{
				SkillClearBlock (px,pz, 2);
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
			}
		}
		
		if (m_UsingSkill==11)
		{
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			if (Random.Range(0,100)> 80)
			{
				C_FXManager.m_Instance.AddFx(m_TargetPosition,0, 1.0f);
			}
			
			FaceObject ();
			
			m_SkillDuration -= 1.0f * Time.deltaTime;
			if (m_SkillDuration <= 0)
			{
				SkillClearBlock (px,pz, 3);
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
			}
		}
		
		if (m_UsingSkill==12)
		{
			px = (int)m_TargetObject.transform.position.x;
			pz = (int)m_TargetObject.transform.position.z;
			
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			if (Random.Range(0,100)> 80)
			{
				C_FXManager.m_Instance.AddFx(m_TargetPosition,0, 1.0f);
			}
			
			FaceObject ();
			
			m_SkillDuration -= 1.0f * Time.deltaTime;
			if (m_SkillDuration <= 0)
			{
				SkillSprayDecal ();
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
			}
		}
		
		if (m_UsingSkill==13)
		{
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			m_SkillDuration -= 1.0f * Time.deltaTime;
			if (m_SkillDuration <= 0)
			{
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
				SkillClearActive();
			}
			
			// Skill 13 uses fixed power and range values instead of the C_MCP settings.
			m_pMap.EmitHappiness (px,pz,2.0f,4,2);
			
			if (Random.Range(0,100)> 90)
			{
				C_FXManager.m_Instance.AddFx(m_TargetPosition,5, 1.0f);
			}
		}
		
		if (m_UsingSkill==14)
		{
			if (m_AttentionSpan < a)
			{
				RanOutOfAttention();
				SkillClearActive();
				return;
			}
			
			if (Random.Range(0,100)> 80)
			{
				C_FXManager.m_Instance.AddFx(m_TargetPosition,0, 1.0f);
			}
			
			FaceObject ();
			
			m_SkillDuration -= 1.0f * Time.deltaTime;
			if (m_SkillDuration <= 0)
			{
				SkillFixSundry (px,pz, 3);
				m_TargetPosition = new Vector3 (0,0,0);
				m_TargetObject = null;
				m_AtTargetLocation = 0;
				m_SkillDuration = 0.0f;
			}
		}
				
		// Skill 99 staffs a building. TryAddStaff returns a slot index, or -1 when it fails. With
		// a slot, the character goes inside. Without one, the skill is cleared.
		if (m_UsingSkill==99)
		{
			if (m_TargetObject==null)
			{
				SkillClearActive();
				return;
			}
			
			C_BuildingStaffable cbs = null;
			cbs = m_TargetObject.GetComponent<C_BuildingStaffable>();
			
			if(cbs==null)
			{
				SkillClearActive();
				return;
			}
			
			int slot = -1;
			slot = cbs.TryAddStaff (this.gameObject);
			if (slot > -1)
			{
				m_StaffSlot = slot;
				if (m_StaffSlot >= 0)
				{
					GoInsideBuilding ();
				}
			}
			else
			{
				SkillClearActive();
			}
		}
		
		
		
		// A skill that cleared itself this frame through its countdown still pays this frame's
		// cost.
		m_AttentionSpan -=a;
	}
	//_____________________________________________________________________________________________
	void Update () 
	{
		
		if (m_UsingSkill!= 7)
		{
			m_pC_AngryMover.m_NormalAngrySpeed = C_MCP.m_Instance.m_NormalAngrySpeed;
		}
		
		// Returning early means no movement, skills or happiness updates happen while inside a
		// building.
		if (m_InsideBuilding == true)
		{
			this.transform.position = new Vector3 (this.transform.position.x, 
									-10f, this.transform.position.z);
			return;
		}
		
		UpdateNormalAngry();
		
		if (m_TargetSkillBook!=null)
		{
			SkillTryCollect (m_TargetSkillBook);
		}
		
		// With no attention left, no skill can stay armed. Fugue sets attention to 0, so a
		// character in fugue cannot keep a skill.
		if (m_AttentionSpan <= 0.0f)
		{
			SkillClearActive();
		}
		
		UpdateAnimationState();
		
		SetMaterials();
		
		// With another character within 2 units and no clip playing, a greeting plays on about one
		// frame in a thousand, since only 999 out of 0 to 999 passes.
		var noshout = C_AngryManager.m_Instance.NearbyAngry (transform.position, 2.0f);
		if (noshout != null && m_pC_AngryAudio.m_AudioSource.isPlaying == false)
		{
			if (Random.Range(0,1000) > 998)
			{
				if(m_Asleep == true)
				{
					m_pC_AngryAudio.PlayGreetGrumpy(m_IsMale);
				}
				else
				{
					m_pC_AngryAudio.PlayGreetHappy(m_IsMale);
				}
			}
		}
	}
	//_____________________________________________________________________________________________
	void UpdateAnimationState ()
	{
		bool iswalking = false;
		
		var n = 0;
		
		if (m_UsingSkill != 6 && m_UsingSkill != 8)
		{
			// A nearby dancer with skill 6 or 8 stops this character, clears its skills and queue,
			// turns it to face the dancer and makes it copy the dance. Dancers themselves are
			// exempt from this check.
			GameObject closedancer = C_AngryManager.m_Instance.AOEAngry(transform.position);
			if (closedancer != null)
			{	
				m_pC_AngryMover.m_IsWalking = 0;
				NewTargetMeansClearActiveSkills ();
				ClearStack();
				Vector3 delta = closedancer.transform.position - this.transform.position;
				float angle = Mathf.Atan2(delta.x,delta.z);
				    
				Vector3 rotation = new Vector3(0.0f, Mathf.Rad2Deg*angle,0.0f); 
				this.transform.eulerAngles = rotation;
				
				int dancertype = closedancer.GetComponent<C_AngryActions>().m_UsingSkill;
				if (dancertype == 8)
				{
					if (m_pC_AngryAnim.IsPlaying("breakdance") == false)
					{
						m_pC_AngryAnim.Play("breakdance");
					}
				}
				else if (dancertype == 6)
				{
					if (m_pC_AngryAnim.IsPlaying("ipodloop") == false)
					{
						m_pC_AngryAnim.Play("ipodloop");
					}
				}
				return;
			}
		}
		
		if (m_pC_AngryMover.m_IsWalking == 1)
		{
			iswalking = true;
		}
		
		if (m_Asleep == true)
		{
			m_pC_AngryAnim.Play("idle2sway");
		}
		else if (m_FugueState == true)
		{
			if (iswalking == true)
			{
				m_pC_AngryAnim.Play("walk3slump");
			}
			else
			{
				m_pC_AngryAnim.Play("idle3strop");
			}
		}
		
		else if (m_UsingSkill == 2)
		{
			if (m_TargetObject != null)
			{
				// Buildings with ids below 75 get the floor animation. All others get the wall
				// animation, and skill 12 makes the same split below.
				if (m_TargetObject.GetComponent<C_BuildingInfo>().m_BuildingID < 75)
				{
					m_pC_AngryAnim.Play("sweepfloorloop");
				}
				else
				{
					m_pC_AngryAnim.Play("sweepwallloop");
				}
			}
		}
		else if (m_SkillDuration > 0.0f)
		{
			if (m_UsingSkill == 3 || m_UsingSkill == 6)
			{	
				m_pC_AngryAnim.Play("guitarloop");
			}
			if (m_UsingSkill == 4 || m_UsingSkill == 7)
			{
				m_pC_AngryAnim.Play("chat");		
			}
			if (m_UsingSkill == 5 || m_UsingSkill == 8)
			{
				m_pC_AngryAnim.Play("breakdance");
			}
			if (m_UsingSkill == 14)
			{
				m_pC_AngryAnim.Play("spannerloop");		
			}
			if (m_UsingSkill == 9)
			{
				m_pC_AngryAnim.Play("trimmerloop");
			}
			if (m_UsingSkill == 10)
			{
				m_pC_AngryAnim.Play("talk");		
			}
			if (m_UsingSkill == 11)
			{
				m_pC_AngryAnim.Play("spannerloop");
			}
			if (m_UsingSkill == 13)
			{
				m_pC_AngryAnim.Play("teapour");
			}
			if (m_UsingSkill == 12)
			{
				if (m_TargetObject != null)
				{
					if (m_TargetObject.GetComponent<C_BuildingInfo>().m_BuildingID < 75)
					{
						m_pC_AngryAnim.Play("chalkfloor");
					}
					else
					{
						m_pC_AngryAnim.Play("paintloop");
					}
				}
			}
		}
		else 
		{
			if (iswalking == true)
			{
				if (m_UsingSkill > -1 && m_TargetObject!=null)
				{
					m_pC_AngryAnim.Play("walk2determined");
				}
				else
				{
					m_pC_AngryAnim.Play("walk");
				}
			}
			else
			{
				// Plain idle is restarted only when none of the idle variants is playing, so a
				// variant plays through to its end.
				if(m_pC_AngryAnim.IsPlaying("idle2sway")==false
					&& m_pC_AngryAnim.IsPlaying("idle4kick")==false
					&& m_pC_AngryAnim.IsPlaying("wave1")==false
					&& m_pC_AngryAnim.IsPlaying("listen")==false)
				{
					m_pC_AngryAnim.Play("idle0");
				}
				
				m_AnimIdle += Time.deltaTime;
				
				// The threshold is 5 minus a random value from 0 to 2, so a variant starts after
				// roughly 3 to 5 seconds of standing. Random.Range(0,3) picks 0, 1 or 2.
				if (m_AnimIdle > (5.0f-Random.Range(0.0f,2.0f)) )
				{	
					m_AnimIdle = 0.0f;
					n = Random.Range(0,3);

					if (n==0) { m_pC_AngryAnim.Play("idle2sway"); }
					if (n==1) { m_pC_AngryAnim.Play("idle4kick"); }
					if (n==2) { m_pC_AngryAnim.Play("listen"); }
				}
			}
		}
	}
	//_____________________________________________________________________________________________
	void GoFugue ()
	{	
		NewTargetGround (m_pC_AngryMover.m_HomePosition);
		m_FugueState = true;
		m_pC_AngryAudio.StopAll();
		m_pC_AngryAudio.PlayBored(m_IsMale);
	}
	//_____________________________________________________________________________________________
	void UpdateNormalAngry()
	{
		if (m_Asleep == false)
		{
			UpdateHappinessLevels();
		}
		
		// The level is stored as a float, so the test compares against 0.0. Entering fugue sends
		// the character home.
		if (m_FugueState == false && m_HappinessLevel == 0.0f)
		{
			GoFugue();
		}
		
		if (m_FugueState == true)
		{
			m_HappinessLevel = 0;
			m_Happiness = 0;
			m_AttentionSpan = 0;
			m_AttentionSpanMax = 0;
			
			// Fugue ends only within 0.5 units of home, while awake and with positive map
			// happiness there.
			if(Vector3.Distance(m_pC_AngryMover.m_HomePosition, this.transform.position)<0.5)
			{
				GetMapHappy ();
				if (m_Asleep == false)
				{
					if (m_MapHappy > 0)
					{
						m_FugueState = false;
					}
				}
			}
		}
		
		if (m_Asleep == true)
		{
			var go = GameObject.Find("P_AngryManager").gameObject;
			var cha = go.GetComponent<C_AngryManager>();
			// AwakeAngry returns a positive value when this character should wake. Waking sets
			// happiness to 0.2, which is level 1, so the character does not drop straight back
			// into fugue.
			float a = cha.AwakeAngry(transform.position);
			if (a > 0.0f)
			{
				m_Asleep = false;
				m_FugueState = false;
				m_Happiness = 0.2f;
				C_TextEmoteManager.m_Instance.AddEmote(transform.position,"Yay!");
				SetMaterials();
			}
		}
		
		m_pC_AngryMover.UpdateMover();
		
		// Only skills 1 and 2 use the repair queue.
		if (m_UsingSkill == 1 || m_UsingSkill == 2)
		{
			CheckStack ();
		}
		
		if (m_UsingSkill > -1)
		{
			CheckAtTargetLocationForSkill ();
		}
		if (m_AtTargetLocation == 1)
		{
			SkillPerformActive ();	
		}
		
		if (m_PlayerFocus == false)
		{
			return;
		}
		
		// Keys 1 to 3 map to skill slots 0 to 2 and play a click sound even when the slot is
		// empty.
		if (Input.GetButtonDown("1"))
		{
			SkillActivate(0);
			C_GlobalSoundManager.m_Instance.Play(4);
		}
		if (Input.GetButtonDown("2"))
		{
			SkillActivate(1);
			C_GlobalSoundManager.m_Instance.Play(4);
		}
		if (Input.GetButtonDown("3"))
		{
			SkillActivate(2);	
			C_GlobalSoundManager.m_Instance.Play(4);
		}
	}
	//_____________________________________________________________________________________________
	//Pathfinding Functions
	//_____________________________________________________________________________________________
	void NewTargetStaffBuilding(GameObject gob)
	{	
		if (m_FugueState == true)
		{
			return;
		}
		
		NewTargetMeansClearActiveSkills();
		SkillClearActive();
		SkillActivate(99);
		
		m_TargetObject = gob;
		m_TargetType = 3;
		
		C_BuildingInfo cbi = m_TargetObject.GetComponent<C_BuildingInfo>();
		if (cbi!=null)
		{
			m_TargetPosition = m_TargetObject.transform.position + cbi.m_DoorwayOffset;
		}
		else
		{
			// A target without building info is aimed half a unit along +x and -z from its origin,
			// at ground height.
			m_TargetPosition = m_TargetObject.transform.position;
			m_TargetPosition.y = 0.5f;
			m_TargetPosition.z -= 0.5f;
			m_TargetPosition.x += 0.5f;
		}
		m_pC_AngryMover.FindNewPath(m_TargetPosition);
	}
	//_____________________________________________________________________________________________
	public void NewTargetHulk (GameObject gob, Vector3 mousehit)
	{	
		if (m_FugueState == true)
		{
			return;
		}
		
		if (m_UsingSkill==13)
		{
			NewTargetMeansClearActiveSkills();
			gob.GetComponent<C_AngryHulk>().m_Distracted = C_MCP.m_Instance.m_HulkDistractionTime;
			C_TextEmoteManager.m_Instance.AddEmote(gob.transform.position,"Tea?");
			
			m_TargetObject = gob;
			
			m_TargetPosition = m_TargetObject.transform.position;
			// mod is a point 0.5 units along the hulk's facing. For example, a yaw of 90 degrees
			// gives (0.5, 0, 0).
			float n = m_TargetObject.transform.localEulerAngles.y;
			n *= Mathf.Deg2Rad;
			Vector3 mod = new Vector3(0.5f*Mathf.Sin(n), 0.0f, 0.5f*Mathf.Cos(n));
				
			// Row-major grid index. For example, with width 64 and position (10.7, y, 3.2), c =
			// 3*64 + 10 = 202.
			int c = (int)m_TargetPosition.z * C_Map.m_Instance.m_MapWidth + (int)m_TargetPosition.x;
			m_TargetObject = C_Map.m_Instance.m_BuildingGrid[c];
			NewTargetBuilding(m_TargetObject, m_TargetPosition+mod);
		}
		else
		{
			Vector3 pos = gob.transform.position;
			pos.y += 1.0f;
			C_TextEmoteManager.m_Instance.AddEmote(pos,"Try Using",13);
		}
	}
	//_____________________________________________________________________________________________
	public void NewTargetAngry (GameObject gob, Vector3 mousehit)
	{
		if (m_FugueState == true)
		{
			return;
		}
		
		NewTargetMeansClearActiveSkills();
		
		m_TargetObject = gob;
		
		m_TargetPosition = m_TargetObject.transform.position;
		float n = m_TargetObject.transform.localEulerAngles.y;
		n *= Mathf.Deg2Rad;
		Vector3 mod = new Vector3(0.5f*Mathf.Sin(n), 0.0f, 0.5f*Mathf.Cos(n));
			
		int c = (int)m_TargetPosition.z * C_Map.m_Instance.m_MapWidth + (int)m_TargetPosition.x;
		m_TargetObject = C_Map.m_Instance.m_BuildingGrid[c];
		NewTargetBuilding(m_TargetObject, m_TargetPosition+mod);
	}
	
	//_____________________________________________________________________________________________
	public void NewTargetBuilding(GameObject gob, Vector3 mousehit)
	{
		if (m_FugueState == true)
		{
			return;
		}
		
		if (gob==null)
		{
			return;
		}
		
		m_TargetObject = gob;
		m_TargetType = 2;
		
		bool cont = true;
		C_BuildingInfo cbi = m_TargetObject.GetComponent<C_BuildingInfo>();
		
		if (m_UsingSkill == 2 || m_UsingSkill == 1)
		{
			// Queued buildings are reached later through CheckStack, so no direct target is kept.
			if (cbi!=null && cbi.m_RequiredIntegrity > 0)
			{
				AddToStack(gob);
				m_TargetObject = null;
				m_TargetType = -1;
				return;
			}
		}
		
		NewTargetMeansClearActiveSkills();
		
		// SkillClearActive sets m_TargetObject to null. If a timed skill or staff slot was cleared
		// just above, the method stops here without walking.
		if (m_TargetObject==null)
		{
			return;
		}
		
		if (cbi!=null)
		{
			m_TargetPosition = m_TargetObject.transform.position + cbi.m_DoorwayOffset;
		}
		else
		{
			m_TargetPosition = m_TargetObject.transform.position;
			m_TargetPosition.y = 0.5f;
			m_TargetPosition.z -= 0.5f;
			m_TargetPosition.x += 0.5f;
		}
		
		if (cbi==null)
		{
			m_pC_AngryMover.FindNewPath(m_TargetPosition);
			return;
		}
		
		// Ids below 100 send the character to the exact clicked point instead of the doorway.
		if (cbi.m_BuildingID < 100)
		{
			m_TargetPosition = mousehit;
		}
		
		Vector3 pos = m_TargetObject.transform.position;
		pos.y ++;
		// Shows a hint naming skill 2 for repairable buildings with ids above 85 when the
		// character is not repairing.
		if (m_UsingSkill!=2 && m_UsingSkill!=1 && cbi.m_RequiredIntegrity > 0 && cbi.m_BuildingID > 85)
		{
			pos += cbi.m_DoorwayOffset;
			C_TextEmoteManager.m_Instance.AddEmote(pos,"Try Using",2);
		}
		
		if (cbi.m_BuildingID == 114 || cbi.m_BuildingID == 116 || cbi.m_BuildingID == 118)
		{
			if (m_UsingSkill != 14)
			{
				cont = false;
				C_TextEmoteManager.m_Instance.AddEmote(pos,"Try Using",14);
			}
		}
		
		if (cbi.m_BuildingID == 161)
		{
			if (m_UsingSkill != 9)
			{
				C_TextEmoteManager.m_Instance.AddEmote(pos,"Try Using",9);
			}
		}
		if (cbi.m_BuildingID == 162)
		{
			if (m_UsingSkill != 10)
			{
				C_TextEmoteManager.m_Instance.AddEmote(pos,"Try Using",10);
			}
		}
		if (cbi.m_BuildingID == 163)
		{
			if (m_UsingSkill != 11)
			{
				C_TextEmoteManager.m_Instance.AddEmote(pos,"Try Using",11);
			}
		}
		
		// Skills 9, 10 and 11 only proceed on ids 161, 162 and 163 respectively. Any other target
		// makes the character refuse.
		if (m_UsingSkill == 9)
		{
			if (cbi.m_BuildingID != 161)
			{
				cont = false;
			}
		}
		if (m_UsingSkill == 10)
		{
			if (cbi.m_BuildingID != 162)
			{
				cont = false;
			}
		}
		if (m_UsingSkill == 11)
		{
			if (cbi.m_BuildingID != 163)
			{
				cont = false;
			}
		}
		
		if (cont==true)
		{
			m_pC_AngryMover.FindNewPath(m_TargetPosition);
			if (m_UsingSkill > 2)
			{
				C_GlobalSoundManager.m_Instance.Play(3);
			}
			
			// Skill 7 starts at once by faking arrival, so it runs during the walk.
			if (m_UsingSkill == 7 && m_SkillDuration <= 0.0f)
			{
				m_AtTargetLocation = 1;
				SkillSetDuration();				
			}
		}
		else
		{
			m_pC_AngryAudio.PlayNo(m_IsMale);	
			m_TargetPosition = new Vector3(0,0,0);
			m_AtTargetLocation = 0;
		}
		
		// Plays the same sound again for any building below its required integrity, so it may play
		// twice in one click.
		if (cbi.m_Integrity < cbi.m_RequiredIntegrity)
		{
			C_GlobalSoundManager.m_Instance.Play(3);
		}
	}
	//_____________________________________________________________________________________________
	void NewTargetGround (Vector3 dest)
	{	
		if (m_FugueState == true)
		{
			return;
		}
		
		NewTargetMeansClearActiveSkills();
		
		m_TargetObject = null;
		m_TargetType = 1;
		m_TargetPosition = dest;
		m_pC_AngryMover.FindNewPath(m_TargetPosition);
	}
	//_____________________________________________________________________________________________
	void NewTargetMeansClearActiveSkills ()
	{
		m_TargetSkillBook = null;
		
		if (m_StaffSlot > -1)
		{
			SkillClearActive();
		}
		if (m_UsingSkill > -1 && m_SkillDuration > 0.0f)
		{
			SkillClearActive();
		}
	}
}
