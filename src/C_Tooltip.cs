/*
 * Shows a help panel that describes the building the player has focused, with an arrow from the
 * panel to that building. Start finds the player and camera and sets up the panel. Each Update
 * copies the player's focus building into m_Target and calls ResizeWindow, which picks the text
 * and sizes the C_GUIPanel rect. OnGUI then draws the arrow, title, hide/show button and text
 * inside that rect. The button only flips m_TooltipOpen, and the next ResizeWindow applies the
 * change.
 */
using UnityEngine;

public class C_Tooltip : MonoBehaviour 
{
	public C_Player m_pPlayer;
	
	public bool m_TooltipOpen;
	
	public GameObject m_Target;
	public Camera m_pCamera;
	
	public string[]	m_InfoStrings;
	public string	m_ShowString;
	public Texture2D m_TexTooltipArrow; 
	public Texture2D m_TexTooltipArrowHead; 
	public Vector2 m_Position;
	public Vector2 m_Size;
	public int m_WhichString;
	
	public Vector2 m_ArrowEnd;
	
	public C_GUIPanel m_pC_GUIPanel;
	
	
	/// <summary>
	/// Width and height in GUI pixels of the arrow head, which is centred on m_ArrowEnd.
	/// </summary>
	public float m_ArrowHeadSize = 64.0f;
	
	// Use this for initialization
	void Start () 
	{
		//store player ref
		GameObject go = GameObject.Find("P_Player").gameObject;
		m_pPlayer = (C_Player)go.GetComponent(typeof(C_Player));
		
		m_pC_GUIPanel = (C_GUIPanel)GetComponent(typeof(C_GUIPanel));
		
		
		//store camera
		go = GameObject.Find("P_Camera").gameObject;
		m_pCamera = (Camera)go.GetComponentInChildren(typeof(Camera));        
		
		//setup window pos
		m_Position.x = 10;
		m_Position.y = 10;
		m_Size.x = 200;
		m_Size.y = 100;
		
		//set pos in gui park
		m_pC_GUIPanel.m_PanelRect = new Rect(m_Position.x,m_Position.y,m_Size.x,m_Size.y);
		
		//set info strings
		m_InfoStrings = new string [10];
		m_WhichString = 0;
		m_InfoStrings[0] = "Hello, im an empty tooltip thingy";
		m_ShowString = m_InfoStrings[m_WhichString];
		
		ResizeWindow();
		
		m_ArrowEnd = new Vector2(500,500);
		m_TooltipOpen = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_pPlayer.m_FocusBuilding != null)
		{
			m_Target = m_pPlayer.m_FocusBuilding;
		}
		else
		{
			m_Target = null;
		}
		ResizeWindow();
	}
	
	public void ResizeWindow()
	{
		if (true == m_TooltipOpen)
		{
			if (m_Target != null)
			{
				C_BuildingInfo info = (C_BuildingInfo)m_Target.GetComponent (typeof(C_BuildingInfo));
				
				//override string
				if (info != null)
				{
					// -1 marks that the text comes from the building, not from m_InfoStrings.
					m_WhichString = -1;
					m_ShowString = info.m_InfoString;
				}
				
			}
			
			if (m_Target == null)
			{
				m_ShowString = "Click on a building to get information about it";
			}
			
			//update pos
			m_Position.x = 10;
			m_Position.y = 10;
			m_Size.x = 250;
			
			//make height based on string length
			int len = m_ShowString.Length;
			// About 20 characters per line, at least one line, plus two for the title, at 18
			// pixels each; a 45-character string gives (2 + 2) * 18 = 72.
			int lines = len/20;
			if (lines < 1)
			{
				lines = 1;
			}
			lines += 2;
			lines = lines * 18;
			
			m_Size.y = lines;
			
			
			//set pos in gui park
			m_pC_GUIPanel.SetPanel(m_Position.x,m_Position.y,m_Size.x,m_Size.y);
			
		}
		else
		{
			//setup window pos
			m_Position.x = 10;
			m_Position.y = 10;
			m_Size.x = 250;
			m_Size.y = 30;
			
			//set pos in gui park
			m_pC_GUIPanel.SetPanel(m_Position.x,m_Position.y,m_Size.x,m_Size.y);
			
			// While hidden, the panel keeps only its 30-pixel title row, and the body label draws
			// nothing.
			m_ShowString = string.Empty;
		}
		
	}
	
	void OnGUI()
	{
		//setup gui scale
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(m_pC_GUIPanel.m_GUIScale,m_pC_GUIPanel.m_GUIScale, 1f));
		GUI.depth = 0;
		
		if (m_TooltipOpen == true)
		{        
			//stretch this crap fwom x,y and transf swap y
			
			//default target of this toolip
			if (m_Target != null)
			{
				Vector3 targpos = m_Target.transform.position;
				// Raises the arrow's target one unit above the building's origin.
				targpos.y += 1;
				
				//also transform
				Vector3 screenpos = m_pCamera.WorldToScreenPoint(targpos);
				m_ArrowEnd.x = screenpos.x;
				// WorldToScreenPoint measures y from the bottom of the screen, but GUI measures it
				// from the top.
				m_ArrowEnd.y = Screen.height-screenpos.y;
				
				float right = 0;
				float bottom = 0;
				
				right = m_Position.x + m_Size.x;
				bottom = m_Position.y + m_Size.y;
				
				// The arrow starts at the panel's bottom-right corner.
				C_GuiHelper.DrawLineStretched(new Vector2(right,bottom),m_ArrowEnd,m_TexTooltipArrow,6);
				
				GUI.DrawTexture(
					new Rect(
					m_ArrowEnd.x - m_ArrowHeadSize / 2 ,
					m_ArrowEnd.y - m_ArrowHeadSize / 2 ,
					m_ArrowHeadSize,
					m_ArrowHeadSize)
					,
					m_TexTooltipArrowHead);
				
			}
		} //open
        
		//draw the title & minimize button
		Rect rect = m_pC_GUIPanel.m_PanelRect;
		
		rect.x += 5;
		rect.y += 5;
		
		rect.width -= 10;
		rect.height -= 10;
		
		
		GUI.Label(rect,"Tooltip Help");
		
		if (m_TooltipOpen == true)
		{
			if (GUI.Button(new Rect(rect.x + 170, rect.y, 50, 20), "hide"))
			{
				m_TooltipOpen = false;            
			}
		}
		else 
		{
			if (GUI.Button(new Rect(rect.x + 170, rect.y, 50, 20), "show"))
			{
				m_TooltipOpen = true;
                
			}
		}    
        
		// Moves the text below the 20-pixel title row.
		rect.y += 25;
		GUI.Label(rect,m_ShowString);
	}
}
