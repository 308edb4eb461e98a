// Stand-in for the EZ GUI controls (UIButton, UIStateToggleBtn, SpriteText, UIManager): they keep their state
// and text; a tap from the host runs a control's input delegates (an exception in one is printed, as in Unity),
// and a UIButton calls its method on its script.
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }
	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public interface IUIObject
{
	void AddInputDelegate(EZInputDelegate del);
}

public class AutoSpriteControlBase : MonoBehaviour, IUIObject
{
	[System.NonSerialized] List<EZInputDelegate> m_Delegates = new List<EZInputDelegate>();
	public bool controlIsEnabled = true;
	public void AddInputDelegate(EZInputDelegate del) { m_Delegates.Add(del); }
	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		foreach (EZInputDelegate d in m_Delegates.ToArray())
		{
			POINTER_INFO p = ptr;
			try { d(ref p); }
			catch (System.Exception e) { Debug.Log("Exception in " + d.Method.DeclaringType.Name + "." + d.Method.Name + ": " + e); }
		}
	}
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public int StateNum;
	public void SetState(int s) { StateNum = s; }
}

public class UIButton : AutoSpriteControlBase
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		base.OnInput(ref ptr);
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && scriptWithMethodToInvoke != null && methodToInvoke != "")
		{
			scriptWithMethodToInvoke.gameObject.SendMessage(methodToInvoke);
		}
	}
}

public class SpriteText : MonoBehaviour
{
	public string Text = "";
}

public class UIManager : MonoBehaviour
{
	static int s_HitFrame = -1;
	public bool DidAnyPointerHitUI() { return s_HitFrame == Engine.m_Frame; }

	// A tap on a control, as the pointer would give it in the coming frame.
	public static void Tap(AutoSpriteControlBase control)
	{
		s_HitFrame = Engine.m_Frame + 1;
		POINTER_INFO p = new POINTER_INFO();
		p.evt = POINTER_INFO.INPUT_EVENT.TAP;
		control.OnInput(ref p);
	}
}
