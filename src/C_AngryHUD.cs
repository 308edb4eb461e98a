/*
 * Draws a heads-up panel for whichever angry character the player currently focuses on. Update
 * copies that focus from C_Player each frame and works out a status code from 0 to 3 for each
 * skill slot from the character's skill state. OnGUI then draws skill buttons, happiness and
 * attention bars, a mood icon, an archetype label and a tooltip that follows the mouse. It reads
 * those codes and C_AngryActions fields to do this. Layout anchors are recomputed in OnGUI
 * relative to the C_GUIPanel rectangle that ResetPanel sets. Clicking a skill button calls
 * SkillActivate on the character, and clicking the icon calls StartFollowing on the player.
 */
using UnityEngine;

public class C_AngryHUD : MonoBehaviour
{
	//texture data
	public Texture2D[]  m_SkillTextures;
	public Texture2D	m_Skill_NeedTarget;
	public Texture2D	m_Skill_GoingToTarget;
	public Texture2D	m_Skill_Active;
	public Texture2D	m_Skill_InActive;

	public Texture2D	m_TexTooltip;

	public Texture2D	m_TexAngry;
	public Texture2D	m_TexFugue;
	public Texture2D	m_TexHappy1;
	public Texture2D	m_TexHappy2;
	public Texture2D	m_TexHappy3;
	public Texture2D	m_TexHappy4;

	public Texture2D	m_BarBackgroundTexture;
	public Texture2D	m_BarHappinessTexture;
	public Texture2D	m_BarAttentionTexture;
	
	//resolution-based anchor points
	public Vector2		m_SkillBarAnchor;
	public Vector2		m_AttentionBarAnchor;
	public Vector2		m_HappyAnchor;
	
	/// <summary>
	/// Skill id per slot, where 0 means an empty slot and id n draws m_SkillTextures[n-1]. After
	/// the first Update with a focus, this refers to the character's own array.
	/// </summary>
	public int[]		m_Skills;
	/// <summary>
	/// Per-slot display code: 0 inactive, 1 needs target, 2 going to target, 3 active. Update fills
	/// it and OnGUI reads it.
	/// </summary>
	public int[]		m_SkillStatus;

	public GameObject	m_Parent;

	public C_AngryActions	m_pC_Angry;
	public C_Player			m_pC_Player;
	public C_GUIPanel		m_pC_GUIPanel;

	public int			m_NumSkills = 3;
	public int			m_ActiveSkillSlot = -1;

