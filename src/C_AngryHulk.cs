/*
 * Runs a wandering hulk character. It patrols random spots from one of two map lists, builds rage
 * on a timer, spends a short trashing phase, and then smashes the building cells around it.
 * Smashing rewrites certain city-plan codes and rebuilds those cells. A cup of tea reported by
 * C_AngryManager distracts it, and drinking counts down to a point where it spawns an ordinary
 * angry through AddAngry and destroys itself. Update drives these timers every frame, and
 * UpdateAnimationState picks clips from the same timers with the priority drinking, then
 * distracted, then trashing, then walk or idle. Init must run first because it fetches the mover,
 * audio and animation components.
 */
using UnityEngine;

public class C_AngryHulk : MonoBehaviour
{
	public int m_Archetype; //0 none, 1 artistic, 2 social, 3 physical

	/// <summary>
	/// Index into the current patrol list, picked at random by SetNewSpot.
	/// </summary>
	public int m_NextSpot;
	public Vector3 m_TargetPosition;
	/// <summary>
	/// Counts up from Init. SetNewSpot fires once when it passes 1 s, and then the timer is parked
	/// at 100.
	/// </summary>
	public float m_Timer;

	/// <summary>
	/// Counts up each frame. Once it exceeds m_RageInterval, a trashing phase starts and then Rage
	/// resets it.
	/// </summary>
	public float m_RageTimer;
	public float m_RageInterval;
	/// <summary>
	/// Seconds left in the trashing phase, where 0 means not trashing.
	/// </summary>
	public float m_TrashingTime;
	
	/// <summary>
	/// Selects 1 or 2 for the patrol list and also decides which archetype the hulk becomes after
	/// drinking.
	/// </summary>
	public int	m_WhichPatrolList;
	
	/// <summary>
	/// Seconds of distraction left, refilled every frame the hulk is within range of a cup.
	/// </summary>
	public float m_Distracted;
	
	public float m_HmmLength;
	
	public float m_AnimIdle;
	
	/// <summary>
	/// Seconds of drinking left, starting from 10. Below 4 s it emits effects, and below 1 s the
	/// hulk is replaced.
	/// </summary>
	public float m_DrinkingTea;
	
	public float m_GrumbleTimer;
	
	public bool m_IsMale;
	
	//others
	public	C_AngryMover		m_pC_AngryMover;
	public	C_AngryAudio		m_pC_AngryAudio;
	public	C_AngryHulkAnim		m_pC_AngryAnim;
	
