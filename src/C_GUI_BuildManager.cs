/*
 * Drives the building panel from the building the player has focused. Each frame Update rereads
 * C_Player's focus building, shows its info text and any required-skill hint, and then either
 * opens the two-choice upgrade popup or shows the staff slots. DoPopup fills the popup from the
 * building's two upgrade options, and ShowStaffing fills the slots from the staffable component's
 * requirements and filled flags. UI buttons call ChooseOption0/1, HitButton and CancelBuild, which
 * act on the m_Target cached by Update, so Update must have run with a focused building first.
 */
using UnityEngine;

public class C_GUI_BuildManager : MonoBehaviour
{
	/// <summary>
	/// Root of the upgrade popup; DoPopup checks its active flag so the opening sound plays only
	/// when the popup goes from hidden to shown.
	/// </summary>
	public GameObject	m_pBuildOptions;
	
	public UIStateToggleBtn		m_pPanel;
	/// <summary>
	/// Six staff-slot buttons; slot i of the staffable building maps to entry i, so a building's
	/// staff size must not exceed six.
	/// </summary>
	public UIStateToggleBtn[]	m_pButtons;	
	public UIStateToggleBtn		m_pTopSkill;
	public UIStateToggleBtn		m_pBottomSkill;
	public UIStateToggleBtn		m_pSkillNeeded;
	
	public GameObject	m_pHint;
	
	/// <summary>
	/// Index of the slot button under the pointer, or -1 when none; set by RolloverButton and reset
	/// in Start.
	/// </summary>
	public int			m_Rollover;
	
	public GameObject	m_pCancel;
	public GameObject	m_pStaffBG;
	
	/// <summary>
	/// Focused building cached by Update; the button handlers below read this rather than the
	/// player's current focus.
	/// </summary>
	public GameObject		m_Target;
	
	public C_BuildingInfo		m_pC_BuildingInfo;
	public C_BuildingStaffable	m_pC_BuildingStaffable;
	
	public SpriteText	m_pSpriteText;
	
	public string[]		m_BuildingDesc;
	
	/// <summary>
	/// Number of slot buttons to show. Update zeroes it and sets it again only on the staffing
	/// path, so between frames it holds the count from the last Update, and CancelBuild loops over
	/// that many.
	/// </summary>
	public int			m_NumStaffSlots;
	
	/// <summary>
	/// When true, ChooseOption0 and ChooseOption1 do nothing; Start clears it.
	/// </summary>
	public bool			m_LockedChoice;
	
	public static C_GUI_BuildManager m_Instance
	{
		get;
		private set;
	}
	
	void Awake() 
	{
		// Set in Awake so other scripts can reach the panel through m_Instance before any Start
		// runs.
		m_Instance = this;
	}
	
