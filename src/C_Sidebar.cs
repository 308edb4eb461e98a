/*
 * Draws one portrait button per angry down a side panel, choosing each portrait from the angry's
 * archetype and skill slots. A click moves the player's focus and the camera to that angry, or to
 * the building it is inside. OnGUI recounts the entries on each pass, and Update resizes the
 * C_GUIPanel from the counts of the previous pass.
 */
using UnityEngine;

public class C_Sidebar : MonoBehaviour {
	public C_AngryManager m_pC_AngryManager;
	public C_Player m_pC_Player;

	public Vector2 m_Anchor;
	public float m_Scaler;
	
	public int m_NumAccesibleAngries;
	public int m_NumInAccesibleAngries;
	
	public Texture2D[] m_TexStaff;

	public C_GUIPanel m_pC_GUIPanel;
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	void Init() {		
		GameObject d = GameObject.Find("P_AngryManager").gameObject;
		m_pC_AngryManager = d.GetComponent<C_AngryManager>();
		
		d = GameObject.Find("P_Player").gameObject;
		m_pC_Player = d.GetComponent<C_Player>();
		
		m_pC_GUIPanel = GetComponent<C_GUIPanel>();
		
		m_Scaler = 41;
		
		m_Anchor.y = 20;
		// OnGUI replaces this anchor with the panel rectangle's position before drawing.
		m_Anchor.x = 1024-m_Scaler-m_Scaler;
		
		m_pC_GUIPanel.SetPanel(-(m_Scaler*2), 20, m_Scaler*2, 400);
	}
	
	void ResizePanel() {
		int _numEnt = m_NumInAccesibleAngries;
		// The height is the larger count times 41: with 3 angries OnGUI leaves
		// m_NumAccesibleAngries at 4, so the panel is 164 high.
		if(m_NumAccesibleAngries > _numEnt) _numEnt = m_NumAccesibleAngries;
		
		_numEnt *= (int)m_Scaler;
		
		m_pC_GUIPanel.SetPanel(-(m_Scaler*2), 20, m_Scaler*2, _numEnt);
	}
	
	// Update is called once per frame
	void Update () {		
		ResizePanel();
	}
		
	void OnGUI() {
		m_NumInAccesibleAngries = 0;
		
		m_NumAccesibleAngries = 1;
		// Buttons are laid out in unscaled units and scaled by the panel's GUI scale.
		GUI.matrix = Matrix4x4.TRS( Vector3.zero, Quaternion.identity, new Vector3( m_pC_GUIPanel.m_GUIScale, m_pC_GUIPanel.m_GUIScale, 1 ) );
		GUI.depth = 0;
		
		int i;
		int buttonsize = (int)m_Scaler;
		
		int top = 0;
		int left= 0;
		
		int whichangry = 0;
		Texture2D _tex = null;
		
		// anchor to panel
		m_Anchor.x = m_pC_GUIPanel.m_PanelRect.x;
		m_Anchor.y = m_pC_GUIPanel.m_PanelRect.y;
		
		for(i=0; i<m_pC_AngryManager.m_AngryList.Count; i++) {
			
			// draw texture based on archetype and skills of angry
			C_AngryActions a = m_pC_AngryManager.m_AngryList[i].GetComponent<C_AngryActions>();
			
			// Skill slot 2 outranks slot 1: archetypes 1 to 3 map to portraits 6-8, 3-5 or 0-2. An
			// archetype outside 1 to 3 keeps the previous angry's index.
			if(a.m_Archetype == 1 && a.m_Skills[2]>-1) whichangry = 6;
			else if(a.m_Archetype == 2 && a.m_Skills[2]>-1) whichangry = 7;
			else if(a.m_Archetype == 3 && a.m_Skills[2]>-1) whichangry = 8;
			else if(a.m_Archetype == 1 && a.m_Skills[1]>-1) whichangry = 3;
			else if(a.m_Archetype == 2 && a.m_Skills[1]>-1) whichangry = 4;
			else if(a.m_Archetype == 3 && a.m_Skills[1]>-1) whichangry = 5;
			else if(a.m_Archetype == 1) whichangry = 0;
			else if(a.m_Archetype == 2) whichangry = 1;
			else if(a.m_Archetype == 3) whichangry = 2;
			
			m_NumAccesibleAngries++;
			_tex = m_TexStaff[whichangry];
			if(GUI.Button(new Rect(m_Anchor.x+left, m_Anchor.y+top, buttonsize,buttonsize), _tex)) {
				// An angry inside a building is not focused; the building is selected and the
				// camera follows it instead.
				if(a.m_InsideBuilding) {
					m_pC_Player.DropAngrySelection();
					m_pC_Player.SelectNewBuilding(a.m_TargetObject);
					
					GameObject d = GameObject.Find("P_Camera").gameObject;
					C_Camera c = d.GetComponent<C_Camera>();
					c.m_TargetObject = a.m_TargetObject;
				}
				else 
				{
					m_pC_Player.DropAngrySelection();
					m_pC_Player.m_FocusAngry = m_pC_AngryManager.m_AngryList[i];
					m_pC_Player.m_FocusAngry.SendMessage("SetFocus");
					
					m_pC_Player.StartFollowing();
				}
			}
			
			// Buttons stack downward, one button height apart.
			top+=buttonsize;
		}
	}
}