	//-------------------------------------------------------------------------------
	// Use this for initialization
	void Start () 
	{
		Init();
	}
	//-------------------------------------------------------------------------------
	public void Init()
	{
		m_IsMale = true;
		// Random.Range(0,100) returns 0 to 99, so 49 of 100 values pick female and the hulk is
		// male 51% of the time.
		if(Random.Range(0,100) > 50)
			m_IsMale = false;
		
		m_pC_AngryMover = (C_AngryMover)GetComponent(typeof(C_AngryMover));
		// The mover must be initialised before SetNewSpot below asks it for a path.
		m_pC_AngryMover.Init();
		
		m_pC_AngryAudio = (C_AngryAudio)GetComponent(typeof(C_AngryAudio));
		m_pC_AngryAudio.Init();
		
		m_pC_AngryAnim = (C_AngryHulkAnim)GetComponent(typeof(C_AngryHulkAnim));
		
		//round length of time before hulk puts into rage mode
		m_RageInterval = 15;
		
		m_TrashingTime = 0;
		// A random start in the range 0 to 15 s staggers the first rage across hulks.
		m_RageTimer = Random.Range(0.0f,m_RageInterval);
		
		//where to go
		m_NextSpot = 0;
		SetNewSpot();
		m_Timer = 0.0f;
		
		m_Distracted = 0;
		
		m_AnimIdle = 0.0f;
		
		m_DrinkingTea = 0.0f;
		
		m_GrumbleTimer = 0.0f;
	}
	//----------------------------------------------------------------------
	void FaceObject(GameObject gob)
	{
		if(gob == null)
			return;
		
		//faceobject
		Vector3 delta;
		delta = gob.transform.position - transform.position;
		
		// Atan2(x, z) gives the yaw from +z toward +x, matching Unity's y rotation. For example, a
		// delta of (1, 0, 1) gives 45°. Height differences are ignored.
		float fAngle = Mathf.Atan2(delta.x,delta.z);
		
		Vector3 newRotation = new Vector3(0,Mathf.Rad2Deg * fAngle,0);
		
		transform.eulerAngles = newRotation;
	}
	//----------------------------------------------------------------------
	void UpdateAnimationState()
	{
		bool bWalking=false;
		int idle=0;
		
		if(m_pC_AngryMover.m_IsWalking == 1)
			bWalking = true;
		
		//Drink tea if close to a cup
		if( (m_DrinkingTea > 0.0f) && (!m_pC_AngryAnim.IsPlaying("HulkDrinkTea")) )
		{		
			m_pC_AngryAnim.Play("HulkDrinkTea2");
			
			if(m_IsMale)
				m_pC_AngryAudio.Play(6);
			else
				m_pC_AngryAudio.Play(7);
		}
		else if(m_DrinkingTea > 0.0f)
		{}
		//Get distracted if close to a cup
		else if( (m_Distracted > 0.0f) && (!m_pC_AngryAnim.IsPlaying("HulkSwayCycle")) )
			m_pC_AngryAnim.Play("HulkSwayCycle");		
		else if(m_Distracted > 0.0f)
		{}
		else if(m_TrashingTime > 0.0f)
		{
			if((!m_pC_AngryAnim.IsPlaying("HulkSmash"))&&(!m_pC_AngryAnim.IsPlaying("HulkPunch")))
			{
				// Random.Range(0,2) returns 0 or 1, so smash and punch are equally likely. A new
				// pick happens only once neither clip is still playing.
				idle = Random.Range(0,2);
				
				if(idle == 0)
					m_pC_AngryAnim.Play("HulkSmash");
				
				if(idle == 1)
					m_pC_AngryAnim.Play("HulkPunch");
			}
		}
		else
		{
			if(bWalking)
				m_pC_AngryAnim.Play("HulkWalkCycle");
			else
			{
				if(!m_pC_AngryAnim.IsPlaying("HulkSwayCycle"))
				{
					m_pC_AngryAnim.Play("HulkBreatheCycle");
				}

				// The threshold is rerolled every frame, so an idle hulk waits roughly 3 to 5 s
				// and then has a 50% chance to sway.
				m_AnimIdle += Time.deltaTime;
				if(m_AnimIdle > 5.0f - Random.Range(0.0f,2.0f))
				{
					m_AnimIdle = 0.0f;
					
					idle = Random.Range(0,2);
					
					if(idle == 1)
						m_pC_AngryAnim.Play("HulkSwayCycle");
				}
			}
		}
	}
	//----------------------------------------------------------------------
	void Update ()
	{
		// Walk speed is pulled from the global settings every frame, so changes to them take
		// effect immediately.
		m_pC_AngryMover.m_NormalAngrySpeed = C_MCP.m_Instance.m_HulkWalkSpeed;
		
		GameObject pGob = GameObject.Find("P_AngryManager").gameObject;
	
		C_AngryManager pC_Manager = (C_AngryManager)pGob.GetComponent(typeof(C_AngryManager));
		
		// While within range of a cup, distraction is refilled to the full time and the hulk turns
		// to face the cup's owner.
		if(pC_Manager.CupOfTea(transform.position) > 0)
		{
			GameObject pTea = pC_Manager.WhosCupOfTea(transform.position);
			
			//wheeee! i'm distracted and SPEEEEDING over- dang its a cup of tea! yay.
			m_Distracted = C_MCP.m_Instance.m_HulkDistractionTime;
			
			if(pTea != null)
				FaceObject(pTea);
		}
				
		if(m_DrinkingTea > 0.0f)
		{
			// While drinking, this early-returning branch is all that runs, so movement, rage and
			// animation updates are skipped until the hulk is replaced.
			m_DrinkingTea -= 1.0f * Time.deltaTime;
			if(m_DrinkingTea < 4.0f)
			{
				Vector3 vPos = transform.position;
				vPos -= transform.forward * 0.5f;
				
				// Random.Range(0, dt) falls below dt/3 about one time in three, so effects appear
				// on roughly a third of the frames.
				if(Random.Range(0.0f,Time.deltaTime) < (Time.deltaTime/3.0f))
					C_FXManager.m_Instance.AddFx(vPos,8,1.0f);
				
				if(m_DrinkingTea < 1.0f)
				{
					// Patrol list 1 spawns archetype 2 and any other list spawns archetype 3, at a
					// point half a unit behind the hulk.
					if(m_WhichPatrolList == 1)
						pC_Manager.AddAngry(vPos,2,0,m_IsMale);//artistic
					else
						pC_Manager.AddAngry(vPos,3,0,m_IsMale);//physical
					
					//destroy the hulk
					Destroy(transform.gameObject);
					m_pC_AngryAudio.Play(2);
				}
			}
			return;
		}
		else
		{
		
		// m_Distracted changes on every frame it counts down. The audio branch below therefore
		// calls Play(1,true) on each such frame and StopAll on the frame it reaches zero.
		float fLastDistracted = m_Distracted;
		
		if(m_Distracted > 0.0f)
		{
			//they start drinking when close enough
			if(pC_Manager.CupOfTea(transform.position) > 0)
			{
				m_DrinkingTea = 10.0f;
				
				//director bubble
				C_TextEmoteManager.m_Instance.AddEmote(transform.position,"Mmm, tea.");
			}
			
			m_Distracted -= Time.deltaTime;
			if(m_Distracted < 0.0f)
				m_Distracted = 0.0f;
		}
		
		if(m_Distracted != fLastDistracted)
		{
			if(m_Distracted > 0.0f)
				m_pC_AngryAudio.Play(1,true);
			else
				m_pC_AngryAudio.StopAll();
		}
		
		//HULK: update!
		if(m_Distracted == 0.0f)
		{
			// Grumbles come every 5 s, but not while trashing.
			if(m_TrashingTime == 0)
			{
				m_GrumbleTimer += Time.deltaTime;
				if(m_GrumbleTimer > 5.0f)
				{
					if(Random.Range(0,100) > 50)
						m_pC_AngryAudio.Play(3);
					else
						m_pC_AngryAudio.Play(4);
					
					m_GrumbleTimer = 0.0f;
				}
			}
		
			//reset drink
			m_DrinkingTea = 0;
		
			//move around when in normal rage, but cant move when smashing
			if(m_RageTimer < m_RageInterval )
			{
				m_pC_AngryMover.UpdateMover();
				CheckAtTargetLocation();
			}
			
			//fine tune to make sure building updates to grid are after the buildingupdate
			if(m_Timer < 10.0f)
				m_Timer += 1.0f * Time.deltaTime;
			
			// With a frame time of 0.02 s, this fires after about 51 frames. Parking the timer at
			// 100 stops both tests from passing again.
			if(m_Timer > 1.0f && m_Timer < 100.0f)
			{
				m_Timer = 100;
				SetNewSpot();
			}
			
			//update rage state
			m_RageTimer += 1.0f * Time.deltaTime;
			// Checking m_TrashingTime == 0 keeps the 2 s phase from restarting while it is
			// running.
			if(m_RageTimer > m_RageInterval && m_TrashingTime == 0.0f)
			{
				m_TrashingTime = 2.0f;
				
				m_pC_AngryAudio.StopAll();
				m_pC_AngryAudio.Play(5);
			}
			
			if(m_TrashingTime > 0)
			{
				m_TrashingTime -= 1.0f * Time.deltaTime;
				
				// Values 81 to 99 pass, giving a 19% chance of a smash effect each frame while
				// trashing.
				if(Random.Range(0,100)>80)
					C_FXManager.m_Instance.AddFx(transform.position,6,1.0f);
			}
			// When the phase runs out while rage is still over the interval, the smash happens
			// once and Rage resets both timers.
			if(m_TrashingTime <= 0.0f && m_RageTimer > m_RageInterval)
				Rage();
		}
		
		}
		
		//update visual
		UpdateAnimationState();
	}
	//----------------------------------------------------------------------
	void Rage()
	{
		m_RageTimer = 0.0f;
		// The next rage starts partway through the interval, so the following smash comes 7.5 to
		// 15 s later.
		m_RageTimer = Random.Range(0.0f,m_RageInterval/2);
		m_TrashingTime = 0.0f;
		
		//smash sound
		C_GlobalSoundManager.m_Instance.PlayInSpace(15,transform.position);
		
		C_TextEmoteManager.m_Instance.AddEmote(transform.position,"SMASH!");
		
		// The cell is the truncated position, so a hulk at (3.7, 0, 5.2) smashes around cell (3,
		// 5).
		int X = (int)transform.position.x;
		int Z = (int)transform.position.z;
		
		if(X < 0 || Z < 0 || X > C_Map.m_Instance.m_MapWidth || Z > C_Map.m_Instance.m_MapWidth)
			return;
		
		// The smash hits the hulk's own cell and its four edge neighbours. TryTrash rejects any of
		// them that fall off the map.
		TryTrash(X,Z);
		TryTrash(X-1,Z);
		TryTrash(X+1,Z);
		TryTrash(X,Z-1);
		TryTrash(X,Z+1);
	}
	//----------------------------------------------------------------------
	bool TryTrash(int x, int z)
	{
		bool bHit = false;
		
		// The map is treated as square, with m_MapWidth used for both axes.
		if(x < 0 || z < 0 || x >= C_Map.m_Instance.m_MapWidth || z >= C_Map.m_Instance.m_MapWidth)
			return false;
		
		int buildIndex = (int)C_Map.m_Instance.m_CityPlanArray.Read(x,z);
		
		// The building grid is row-major. With a width of 32, cell (3, 5) maps to index 5*32+3 =
		// 163.
		int index = (z * C_Map.m_Instance.m_MapWidth) + x;
		
		GameObject pGob = C_Map.m_Instance.m_BuildingGrid[index];
		// Cells with no building object are skipped even if their plan code matches.
		if(pGob == null)
			return false;
		
		// The current height is passed to PlaceBuilding so the rebuilt cell keeps its scale.
		float scale = pGob.transform.localScale.y;
		
		// Each listed plan code is rewritten to its paired code, rebuilt, and marked with an
		// effect and an emote at the cell centre. Unlisted codes are left untouched and return
		// false.
		if(buildIndex == 65)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,1);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		if(buildIndex == 81)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,17);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		if(buildIndex == 82)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,19);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		if(buildIndex == 83)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,20);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		if(buildIndex == 84)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,21);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		if(buildIndex == 85)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,22);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		
		if(buildIndex == 138)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,137);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		if(buildIndex == 140)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,139);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		if(buildIndex == 144)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,143);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		if(buildIndex == 142)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,141);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		
		if(buildIndex == 157)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,156);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		
		if(buildIndex == 159)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,158);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		
		if(buildIndex == 165)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,164);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		
		if(buildIndex == 169)
		{
			C_Map.m_Instance.m_CityPlanArray.Write(x,z,168);		//normal building
			C_Map.m_Instance.PlaceBuilding(x,z,scale);
			C_FXManager.m_Instance.AddFx(new Vector3(x+0.5f,0,z+0.5f),6,1.0f);
			bHit = true;
			C_TextEmoteManager.m_Instance.AddEmote(new Vector3(x+0.5f,0,z+0.5f),"Ruined!");
		}
		
		return bHit;
	}
	//----------------------------------------------------------------------
	void SetNewSpot()
	{
		// Only lists 1 and 2 are handled. Any other value keeps the previous target, though a path
		// to it is still requested.
		if(m_WhichPatrolList == 1)
		{
			m_NextSpot = Random.Range(0,C_Map.m_Instance.m_AngryHulkSpots.Length);
			m_TargetPosition = C_Map.m_Instance.m_AngryHulkSpots[m_NextSpot];
		}
		else if(m_WhichPatrolList == 2)
		{
			m_NextSpot = Random.Range(0,C_Map.m_Instance.m_AngryHulkSpots2.Length);
			m_TargetPosition = C_Map.m_Instance.m_AngryHulkSpots2[m_NextSpot];
		}
		m_pC_AngryMover.FindNewPath(m_TargetPosition);
	}
	//-------------------------------------------------------------------------------
	void CheckAtTargetLocation()
	{
		float fDist = 0.4f;

		//y is inaccurate right now! make sure to set it to path height
		Vector3 vPathPos = transform.position;
		// The height is replaced with the pathing height so that only horizontal distance decides
		// arrival.
		vPathPos.y = C_MCP.m_Instance.m_PathingHeight;

		// Arriving within 0.4 units picks a new random spot, which can be the same spot again.
		if(Vector3.Distance(m_TargetPosition,vPathPos) < fDist)
			SetNewSpot();
	}
}