	void Start()
	{
		m_LockedChoice = false;
		m_Rollover = -1;
		
		// GameObject.Find only returns active objects, so these lookups must happen before the
		// hint, cancel and popup objects are hidden below and in Update.
		m_pBuildOptions = GameObject.Find("Build-Options").gameObject;
		GameObject go = GameObject.Find("Build-Panel").gameObject;
		m_pPanel = go.GetComponent<UIStateToggleBtn>();
		
		go = GameObject.Find("Skill-Top").gameObject;
		m_pTopSkill = go.GetComponent<UIStateToggleBtn>();
		// The skill icons only display a state, so they are switched off as controls.
		m_pTopSkill.controlIsEnabled = false;
		go = GameObject.Find("Skill-Bottom").gameObject;
		m_pBottomSkill = go.GetComponent<UIStateToggleBtn>();
		m_pBottomSkill.controlIsEnabled = false;
		go = GameObject.Find("Skill-Needed").gameObject;
		m_pSkillNeeded = go.GetComponent<UIStateToggleBtn>();
		m_pSkillNeeded.controlIsEnabled = false;
		m_pHint = GameObject.Find("Hint-Text").gameObject;
		
		// Fixed at six buttons, matching the six Build-Button objects found by name.
		m_pButtons = new UIStateToggleBtn[6];
		
		go = GameObject.Find("Build-Button1").gameObject;
		m_pButtons[0] = go.GetComponent<UIStateToggleBtn>();
		go = GameObject.Find("Build-Button2").gameObject;
		m_pButtons[1] = go.GetComponent<UIStateToggleBtn>();
		go = GameObject.Find("Build-Button3").gameObject;
		m_pButtons[2] = go.GetComponent<UIStateToggleBtn>();
		go = GameObject.Find("Build-Button4").gameObject;
		m_pButtons[3] = go.GetComponent<UIStateToggleBtn>();
		go = GameObject.Find("Build-Button5").gameObject;
		m_pButtons[4] = go.GetComponent<UIStateToggleBtn>();
		go = GameObject.Find("Build-Button6").gameObject;
		m_pButtons[5] = go.GetComponent<UIStateToggleBtn>();
		
		m_pCancel = GameObject.Find("Build-Cancel").gameObject;	
		m_pStaffBG = GameObject.Find("Build-Staff-Back").gameObject;	
		
		m_pSkillNeeded.gameObject.active = false;
		m_pHint.SetActiveRecursively(false);
		m_pCancel.active = false;
		
		go = GameObject.Find("Build-Panel-Text").gameObject;
		m_pSpriteText = go.GetComponent<SpriteText>();
		
		// Entries 0 to 8 are looked up as upgrade option minus one (see DoPopup and ShowStaffing),
		// while entries 10 to 15 are read directly when the build option is 10 or more. Entries 6
		// to 8 are filled out of order below; only the array index matters to those lookups.
		m_BuildingDesc = new string[16];
		
		m_BuildingDesc[0] = "ART GALLERY\nCulture! This building helps angries to express their inner Banksy. It produces an art skill."; 
		m_BuildingDesc[1] = "MUSIC EMPORIUM\nThe guitarists of Fallen City can come here to equip themselves with electric dreams. Rock out, or something."; 
		m_BuildingDesc[2] = "GARDEN SUPPLIES\nWeeds in Fallen City can really get out of hand. Get chainsaws in here."; 
		
		m_BuildingDesc[3] = "ANGRY GYM\nStaying fit and healthy cheers angries up, but they can also gain some physical powers from visiting the gym...."; 
		m_BuildingDesc[4] = "THE OLD CAFE\nSometimes everyone needs a nice cup of tea. Calm down the super angry by learning to make tea here."; 
		m_BuildingDesc[5] = "YOUTH CLUB\nAngries need a place to hang out, and by hanging out with different people they learn how to cheer people up after visiting here."; 
		m_BuildingDesc[8] = "DEMOLITION HIRE\nHeavy debris requires heavy tools to clear it. There's no better place in the city to clear a path."; 
		m_BuildingDesc[7] = "DANCE ACADEMY\nIf you need to learn to really impress and inspire an audience then the dance academy will teach you what you need to know."; 
		m_BuildingDesc[6] = "DIY STORE\nHammers and spanners galore at Harold's DIY store. Use this to fix up statues, TV towers and fountains."; 
		
		m_BuildingDesc[9] = "empty building type";
		m_BuildingDesc[10] = "EMPTY IDEA YARDS\nWe'll need someone to man the telescope and someone else to man the anti-gravity test chamber. At the very least."; 
		m_BuildingDesc[11] = "EMPTY COMMS TOWER\nJust doing the place up isn't going to fix things, we need the staff to run it! Go gather up these people."; 
		m_BuildingDesc[12] = "EMPTY TRADE PLAZA\nLooking spangly, but sadly it's still empty. Let's get some people in there to bring it to life!"; 
		m_BuildingDesc[13] = "EMPTY AIRSHIP TOWER\nThis fine tower still needs people to run the airships and the travel desks. See if you can gather the folks we need!"; 
		m_BuildingDesc[14] = "EMPTY CURRY PUMPS\nAll set for curry pumping, but we'll need spice technicians and sauce managers. See who you can gather to staff it!"; 
		m_BuildingDesc[15] = "EMPTY TOWER OF AWESOME\nThis will need the staff indicated below before it can inspire anyone."; 
	}
	
