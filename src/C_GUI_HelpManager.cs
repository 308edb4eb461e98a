/*
 * Shows a paged help panel that lists skills five at a time. ShowHelp toggles the panel and starts
 * at the first page. PrevPage and NextPage move m_Page in steps of five between 0 and 10, and
 * SetSkills redraws the five icon and text pairs for that page from m_Desc. Start looks up the
 * panel's children and picks a controls image material by platform.
 */
using UnityEngine;

public class C_GUI_HelpManager : MonoBehaviour
{
	public GameObject	m_pHelpMenu;
	public bool			m_Active;
	
	private SpriteText[] m_pSkillText;
	private UIStateToggleBtn[] m_pSkillIcon;
	private UIStateToggleBtn m_pPageNumber;
	
	/// <summary>
	/// Skill descriptions indexed by skill type; SetSkills reads types 2 to 14.
	/// </summary>
	private string[] m_Desc;
	
	public Material	m_MacMaterial;
	public Material	m_PCMaterial;
	
	private int		m_Page;
	
	public static C_GUI_HelpManager m_Instance
	{
		get;
		private set;
	}
	
	void Awake() 
	{
		m_Instance = this;
		m_Active = false;
	}
	
	void Start()
	{
		m_Page = 0;
		
		m_pHelpMenu = GameObject.Find("Help-Panel").gameObject;
		// Found before being hidden because GameObject.Find skips inactive objects; the children
		// below are reached with transform.Find, which also finds inactive children.
		m_pHelpMenu.SetActiveRecursively(false);
		
		GameObject goCont = transform.Find("Help-Panel/Help-Controls").gameObject;
		
		// Without C_Persist, the controls image keeps the material it already has.
		if( C_Persist.m_Instance != null )
		{
			if( C_Persist.m_Instance.m_IsMac )	
			{
				goCont.renderer.material = m_MacMaterial;
			}
			else
			{
				goCont.renderer.material = m_PCMaterial;
			}
		}
		
		m_pSkillText = new SpriteText[5];
		
		m_pSkillText[0] = transform.Find("Help-Panel/Help-Skill1-Text").gameObject.GetComponent<SpriteText>();
		m_pSkillText[1] = transform.Find("Help-Panel/Help-Skill2-Text").gameObject.GetComponent<SpriteText>();
		m_pSkillText[2] = transform.Find("Help-Panel/Help-Skill3-Text").gameObject.GetComponent<SpriteText>();
		m_pSkillText[3] = transform.Find("Help-Panel/Help-Skill4-Text").gameObject.GetComponent<SpriteText>();
		m_pSkillText[4] = transform.Find("Help-Panel/Help-Skill5-Text").gameObject.GetComponent<SpriteText>();
		
		m_pSkillIcon = new UIStateToggleBtn[5];
		
		m_pSkillIcon[0] = transform.Find("Help-Panel/Help-Skill1-Icon").gameObject.GetComponent<UIStateToggleBtn>();
		m_pSkillIcon[1] = transform.Find("Help-Panel/Help-Skill2-Icon").gameObject.GetComponent<UIStateToggleBtn>();
		m_pSkillIcon[2] = transform.Find("Help-Panel/Help-Skill3-Icon").gameObject.GetComponent<UIStateToggleBtn>();
		m_pSkillIcon[3] = transform.Find("Help-Panel/Help-Skill4-Icon").gameObject.GetComponent<UIStateToggleBtn>();
		m_pSkillIcon[4] = transform.Find("Help-Panel/Help-Skill5-Icon").gameObject.GetComponent<UIStateToggleBtn>();
		
		m_pPageNumber = transform.Find("Help-Panel/Help-Page-Number").gameObject.GetComponent<UIStateToggleBtn>();
		
		m_Desc = new string[16];
		
		m_Desc[2] = "SWEEP \nCleans, cobbles, buildings, grass and \neven trees and gardens!";
		m_Desc[3] = "BASIC MUSICAL\nWake up bored Angries with a tune";
		m_Desc[4] = "CHAT\nWake up bored Angries with a natter.";
		m_Desc[5] = "BASIC DANCE\nWake up bored Angries with a dance";	
		m_Desc[6] = "SUPER MUSICAL\nLike basic Musical, but nearby Angries will join in!";	
		m_Desc[7] = "SPEED BOOST\nUse this skill to move at \ntremendous speeds!";	
		m_Desc[8] = "AMAZING DANCE\nLike basic dance, but nearby Angries will join in!";
		m_Desc[9] = "GARDENING\nUseful for chopping through tough brambles."; 
		m_Desc[10] = "CHINWAG\nConvince stubborn Angries to let you \nenter some blocked off areas."; 
		m_Desc[11] = "DEMOLISH\nDemolish heavy steel rubble blocking your way.";
		m_Desc[12] = "DECORATE\nChanges the colour of some buildings, and lets you chalk pictures on the cobbles!";
		m_Desc[13] = "CUPPA TEA\nSuper Angries love a good old cuppa. This'll calm them right down."; 
		m_Desc[14] = "FIX 'EM UP\nFixes Statues, Fountains and TellyBoxes";
		m_Desc[15] = "Sweep \n Cleans, cobbles, buildings, grass and even trees and gardens!";
			
		// The icons and the page number only display states, so their controls are disabled.
		for( int i=0; i<5; i++ )
		{
			m_pSkillIcon[i].controlIsEnabled = false;
		}
		m_pPageNumber.controlIsEnabled = false;
		
		m_Active = false;
		
	}
	
