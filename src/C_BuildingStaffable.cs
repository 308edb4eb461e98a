/*
 * Lets a building be staffed by a team of agents and, once every slot is filled, replaces it with
 * an upgraded building. Start sizes the slot arrays from the building ID and, for some IDs, fixes
 * each slot's required archetype, the build option and the target building;
 * SetStaffRequirements2x2 picks these later for two-slot buildings. TryAddStaff and TryDropStaff
 * fill and free slots, keeping m_StaffTeam and m_StaffSlotFull in step. Update counts filled slots
 * each frame and calls SwitchToNew when the team is complete.
 */
using UnityEngine;

public class C_BuildingStaffable : MonoBehaviour
{
 	/// <summary>
 	/// One slot's requirement; -1 in either field means unset, and an archetype of -1 only matches
 	/// an agent whose archetype is also -1.
 	/// </summary>
 	public class C_Requirement
	{
		public int m_Archetype;
		public int m_SkillLevel;
		
		public C_Requirement()
		{
			m_Archetype = -1;
			m_SkillLevel = -1;
		}
	}

	public int m_StaffSize;
	public int m_TargetBuilding;
	/// <summary>
	/// -1 means no upgrade is chosen: TryAddStaff then turns every agent away and Update never
	/// switches.
	/// </summary>
	public int m_WhichBuildOption;
	
	public C_Requirement[] m_StaffRequirements;
	public GameObject[] m_StaffTeam;
	/// <summary>
	/// Parallel to m_StaffTeam, one flag per slot, so both arrays must be m_StaffSize long.
	/// </summary>
	public bool[] m_StaffSlotFull;

	public Material m_UndefinedMat;
	public Material m_DefinedMat;
	
	void Start ()
	{
		// Defaults to two slots with no option or target; IDs of 237 and below keep these until
		// SetStaffRequirements2x2 runs.
		m_StaffSize = 2;
		m_WhichBuildOption = -1;
		m_TargetBuilding = -1;
		
		int id = GetComponent<C_BuildingInfo>().m_BuildingID;

		//FUCKIN Hardcoded, need movin.
		if(id > 237)
		{
			// IDs above 237 get four slots; 238 then goes on to six, since the second test runs
			// after the first.
			m_StaffSize = 4;
		}
		
		//Staffsize only differs on the tower really.
		if(id == 238)
		{
			m_StaffSize = 6;
		}

		m_StaffRequirements = new C_Requirement[m_StaffSize];
		m_StaffSlotFull = new bool[m_StaffSize];
		
		for(int i = 0; i < m_StaffSize; i++)
		{
			// Every skill requirement is set to 0, and TryAddStaff derives a level of at least 0,
			// so only archetype decides a match.
			m_StaffRequirements[i] = new C_Requirement();
			//Hacks, Angrys only have grey matter.
			m_StaffRequirements[i].m_SkillLevel = 0;
			m_StaffSlotFull[i] = false;
		}
		
		//MORE SHITTY HARD CODED STUFF. WHAT A PAIN.
		if(id == 241) //Science
		{
			// IDs above 237 that are not listed here keep archetype -1 on every slot and build
			// option -1.
			m_StaffRequirements[0].m_Archetype = 1;
			m_StaffRequirements[1].m_Archetype = 1;
			m_StaffRequirements[2].m_Archetype = 2;
			m_StaffRequirements[3].m_Archetype = 3;
			m_WhichBuildOption = 10;
			m_TargetBuilding = 242;
		}

		else if(id == 244) //Auto Crafters
		{
			m_StaffRequirements[0].m_Archetype = 2;
			m_StaffRequirements[1].m_Archetype = 2;
			m_StaffRequirements[2].m_Archetype = 1;
			m_StaffRequirements[3].m_Archetype = 3;
			m_WhichBuildOption = 11;
			m_TargetBuilding = 245;
		}
		else if(id == 247) //Leisure
		{
			m_StaffRequirements[0].m_Archetype = 1;
			m_StaffRequirements[1].m_Archetype = 1;
			m_StaffRequirements[2].m_Archetype = 2;
			m_StaffRequirements[3].m_Archetype = 2;
			m_WhichBuildOption = 12;
			m_TargetBuilding = 248;
		}
		else if(id == 250) //Meeting Hall
		{
			m_StaffRequirements[0].m_Archetype = 3;
			m_StaffRequirements[1].m_Archetype = 2;
			m_StaffRequirements[2].m_Archetype = 3;
			m_StaffRequirements[3].m_Archetype = 1;
			m_WhichBuildOption = 13;
			m_TargetBuilding = 251;
		}
		else if(id == 253) //Community Mall
		{
			m_StaffRequirements[0].m_Archetype = 3;
			m_StaffRequirements[1].m_Archetype = 3;
			m_StaffRequirements[2].m_Archetype = 2;
			m_StaffRequirements[3].m_Archetype = 2;
			m_WhichBuildOption = 14;
			m_TargetBuilding = 254;
		}
		else if(id == 238) //Tower
		{
			m_StaffRequirements[0].m_Archetype = 1;
			m_StaffRequirements[1].m_Archetype = 1;
			m_StaffRequirements[2].m_Archetype = 2;
			m_StaffRequirements[3].m_Archetype = 2;
			m_StaffRequirements[4].m_Archetype = 3;
			m_StaffRequirements[5].m_Archetype = 3;
			m_WhichBuildOption = 15;
			m_TargetBuilding = 239;
		}
		//MORE SHIT HARD CODED STUFF. WHAT A PAIN. THE WORST OF ALL ARE DRINKING BUILDINGS. WHY.
		
		m_StaffTeam = new GameObject[m_StaffSize];

		Init ();
	}
	