	/// <summary>
	/// Hides all six slot buttons and then shows the first m_NumStaffSlots of them. Because it runs
	/// at the top of Update, it uses the count left by the previous frame, so a change in slot
	/// count appears one frame after Update sets it.
	/// </summary>
	private void SetUpIcons()
	{
		for( int i=0; i<6; i++ )
		{
			m_pButtons[i].transform.gameObject.SetActiveRecursively(false);
		}
		
		for( int i=0; i<m_NumStaffSlots; i++ )
		{
			m_pButtons[i].transform.gameObject.SetActiveRecursively(true);
		}
	}
	
	private void ClearOptionsPopup()
	{
		m_pBuildOptions.SetActiveRecursively(false);
	}
	
	void Update()
	{
		SetUpIcons();
		
		for( int i=0; i<m_NumStaffSlots; i++ )
		{
			// Slots shown this frame start in state 6; ShowStaffing later overwrites the state of
			// each slot it still shows.
			m_pButtons[i].SetState(6);
		}
		
		m_pStaffBG.SetActiveRecursively(false);
		// Cleared so that every early return below leaves zero slots; only the full staffing path
		// at the end sets it again.
		m_NumStaffSlots = 0;
		
		// Reset since we checked if the player has selected a building
		if( C_Player.m_Instance.m_FocusBuilding == null )
		{
			m_pSpriteText.Text = string.Empty;
			m_pSkillNeeded.gameObject.active = false;
			m_pHint.SetActiveRecursively(false);
			ClearOptionsPopup();
			m_pCancel.SetActiveRecursively(false);
			return;	
		}
		
		m_Target = C_Player.m_Instance.m_FocusBuilding;
		
		m_pC_BuildingInfo = null;
		m_pC_BuildingInfo = m_Target.GetComponent<C_BuildingInfo>();
		
		// Show on screen information
		if( m_pC_BuildingInfo != null )
		{
			m_pSpriteText.Text = m_pC_BuildingInfo.m_InfoString;
		}
		
		// Show hint as to what skill might unlock something in this building
		if( m_pC_BuildingInfo != null && m_pC_BuildingInfo.m_BuildingID >= 176 && m_pC_BuildingInfo.m_BuildingID <= 184 )
		{
			m_pStaffBG.SetActiveRecursively(true);
			m_pStaffBG.GetComponent<UIStateToggleBtn>().SetState(1);
			m_pCancel.SetActiveRecursively(false);
			return;
		}
		
		// A missing C_BuildingInfo counts as needing no skill; a nonzero value is used directly as
		// the icon state, so 7 shows state 7.
		int skillneeded = m_pC_BuildingInfo != null ? m_pC_BuildingInfo.m_NeedSkill : 0;
		
		if( skillneeded == 0 )
		{
			m_pSkillNeeded.gameObject.active = false;
			m_pHint.SetActiveRecursively(false);
		}
		else
		{
			m_pHint.SetActiveRecursively(true);
			m_pSkillNeeded.gameObject.active = true;
			m_pSkillNeeded.SetState(skillneeded);
		}
		
		m_pC_BuildingStaffable = null;
		m_pC_BuildingStaffable = m_Target.GetComponent<C_BuildingStaffable>();
		
		// Check out the building
		if( m_pC_BuildingStaffable == null )
		{
			ClearOptionsPopup();
			m_pCancel.SetActiveRecursively(false);
			m_pStaffBG.SetActiveRecursively(false);
			return;
		}
		
		// Check to see if we need to present the popup for upgrades
		if( m_pC_BuildingStaffable.m_WhichBuildOption == -1 )
		{
			// A build option of -1 means no upgrade has been chosen yet, so the popup is refreshed
			// on every frame until one is.
			DoPopup();
			m_pCancel.SetActiveRecursively(false);
			m_pStaffBG.SetActiveRecursively(false);
			return;
		}
		
		ClearOptionsPopup();
		m_pCancel.SetActiveRecursively(true);
		m_pStaffBG.SetActiveRecursively(true);
		m_pStaffBG.GetComponent<UIStateToggleBtn>().SetState(0);
		
		// This is the only path that sets a nonzero slot count, so it is the only one after which
		// SetUpIcons shows slot buttons on the next frame.
		m_NumStaffSlots = m_pC_BuildingStaffable.m_StaffSize;
		
		ShowStaffing(m_pC_BuildingStaffable.m_WhichBuildOption);
	}
	
