/*
 * A tap on this UI control stores m_Level in the persistent object and loads the game scene; taps
 * do nothing while that object is missing.
 */
using UnityEngine;

public class C_GUI_LevelButton : MonoBehaviour
{
	public int			m_Level;
	
	void Start()
	{ 
		IUIObject iObj = (IUIObject)GetComponent(typeof(IUIObject));
		iObj.AddInputDelegate(new EZInputDelegate(MyDelegate));
	}
	
	private void MyDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && C_Persist.m_Instance != null)
		{
			C_Persist.m_Instance.m_LevelSelected = m_Level;
			Application.LoadLevel("Scene_Game");
		}
		
		ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
	}
}