	void Init()
	{
	}
	
	void Update ()
	{
		//Get number currently in team
		int num = 0;
		for(int i = 0; i < m_StaffSize; i++)
		{
			if(m_StaffTeam[i] != null)
			{
				num++;
			}
		}
		
		if(m_WhichBuildOption > -1)
		{
			// Only a chosen build option and a team with no empty slot trigger the switch;
			// SwitchToNew runs again on each frame both stay true.
			if(num == m_StaffSize)
			{
				SwitchToNew();
			}
		}
	}
	
	/// <summary>
	/// Leaves current team members in place; it only stops new staff and the switch.
	/// </summary>
	public void Reset()
	{
		m_WhichBuildOption = -1;
		renderer.material = m_UndefinedMat;
	}
	
	public void SetStaffRequirements2x2(int which)
	{
		//Get building ID of this building.
		C_BuildingInfo info = transform.GetComponent<C_BuildingInfo>();
		m_WhichBuildOption = which;
		
		// The option index maps through the building's upgrade list to a code 1 to 9; any other
		// code leaves the old archetypes and target but still sets the option and material.
		int id = info.m_UpgradeOptions[which];
		
		//CLean-up.
		m_StaffRequirements[0].m_SkillLevel = 0;
		m_StaffRequirements[1].m_SkillLevel = 0;
		
		//Neutral Building.
		if(id == 1)
		{
			// Slot 0 gets (code-1)/3+1 and slot 1 gets (code-1)%3+1, e.g. code 8 gives 3 and 2;
			// only slots 0 and 1 are set.
			m_StaffRequirements[0].m_Archetype = 1;
			m_StaffRequirements[1].m_Archetype = 1;
			m_TargetBuilding = 176;
		} 
		//Class Building.
		else if(id == 2)
		{
			m_StaffRequirements[0].m_Archetype = 1;
			m_StaffRequirements[1].m_Archetype = 2;
			m_TargetBuilding = 177;
		}
		else if(id == 3)
		{
			m_StaffRequirements[0].m_Archetype = 1;
			m_StaffRequirements[1].m_Archetype = 3;
			m_TargetBuilding = 178;
		}
		//Race Building
		else if(id == 4)
		{
			m_StaffRequirements[0].m_Archetype = 2;
			m_StaffRequirements[1].m_Archetype = 1;
			m_TargetBuilding = 182;
		}
		else if(id == 5)
		{
			m_StaffRequirements[0].m_Archetype = 2;
			m_StaffRequirements[1].m_Archetype = 2;
			m_TargetBuilding = 183;
		}
		else if(id == 6)
		{
			m_StaffRequirements[0].m_Archetype = 2;
			m_StaffRequirements[1].m_Archetype = 3;
			m_TargetBuilding = 184;
		}
		//Ethics Building
		else if(id == 7)
		{
			m_StaffRequirements[0].m_Archetype = 3;
			m_StaffRequirements[1].m_Archetype = 1;
			m_TargetBuilding = 179;
		}
		else if(id == 8)
		{
			m_StaffRequirements[0].m_Archetype = 3;
			m_StaffRequirements[1].m_Archetype = 2;
			m_TargetBuilding = 180;
		}
		else if(id == 9)
		{
			m_StaffRequirements[0].m_Archetype = 3;
			m_StaffRequirements[1].m_Archetype = 3;
			m_TargetBuilding = 181;
		}
		
		//Change the mat.
		renderer.material = m_DefinedMat;
	}
	
