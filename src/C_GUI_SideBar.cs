/*
 * Builds and refreshes a grid of thirty character icons. Start widens the bar's x position on
 * wider screens and spawns the icons from a prefab, numbering them from 1. Update sets every icon
 * and its state overlay from C_AngryManager's list on each frame, and C_GUI_SideBarButton calls
 * RolloverButton and HitButton with those 1-based IDs.
 */
using System;
using UnityEngine;

public class C_GUI_SideBar : MonoBehaviour
{
	public UIStateToggleBtn[]		m_Icons;
	public UIStateToggleBtn[]		m_States;
	
	public int 			m_Rollover;
	
	public GameObject	m_pSideBarIcon;
	
	public int			m_NumIcons;
	
	public static C_GUI_SideBar m_Instance
	{
		get;
		private set;
	}
	
	void Awake() 
	{
		m_Instance = this;
	}
	
	void Start()
	{
		float currentW = Screen.width;
		float currentH = Screen.height;
		
		float ratio = currentW / currentH;
		
		// The scale factor is the aspect ratio minus 1.33 plus one: about 1 at 4:3 and about 1.45
		// at 16:9 (1.78 - 1.33 + 1).
		float arb = ratio - 1.33f;
		
		arb++;
		
		Vector3 newPos = transform.position;
		newPos.x *= arb;
		
		transform.position = newPos;
		
		m_NumIcons = 30;
		
		float posX = 0.0f;
		float posY = 0.0f;
		
		GameObject clone;
		
		int virtualX = 0;
		
		m_Icons = new UIStateToggleBtn[m_NumIcons];
		m_States = new UIStateToggleBtn[m_NumIcons];
		
		for( int i=0; i<m_NumIcons; ++i )
		{
			Vector3 pos = new Vector3( posX-16.5f, posY+72.0f, 9.9f );
			clone = (GameObject)Instantiate(m_pSideBarIcon, Vector3.zero, Quaternion.identity);
			clone.transform.parent = transform;
			clone.transform.localPosition = pos;
			clone.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			clone.name = "P_SidebarIcon " + i;
			// Button IDs start at 1, one above the array index.
			clone.GetComponent<C_GUI_SideBarButton>().m_ButtonID = i+1;
			
			m_Icons[i] = clone.GetComponent<UIStateToggleBtn>();
			
			clone = clone.transform.Find("SideBar-State1").gameObject;
			
			m_States[i] = clone.GetComponent<UIStateToggleBtn>();
			
			posX += 16.0f;
			virtualX++;
			
			// Three icons per row, 16 units apart; each new row starts 15.45 units lower.
			if( virtualX >= 3 )
			{
				virtualX = 0;
				posX = 0.0f;
				posY -= 15.45f;
			}
		}
		
		m_Rollover = -1;
	}
	
	void Update()
	{
		if( C_AngryManager.m_Instance == null )
		{
			return;
		}
		
		int type = 0;
		
		// Loop and set state for on screen icons
		C_AngryActions _act;
		
		for( int i = 0; i < m_NumIcons; ++i )
		{
			// Overlay state 2 is the default. Rollover then sets 0 and player focus sets 1, so
			// focus wins over rollover.
			m_States[i].SetState( 2 );
			
			if( i >= C_AngryManager.m_Instance.m_AngryList.Count )
			{
				m_Icons[i].SetState( 6 );
				continue;
			}
			
			
			_act = C_AngryManager.m_Instance.m_AngryList[i].GetComponent<C_AngryActions>();
			
			// m_Rollover holds a 1-based button ID, so the icon at index i matches ID i+1.
			if( (i)==(m_Rollover-1) )
			{
				m_States[i].SetState( 0 );
			}
			
			if( _act.m_PlayerFocus == true )
			{
				m_States[i].SetState( 1 );
			}
			
			// The icon state is archetype minus one, plus 3 when awake: archetype 3 shows 2 asleep
			// and 5 awake. Slots past the end of the list show 6 instead.
			type = _act.m_Archetype - 1;
			
			if( _act.m_Asleep == false )
			{
				type+=3;
			}
			
			m_Icons[i].SetState( type );
		}
	}
	
	public void RolloverButton( int whichbutton )
	{
		if( m_Rollover == whichbutton )
		{
			return;
		}
		
		m_Rollover = whichbutton;
	}
	
	public void HitButton( int whichbutton )
	{
		// whichbutton is 1-based, so a value equal to the list count still maps to the last entry.
		if( whichbutton > C_AngryManager.m_Instance.m_AngryList.Count )
		{
			return;
		}
		
		C_AngryActions _act = C_AngryManager.m_Instance.m_AngryList[whichbutton-1].GetComponent<C_AngryActions>();
		
		// A character inside a building selects that building and points the camera at it;
		// otherwise the character itself gets focus and is followed.
		if( _act.m_InsideBuilding )
		{
			C_Player.m_Instance.DropAngrySelection();
			C_Player.m_Instance.SelectNewBuilding( _act.m_TargetObject );
			
			GameObject go = GameObject.Find("P_Camera").gameObject;
			go.GetComponent<C_Camera>().m_TargetObject = _act.m_TargetObject;
		}
		else
		{
			C_Player.m_Instance.DropAngrySelection();
			C_Player.m_Instance.m_FocusAngry = C_AngryManager.m_Instance.m_AngryList[whichbutton-1];
			
			C_Player.m_Instance.m_FocusAngry.SendMessage("SetFocus");
			C_Player.m_Instance.StartFollowing();
		}
		
		C_GlobalSoundManager.m_Instance.Play( 0 );
	}
}
