/*
 * Keeps a panel rectangle in units scaled to a 768-pixel-high screen; SetPanel counts negative x
 * or y back from the right or bottom edge.
 */
using UnityEngine;

public class C_GUIPanel : MonoBehaviour
{
	public Rect m_PanelRect;
	public float m_GUIScale = 1.0f;
	
	void Awake()
	{
		m_GUIScale = Screen.height / 768f;
	}
	
	public void SetPanel(float x, float y, float w, float h)
	{
		m_GUIScale = Screen.height / 768f;
		
		float screenw = Screen.width / m_GUIScale;
		float screenh = Screen.height / m_GUIScale;
		
		if (x < 0)
		{
			x = screenw + x;
		}
		if (y < 0)
		{
			y = screenh + y;
		}
		
		m_PanelRect = new Rect(x, y, w, h);
	}
}
