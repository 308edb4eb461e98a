/*
 * Draws the on-screen panel for the building the player has focused, when that building has a
 * C_BuildingStaffable. Update picks the target each frame, and OnGUI draws one of two views: the
 * two upgrade choices while no build option is chosen, or the staff requirements and current
 * staff, with buttons that send a worker out.
 */
using UnityEngine;

public class C_BuildingPanel : MonoBehaviour {
	
	public C_Player m_pC_Player;
	public C_BuildingInfo m_pC_BuildingInfo;
	
	public C_BuildingStaffable m_pC_BuildingStaffable;
	public C_GUIPanel m_pC_GUIPanel;
	
    public Rect m_TextRect;
	public GameObject m_Target;
	
	public Texture2D[] m_TexStaff;
	
	
	// Use this for initialization
	void Start () {
		m_pC_GUIPanel = GetComponent<C_GUIPanel>();
		// The player is looked up by the name "P_Player"; Update reads its m_FocusBuilding every
		// frame.
		GameObject m_pPlayerObj = GameObject.Find("P_Player").gameObject;
		
		m_pC_Player = m_pPlayerObj.GetComponent<C_Player>();
		
		int fTextWidth = 200;
		int fTextHeight = 120;
		
		m_pC_GUIPanel.SetPanel(30,30,fTextWidth, fTextHeight);
	}
	
	
    void OnGUI() {
		
		if(m_pC_BuildingStaffable == null)
		{
			return;
		}
		
		// Scales all GUI drawing by the panel's scale factor, so the fixed pixel offsets below
		// grow with it.
		GUI.matrix = Matrix4x4.TRS (new Vector3(0,0,0), Quaternion.identity, new Vector3 (m_pC_GUIPanel.m_GUIScale,m_pC_GUIPanel.m_GUIScale, 1)); 
        GUI.depth = 0;
		
		
		 m_TextRect = m_pC_GUIPanel.m_PanelRect;
		
		
		
        float yy = m_TextRect.y;
		float xx = m_TextRect.x;

        // Make a label
        GUI.Label(new Rect(xx, yy, 90, 200), "BUILD CHOICE POPUP");
		
		
		
	if(m_pC_BuildingStaffable != null)
	{
		// -1 means no option chosen yet. This view reads the target's m_UpgradeOptions, which
		// SetInfo only allocates for a combo building above ID 130.
		if(m_pC_BuildingStaffable.m_WhichBuildOption == -1)
		{
			C_BuildingInfo m_pC_BI = m_Target.GetComponent<C_BuildingInfo>();
			
			string tl1 = "";
			
			for(int i = 0; i < 2; i++)
			{
				tl1 += ("Option " + (i+1) + "\n");
				if(m_pC_BI.m_UpgradeOptions[i] == (int)E_OPTIONS.E_ART_NEAT) 		{ tl1 += ("1-ART+art");}
				else if(m_pC_BI.m_UpgradeOptions[i] == (int)E_OPTIONS.E_ART_BUSY) 		{ tl1 += ("2-ART+social");}
				else if(m_pC_BI.m_UpgradeOptions[i] == (int)E_OPTIONS.E_ART_ODD) 		{ tl1 += ("3-ART+phycial");}
				else if(m_pC_BI.m_UpgradeOptions[i] == (int)E_OPTIONS.E_SOCIALITE) 		{ tl1 += ("4-SOCIAL+art");}
				else if(m_pC_BI.m_UpgradeOptions[i] == (int)E_OPTIONS.E_SOCIALITE_STAR) { tl1 += ("5-SOCIAL+social");}
				else if(m_pC_BI.m_UpgradeOptions[i] == (int)E_OPTIONS.E_SOCIALITE_ELITE) { tl1 += ("6-SOCIAL+phycial");}
				else if(m_pC_BI.m_UpgradeOptions[i] == (int)E_OPTIONS.E_MENDER)			{ tl1 += ("7-PHYSICAL+art");}
				else if(m_pC_BI.m_UpgradeOptions[i] == (int)E_OPTIONS.E_MENDER_STAR) 	{ tl1 += ("8-PHYSICAL+social");}
				else if(m_pC_BI.m_UpgradeOptions[i] == (int)E_OPTIONS.E_MENDER_ELITE) 	{ tl1 += ("9-PHYSICAL+phycial");}
				
				tl1 += ("\n\n");
			}
			
			GUI.Label(new Rect(xx+10, yy+20, 500, 100), tl1);

			// Each button passes the index of its option, 0 or 1, which the button's y position
			// lines up with.
			if (GUI.Button(new Rect(xx+90,yy+30,60,20), "Select1"))
			{   
				// SELECT OPTION 1...
				m_pC_BuildingStaffable.SetStaffRequirements2x2(0);
			}

			if (GUI.Button(new Rect(xx+90,yy+70,60,20), "Select2"))
			{   
				// SELECT OPTION 2...
				m_pC_BuildingStaffable.SetStaffRequirements2x2(1);
			}
			
			
			return;
		}

		int staffSize = 32;
		int rx = 10;
		int realrx = 10;
		int ryy = 50;
		
		int numAngries = m_pC_BuildingStaffable.m_StaffSize;
		string tx = "";
		int archetype = -1;
		int skilllevel = -1;
		Texture2D THEtex= null;
		
		yy += 18;
		GUI.Label(new Rect(xx + rx,yy, 200,20), "Staff Requirements");
		yy += 18;
		
		
		
		GUI.Label(new Rect(xx + rx,yy + 22,200,20), "Current Staff");
		
		for(int i = 0; i < numAngries; i++)
		{
			
			// The icon index is archetype - 1 + skill level * 3. For example, archetype 2 at skill
			// level 1 gives 1 + 3 = 4.
			archetype = m_pC_BuildingStaffable.m_StaffRequirements[i].m_Archetype-1;
			skilllevel = m_pC_BuildingStaffable.m_StaffRequirements[i].m_SkillLevel*3;
			
			THEtex = m_TexStaff[archetype + skilllevel] ;
			GUI.Label(new Rect(xx + realrx,yy, staffSize,staffSize), THEtex);
			realrx += staffSize;
			
			if(m_pC_BuildingStaffable.m_StaffTeam[i] != null)
			{
				C_AngryActions m_pC_CA = m_pC_BuildingStaffable.m_StaffTeam[i].GetComponent<C_AngryActions>();
				archetype = m_pC_CA.m_Archetype-1;
				skilllevel = 0;
				
				// The icon row comes from the highest filled skill slot: slot 2 selects row 6,
				// slot 1 selects row 3, and neither selects row 0.
				if(m_pC_CA.m_Skills[2] > -1)
				{skilllevel = 6;}
				else if(m_pC_CA.m_Skills[1] > -1)
				{skilllevel = 3;}
				
				THEtex = m_TexStaff[archetype + skilllevel] ;
				if (GUI.Button(new Rect(xx+rx,yy + ryy,staffSize,staffSize), THEtex))
				{   // Send them Home..
					m_pC_CA.GoOutsideBuilding();
					// The worker leaves the building before its slot i is freed. rx only advances
					// for filled slots, so the buttons pack to the left.
					m_pC_BuildingStaffable.TryDropStaff(i);
				}	
				rx += staffSize;
			}
			
		}
		}
    }
	
	// Update is called once per frame
	void Update () {
		
		// A focused building without C_BuildingStaffable leaves the component null, which makes
		// OnGUI draw nothing.
		if(m_pC_Player.m_FocusBuilding != null)
		{
			m_Target = m_pC_Player.m_FocusBuilding;
			m_pC_BuildingStaffable=null;
			m_pC_BuildingStaffable = m_Target.GetComponent<C_BuildingStaffable>();
		}
		else
		{
			m_Target = null;
			m_pC_BuildingStaffable = null;
		}
	}
}
