/*
 * Draws an IMGUI panel next to the map with a label and a one-column selection grid of three
 * names, storing the chosen index in m_ShowWhichTexture. Start finds the C_Map on P_Map and sizes
 * the sibling C_GUIPanel from a fixed map size of 128.
 */
using UnityEngine;

public class C_MapPanel : MonoBehaviour 
{
	public C_GUIPanel m_pC_GUIPanel;
	public C_Map m_pC_Map;
	
	public Rect m_TextRect;
	
	public float m_Mapsize;
	
	public int m_ShowWhichTexture;
	
	void Start() 
	{
		m_pC_GUIPanel = GetComponent <C_GUIPanel>();
		GameObject go = GameObject.Find ("P_Map").gameObject;
		
		m_pC_Map = go.GetComponent<C_Map>();
		
		m_Mapsize = 128.0f;
		
		m_ShowWhichTexture = 0;
		
		m_pC_GUIPanel.SetPanel(0,-m_Mapsize,m_Mapsize*2,m_Mapsize);
	}
	
	void Update() 
	{
	
	}
	
	void OnGUI()
	{
		// Scales all GUI drawing by the panel's m_GUIScale on X and Y.
		GUI.matrix =  Matrix4x4.TRS( Vector3.zero, Quaternion.identity, new Vector3(m_pC_GUIPanel.m_GUIScale, m_pC_GUIPanel.m_GUIScale, 1)); 
		GUI.depth = 0;
		
		m_TextRect = m_pC_GUIPanel.m_PanelRect;
		float x = m_TextRect.x;
		float y = m_TextRect.y;
		
		float space = 32;

		GUI.Label(new Rect(space+m_Mapsize,y,90,100), "Select Map");
		y+=20;
		
		string[] names = { " Artistic ", " Social ", " Physcial " };
		
		// SelectionGrid returns the new index when clicked, otherwise the previous one.
		m_ShowWhichTexture = GUI.SelectionGrid(new Rect(25+m_Mapsize,y,90,100), m_ShowWhichTexture, names ,1);
		
	}
	
	
}