	/// <summary>
	/// Sends every occupant of the shown slots back outside through HitButton. It then resets the
	/// staffable building only when the building's build option is below 10; options 10 and above
	/// keep their requirements after the staff leave.
	/// </summary>
	public void CancelBuild()
	{
		for( int i = 0; i < m_NumStaffSlots; ++i )
		{
			HitButton(i);
		}
		
		m_pC_BuildingStaffable = m_Target.GetComponent<C_BuildingStaffable>();
		
		if( m_pC_BuildingStaffable.m_WhichBuildOption < 10 )
		{
			m_pC_BuildingStaffable.Reset();
		}
	}
	
	/// <summary>
	/// Picks the top choice of the popup, whose text DoPopup takes from m_UpgradeOptions[0];
	/// ignored while m_LockedChoice is set.
	/// </summary>
	public void ChooseOption0()
	{
		if( m_LockedChoice )
		{
			return;	
		}
		
		m_pC_BuildingStaffable = m_Target.GetComponent<C_BuildingStaffable>();
		m_pC_BuildingStaffable.SetStaffRequirements2x2(0);
	}
	
	/// <summary>
	/// Same as ChooseOption0 but passes 1, the bottom choice built from m_UpgradeOptions[1].
	/// </summary>
	public void ChooseOption1()
	{
		if( m_LockedChoice )
		{
			return;	
		}
		
		m_pC_BuildingStaffable = m_Target.GetComponent<C_BuildingStaffable>();
		m_pC_BuildingStaffable.SetStaffRequirements2x2(1);
	}
	
	public void DoPopup()
	{
		// Update calls this on every frame while the popup is needed; the sound plays only on the
		// frame the popup goes from hidden to shown.
		if( !m_pBuildOptions.active )
		{
			m_pBuildOptions.SetActiveRecursively(true);
			C_GlobalSoundManager.m_Instance.Play(5);
		}
		
		// Top - but1, top-but2, skill
		GameObject go = GameObject.Find("Build-Options-Top-Text").gameObject;
		SpriteText st = go.GetComponent<SpriteText>();
		
		// Upgrade option numbers start at 1, so option 1 reads description entry 0.
		int whichoption = m_pC_BuildingInfo.m_UpgradeOptions[0];
		st.Text = m_BuildingDesc[whichoption-1];
		
		int s0 = 0;
		int s1 = 0;
		int s2 = 0;
		
		// Maps options 1 to 9 to two button states and a skill icon state. The button states
		// follow a 3 by 3 grid, with s0 = 3 + (option-1)/3 and s1 = 3 + (option-1)%3, so option 6
		// gives s0 4 and s1 5. s2 has no such pattern and is listed for each option. Any other
		// option leaves all three at 0.
		if( whichoption == 1 ){ s0 = 3; s1 = 3; s2 = 12; }
		if( whichoption == 2 ){ s0 = 3; s1 = 4; s2 = 6; }
		if( whichoption == 3 ){ s0 = 3; s1 = 5; s2 = 9; }
		if( whichoption == 4 ){ s0 = 4; s1 = 3; s2 = 7; }
		if( whichoption == 5 ){ s0 = 4; s1 = 4; s2 = 13; }
		if( whichoption == 6 ){ s0 = 4; s1 = 5; s2 = 10; }
		if( whichoption == 7 ){ s0 = 5; s1 = 3; s2 = 14; }
		if( whichoption == 8 ){ s0 = 5; s1 = 4; s2 = 8; }
		if( whichoption == 9 ){ s0 = 5; s1 = 5; s2 = 11; }
		
		go = GameObject.Find("Build-Top-But1").gameObject;
		go.GetComponent<UIStateToggleBtn>().SetState(s0);
		// These buttons only show what the upgrade needs, so their colliders are turned off to
		// stop them taking clicks.
		go.collider.enabled = false;
		
		go = GameObject.Find("Build-Top-But2").gameObject;
		go.GetComponent<UIStateToggleBtn>().SetState(s1);
		go.collider.enabled = false;
		
		m_pTopSkill.SetState(s2);
		m_pTopSkill.transform.collider.enabled = false;
		
		// Bottom - but1, but2, skill
		go = GameObject.Find("Build-Options-Bottom-Text").gameObject;
		st = go.GetComponent<SpriteText>();
		
		// The bottom half repeats the same lookup for the second upgrade option.
		whichoption = m_pC_BuildingInfo.m_UpgradeOptions[1];
		st.Text = m_BuildingDesc[whichoption-1];
		
		s0 = 0;
		s1 = 0;
		s2 = 0;
		
		if( whichoption == 1 ){ s0 = 3; s1 = 3; s2 = 12; }
		if( whichoption == 2 ){ s0 = 3; s1 = 4; s2 = 6; }
		if( whichoption == 3 ){ s0 = 3; s1 = 5; s2 = 9; }
		if( whichoption == 4 ){ s0 = 4; s1 = 3; s2 = 7; }
		if( whichoption == 5 ){ s0 = 4; s1 = 4; s2 = 13; }
		if( whichoption == 6 ){ s0 = 4; s1 = 5; s2 = 10; }
		if( whichoption == 7 ){ s0 = 5; s1 = 3; s2 = 14; }
		if( whichoption == 8 ){ s0 = 5; s1 = 4; s2 = 8; }
		if( whichoption == 9 ){ s0 = 5; s1 = 5; s2 = 11; }
		
		go = GameObject.Find("Build-Bot-But1").gameObject;
		go.GetComponent<UIStateToggleBtn>().SetState(s0);
		go.collider.enabled = false;
		
		go = GameObject.Find("Build-Bot-But2").gameObject;
		go.GetComponent<UIStateToggleBtn>().SetState(s1);
		go.collider.enabled = false;
		
		m_pBottomSkill.SetState(s2);
		m_pBottomSkill.transform.collider.enabled = false;
		
	}
	