	//---------------------------------------------------------------------------------------------
	void Start()
	{	
		m_pC_GUIPanel = GetComponent<C_GUIPanel>();
		
		//resolution-based anchor points
		m_AttentionBarAnchor = new Vector2(Screen.width/2-10,Screen.height-50);
		m_SkillBarAnchor = new Vector2(m_AttentionBarAnchor.x,m_AttentionBarAnchor.y+20);
		m_HappyAnchor = new Vector2(m_AttentionBarAnchor.x-70,m_AttentionBarAnchor.y);

		// Both arrays must be allocated before ResetSkillStatus runs, because it writes
		// m_SkillStatus.
		m_Skills = new int[m_NumSkills];
		m_SkillStatus = new int[m_NumSkills];
		
		// Indices 0 to 2 are written directly, so m_NumSkills must be at least 3.
		m_Skills[0] = 0;
		m_Skills[1] = 0;
		m_Skills[2] = 0;

		ResetSkillStatus();
		
		m_Parent = null;
		m_ActiveSkillSlot = -1;
		
		// The player is found by object name, so a scene needs an object called P_Player.
		GameObject pGob = GameObject.Find("P_Player").gameObject;
		m_pC_Player = pGob.GetComponent<C_Player>();
		
		ResetPanel();
	}
	//---------------------------------------------------------------------------------------------
	public		void ResetPanel()
	{
		//panel is drawn in the topcenter.
		m_pC_GUIPanel.SetPanel(Screen.width/2-100,-70,220,100);
	}	
	//---------------------------------------------------------------------------------------------
	public		void NewParent(GameObject parent)
	{
		// Update overwrites both fields each frame from the player's focus, so a parent set here
		// lasts only until the next Update.
		m_Parent = parent;
		m_pC_Angry = m_Parent.GetComponent<C_AngryActions>();
	}
	//---------------------------------------------------------------------------------------------
	public		void ResetSkillStatus()
	{
		for(int i=0;i<m_NumSkills;i++)
		{
			m_SkillStatus[i] = 0;
		}
		m_ActiveSkillSlot = -1;
	}
	//---------------------------------------------------------------------------------------------
	void Update()
	{
		// The focus is re-read every frame. Losing it clears the slot states and hides the whole
		// HUD, because OnGUI returns early when m_Parent is null.
		if(m_pC_Player.m_FocusAngry != null)
		{
			m_Parent = m_pC_Player.m_FocusAngry;
			m_pC_Angry = m_Parent.GetComponent<C_AngryActions>();
		}
		else
			m_Parent = null;
		
		if(m_Parent == null)
		{
			ResetSkillStatus();
			return;
		}
		
		if(m_pC_Angry.m_UsingSkill == -1)
			m_ActiveSkillSlot = -1;
		else
			m_ActiveSkillSlot = m_pC_Angry.m_ActiveSkillSlot;
		
		// Arrays are reference types, so this shares the character's array rather than copying it.
		// Its length must be at least m_NumSkills for OnGUI's loop.
		m_Skills = m_pC_Angry.m_Skills;
		
		//reset our start up
		for(int i=0;i<m_NumSkills;i++)
		{
			m_SkillStatus[i] = 0;
			
			// Only the active slot gets a non-zero code. It starts at 1 and is raised by the first
			// matching test. For example, a target is set, m_AtTargetLocation is 1 and
			// m_SkillDuration is 2.5, which gives 3. With the same target but a duration of 0, it
			// stays 1.
			if(m_ActiveSkillSlot == i)
			{
				//need to get target?
				m_SkillStatus[i] = 1;
				if(m_pC_Angry.m_TargetPosition == Vector3.zero)
					m_SkillStatus[i] = 1;
				else if(m_pC_Angry.m_AtTargetLocation == 0)
					m_SkillStatus[i] = 2;
				else if(m_pC_Angry.m_SkillDuration > 0f)
					m_SkillStatus[i] = 3;
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	void OnGUI()
	{
		if(m_Parent == null)
			return;
		
		// Scales every later GUI coordinate and size by m_GUIScale on x and y, so all rectangles
		// below are in unscaled units.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3(m_pC_GUIPanel.m_GUIScale,m_pC_GUIPanel.m_GUIScale, 1));
		GUI.depth = 0;
		
		ResetPanel();
		
		// The attention bar sits 70 units right of the panel's left edge. The skill row sits 20
		// units below the bar, and the mood icon sits at the panel's left edge.
		m_AttentionBarAnchor = new Vector2(m_pC_GUIPanel.m_PanelRect.x+70,m_pC_GUIPanel.m_PanelRect.y);
		m_SkillBarAnchor = new Vector2(m_AttentionBarAnchor.x,m_AttentionBarAnchor.y+20);
		m_HappyAnchor = new Vector2(m_AttentionBarAnchor.x-70,m_AttentionBarAnchor.y);

		//---------------------------------------------------------
		//skills
		
		//base
		Vector2 vL = m_SkillBarAnchor;
		
		int iSize = 42;
		
		// Cleared so that the check at the end only sees a tooltip from a control hovered during
		// this pass.
		GUI.tooltip = string.Empty;
		
		int skin = -1;
		
		string[] txt = new string[]{"skill slot ","SWEEP:\nClear up rubbish from the floor ","REPAIR:\nClean up a ruined building ","PAINT:\nmake some street art",
			"CHAT:\nTalk to people","DANCE:\nBreakdance!"," ART:\nLevel 2"," SOCIAL:\nLevel 2"," PHYSICAL:\nLevel 2"};
	
		
		for(int i=0;i<m_NumSkills;i++)
		{
			skin = m_Skills[i];
			if(skin<0)
				skin = 0;
			
			skin = 0;
			
			// The button is 8 units larger than the 42-unit icon, centred behind it. Its label is
			// a blank space and its tooltip comes from txt[skin]. A click asks the character to
			// activate slot i.
			if(GUI.Button(new Rect(vL.x-4,vL.y-4,iSize+8,iSize+8), new GUIContent(" ",txt[skin])))
				m_pC_Angry.SkillActivate(i);
			
		
			// The status frame is drawn first, and the skill icon is drawn over it when the slot
			// holds a skill.
			if(m_SkillStatus[i] == 0)
			{
				GUI.DrawTexture(new Rect(vL.x,vL.y,iSize,iSize),m_Skill_InActive,ScaleMode.StretchToFill,true,0);
			}
			else if(m_SkillStatus[i] == 1)
			{
				GUI.DrawTexture(new Rect(vL.x,vL.y,iSize,iSize),m_Skill_NeedTarget,ScaleMode.StretchToFill,true,0);
			}
			else if(m_SkillStatus[i] == 2)
			{
				GUI.DrawTexture(new Rect(vL.x,vL.y,iSize,iSize),m_Skill_GoingToTarget,ScaleMode.StretchToFill,true,0);
			}
			else if(m_SkillStatus[i] == 3)
			{
				GUI.DrawTexture(new Rect(vL.x,vL.y,iSize,iSize),m_Skill_Active,ScaleMode.StretchToFill,true,0);
			}
		
		
			if(m_Skills[i] > 0)
			{	
				GUI.DrawTexture(new Rect(vL.x,vL.y,iSize,iSize),m_SkillTextures[m_Skills[i]-1],ScaleMode.StretchToFill,true,0);
			}
				
			// Slots are 52 units apart (42 plus 10), so with the anchor at x = A the three icons
			// start at A, A+52 and A+104.
			vL.x += iSize+10;
		}
		
		//---------------------------------------------------------
		//bars
		vL = m_AttentionBarAnchor;
		
		float fL = 100;
		
		// The bars are 100 units wide. Happiness and attention are multiplied by that width, so a
		// value of 0.6 draws 60 units. The attention strip is 4 units tall, inset 3 units inside
		// the 10-unit happiness bar.
		GUI.DrawTexture(new Rect(vL.x,vL.y,fL*1,10),m_BarBackgroundTexture,ScaleMode.StretchToFill,true,0);
		GUI.DrawTexture(new Rect(vL.x,vL.y,fL*(m_pC_Angry.m_Happiness),10),m_BarHappinessTexture,ScaleMode.StretchToFill,true,0);
		GUI.DrawTexture(new Rect(vL.x,vL.y+3,fL*(m_pC_Angry.m_AttentionSpan),4),m_BarAttentionTexture,ScaleMode.StretchToFill,true,0);		
		
		// Thin 2-unit markers at 25, 50 and 75 units split the bar into quarters.
		GUI.DrawTexture(new Rect(vL.x+0.25f*fL,vL.y,2,10),m_BarBackgroundTexture,ScaleMode.StretchToFill,true,0);
		GUI.DrawTexture(new Rect(vL.x+0.50f*fL,vL.y,2,10),m_BarBackgroundTexture,ScaleMode.StretchToFill,true,0);
		GUI.DrawTexture(new Rect(vL.x+0.75f*fL,vL.y,2,10),m_BarBackgroundTexture,ScaleMode.StretchToFill,true,0);
		
		//---------------------------------------------------------
		//happy icon
		
		vL = m_HappyAnchor;
		
		iSize = 64;
		
		if(GUI.Button(new Rect(vL.x-4,vL.y-4,iSize+8,iSize+8), new GUIContent(" ","Focus on angry")))
			m_pC_Player.StartFollowing();
		
		// Only exact levels 1 to 4 draw a face. Any other value draws none, though the fugue
		// overlay and the button still appear.
		if(m_pC_Angry.m_HappinessLevel == 1.0f)
		{
			GUI.DrawTexture(new Rect(vL.x,vL.y,iSize,iSize),m_TexHappy1,ScaleMode.StretchToFill,true,0);	
		}
		else if(m_pC_Angry.m_HappinessLevel == 2.0f)
		{
			GUI.DrawTexture(new Rect(vL.x,vL.y,iSize,iSize),m_TexHappy2,ScaleMode.StretchToFill,true,0);	
		}
		else if(m_pC_Angry.m_HappinessLevel == 3.0f)
		{
			GUI.DrawTexture(new Rect(vL.x,vL.y,iSize,iSize),m_TexHappy3,ScaleMode.StretchToFill,true,0);	
		}
		else if(m_pC_Angry.m_HappinessLevel == 4.0f)
		{
			GUI.DrawTexture(new Rect(vL.x,vL.y,iSize,iSize),m_TexHappy4,ScaleMode.StretchToFill,true,0);	
		}
		
		if(m_pC_Angry.m_FugueState)
		{
			GUI.DrawTexture(new Rect(vL.x,vL.y,iSize,iSize),m_TexFugue,ScaleMode.StretchToFill,true,0);	
		}
		
		// Archetype codes 1 to 3 get a label 20 units above the icon, and any other code gets no
		// label.
		if(m_pC_Angry.m_Archetype == 1)
		{
			GUI.Label (new Rect(vL.x,vL.y-20,300,20),"Artistic");
		}
		else if(m_pC_Angry.m_Archetype == 2)
		{
			GUI.Label (new Rect(vL.x,vL.y-20,300,20),"Social");
		}
		else if(m_pC_Angry.m_Archetype == 3)
		{
			GUI.Label (new Rect(vL.x,vL.y-20,300,20),"Physical");
		}
		
		GUI.Label (new Rect(vL.x+70,vL.y-20,300,20),"Attention Span");
		
		
		// Input.mousePosition counts y up from the bottom of the screen, while GUI counts down
		// from the top. The y value is therefore flipped, and the box is offset 10 right of the
		// cursor.
		vL.x = Input.mousePosition.x + 10;
		vL.y = Screen.height - Input.mousePosition.y;

		if(GUI.tooltip != string.Empty)
		{
			GUI.DrawTexture(new Rect(vL.x,vL.y,200,60),m_TexTooltip,ScaleMode.StretchToFill,true,0);
			GUI.Label(new Rect(vL.x+5,vL.y+5,190,50),GUI.tooltip);
		}
	}
}