	/// <summary>
	/// Returns the slot index taken, or -1 when no option is chosen or no free slot fits.
	/// </summary>
	public int TryAddStaff(GameObject pAngryGO)
	{
		int ret = -1;
		
		if(m_WhichBuildOption == -1)
		{
			return -1;
		}
		//Try Finding a gap in staff requirements to match up. Any match will do.
		for(int i = 0; i < m_StaffSize; i++)
		{
			// Slots are checked in order and the first free one that fits wins, so two agents of
			// one archetype fill the lowest matching slots first.
			int req = m_StaffRequirements[i].m_Archetype;
			int skilllvl = m_StaffRequirements[i].m_SkillLevel;
		
			//Yeah we need a new slot, come right in.
			if(!m_StaffSlotFull[i])
			{
			    // The level starts at 0, becomes 1 if m_Skills[1] is above -1 and 2 if m_Skills[2]
			    // is, so {_, 3, -1} gives 1.
			    int level = 0;
				int archetype = 0;
				
				C_AngryActions actions = pAngryGO.GetComponent<C_AngryActions>();
					
				archetype = actions.m_Archetype;
				//FUNKY AS FUUUUUUUUUUUUUUUUUUUCK
				if(actions.m_Skills[1] > -1)
				{
					level = 1;
				}
				if(actions.m_Skills[2] > -1)
				{
					level = 2;
				}
				
				//Fits exactly
				if(archetype == req && level >= skilllvl)
				{
					m_StaffSlotFull[i] = true;
					m_StaffTeam[i] = pAngryGO;
					ret = i;
					return ret;
				}
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// The index should be the one TryAddStaff returned for this agent.
	/// </summary>
	public void TryDropStaff(int which)
	{
		m_StaffTeam[which] = null;
		m_StaffSlotFull[which] = false;
	}
	
	void SwitchToNew()
	{
		C_GlobalSoundManager.m_Instance.PlayInSpace(14, transform.position);
		C_TextEmoteManager.m_Instance.AddEmote(transform.position, "People!");

		GameObject PlanGO = GameObject.Find("P_Map").gameObject;
		C_Map pMap = PlanGO.GetComponent<C_Map>();
		
		int x, z;
		C_BuildingInfo info = transform.GetComponent<C_BuildingInfo>();
		x = info.m_MapX;
		z = info.m_MapZ;
		
		// Row-major cell index; with width 32, x=3 and z=2 give 67.
		int which = z * C_Map.m_Instance.m_MapWidth + x;
		GameObject pBuiltGO = C_Map.m_Instance.m_BuildingGrid[which];
		float oldY = pBuiltGO.transform.localScale.y;

		//Change over city plan array colliders..
		
		pMap.m_CityPlanArray.Write(x, z, m_TargetBuilding);
		// The old building's height scale is passed on to the new one.
		pMap.PlaceBuilding(x, z, oldY);

		//Make sure new building is on focus.
		pBuiltGO = C_Map.m_Instance.m_BuildingGrid[which];
		// The cell is read again after placement so focus moves to the object stored there now.
		C_Player.m_Instance.m_FocusBuilding = pBuiltGO;

		//Make sub angrys clean up and leave.
		for(int i = 0; i < m_StaffSize; i++)
		{
			// Each member drops its focus, is flagged for clearing and is deactivated.
			if(m_StaffTeam[i] != null)
			{
				C_AngryActions actions = m_StaffTeam[i].GetComponent<C_AngryActions>();
				actions.DropFocus();
				actions.m_ClearMe = true;
				actions.transform.gameObject.active = false;
			}
		}
	}
	
	void OnGUI()
	{
	}
	
}