	/// <summary>
	/// Empties one staff slot: if whichbutton holds someone, that member is sent outside and then
	/// dropped from the building. Empty slots, a missing target or a non-staffable target are
	/// ignored, so CancelBuild can call this on every slot.
	/// </summary>
	public void HitButton( int whichbutton )
	{
		if( m_Target == null )
		{
			return;
		}
		
		m_pC_BuildingStaffable = null;
		m_pC_BuildingStaffable = m_Target.GetComponent<C_BuildingStaffable>();
		
		if( m_pC_BuildingStaffable == null )
		{
			return;
		}
		
		if( m_pC_BuildingStaffable.m_StaffSlotFull[whichbutton] )
		{
			// The occupant is read from m_StaffTeam before TryDropStaff is called on the same
			// slot.
			C_AngryActions _act = m_pC_BuildingStaffable.m_StaffTeam[whichbutton].GetComponent<C_AngryActions>();
			_act.GoOutsideBuilding();
			m_pC_BuildingStaffable.TryDropStaff(whichbutton);
		}
	}
	
	public void RolloverButton( int whichbutton )
	{
		m_Rollover = whichbutton;
	}
	
	/// <summary>
	/// Sets the panel text and each shown slot's icon. Build options 10 and above index
	/// m_BuildingDesc directly. Lower options pick the building's upgrade option at that index and
	/// show its description, which needs m_pC_BuildingInfo to be set.
	/// </summary>
	private void ShowStaffing( int whichpanel )
	{
		int state = 0;
		
		if( whichpanel >= 10 )
		{
			m_pSpriteText.Text = m_BuildingDesc[whichpanel];
		}
		else
		{
			int whichoption = m_pC_BuildingInfo.m_UpgradeOptions[whichpanel];
			m_pSpriteText.Text = m_BuildingDesc[whichoption-1];
		}
		
		int type = 1;
		
		for( int i=0; i<m_NumStaffSlots; i++ )
		{
			// The state is archetype minus one, plus 3 when the slot is filled: a slot wanting
			// archetype 2 shows state 1 while empty and state 4 once staffed.
			type = m_pC_BuildingStaffable.m_StaffRequirements[i].m_Archetype - 1;
			
			if( m_pC_BuildingStaffable.m_StaffSlotFull[i] == false )
			{
				state = 0;
			}
			else
			{
				state = 3;
			}
			state+=type;
			
			m_pButtons[i].SetState( state );
		}	
	}
}
