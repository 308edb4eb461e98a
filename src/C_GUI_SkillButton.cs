/*
 * Forwards pointer input from this control to the skill bar: a tap activates skill m_ButtonID,
 * moving over records the rollover, and moving off clears it to -1.
 */
using UnityEngine;

public class C_GUI_SkillButton : MonoBehaviour
{ 
	public int			      m_ButtonID;
	
	void Start()
	{
    IUIObject iObj = (IUIObject)GetComponent(typeof(IUIObject));
		iObj.AddInputDelegate(MyDelegate);
	}
	
	void Update()
	{
	
	}
	
	void MyDelegate( ref POINTER_INFO ptr )
	{
    if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
    {
      C_GUI_SkillBar.m_Instance.HitButton(m_ButtonID);
    }

    if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
    {
      C_GUI_SkillBar.m_Instance.RolloverButton(m_ButtonID);
    }

    if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
    {
      C_GUI_SkillBar.m_Instance.RolloverButton(-1);
    }
		// Written back through ref, so the caller sees the event as NO_CHANGE.
		ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
	}
}