	void Update()
	{
		
	}
	
	/// <summary>
	/// Pages 0, 5 and 10 show page-number states 0, 1 and 2. The five rows show skill types
	/// starting at 2 plus the page: page 5 shows types 7 to 11, and page 10 shows 12 to 14 and
	/// blanks the last two rows because their type passes 14.
	/// </summary>
	private void SetSkills()
	{
		if( m_Page == 0 )
		{
			m_pPageNumber.SetState(0);
		}
		else if( m_Page == 5 )
		{
			m_pPageNumber.SetState(1);	
		}
		else if( m_Page == 10 )
		{
			m_pPageNumber.SetState(2);	
		}
		
		int type = 2 + m_Page;
		
		for( int i=0; i<5; i++ )
		{
			if( type > 14 )
			{
				m_pSkillIcon[i].transform.renderer.enabled = false;
				m_pSkillText[i].Text = string.Empty;
			}
			else
			{
				m_pSkillIcon[i].transform.renderer.enabled = true;
				m_pSkillIcon[i].SetState( type );
				m_pSkillText[i].Text = m_Desc[type];
			}
			
			++type;
		}
	}
	
	/// <summary>
	/// Steps back five skills, stopping at page 0, and redraws even when the page did not change.
	/// </summary>
	public void PrevPage()
	{
		if( m_Page > 0 )
		{
			m_Page -= 5;
		}
		SetSkills();
	}
	
	/// <summary>
	/// Steps forward five skills, up to page 10 as the last page.
	/// </summary>
	public void NextPage()
	{
		if( m_Page < 10 )
		{
			m_Page += 5;
		}
		SetSkills();
	}
	
	/// <summary>
	/// Acts as a toggle, so a second call closes the panel. Either way the page resets to 0, so
	/// reopening always starts at the first page.
	/// </summary>
	public void ShowHelp()
	{
		m_Page = 0;
		if( m_Active )
		{
			CloseHelp();
			return;
		}
		
		m_Active = true;
		
		m_pHelpMenu.SetActiveRecursively(true);
		
		SetSkills();
	}
	
	public void CloseHelp()
	{
		m_Active = false;
		
		m_pHelpMenu.SetActiveRecursively(false);
	}
}
