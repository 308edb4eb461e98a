// The host: does Unity's part for the game and no more. It loads the scene named by its first argument
// (default Scene_Menu), runs the player loop with a fixed step and reads typed commands from standard input:
// wait SECONDS, press KEY, hold KEY SECONDS [to X Y], mouse X Y, click NAME, rclick NAME, tap NAME, hover NAME,
// button CAPTION [#N], look.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class C_Host
{
	/// <summary>
	/// Every line the host prints goes through this writer; assigning another TextWriter, such as a
	/// StringWriter, captures the output.
	/// </summary>
	public static TextWriter m_Out = Console.Out;
	/// <summary>
	/// Emote objects that Step has already reported, so each one is printed only in the first frame
	/// it is found; Start does not clear this set.
	/// </summary>
	static HashSet<GameObject> s_SeenEmotes = new HashSet<GameObject>();
	/// <summary>
	/// The control that last got MOVE from Pointer; it gets MOVE_OFF when the pointer moves to
	/// another control or to none.
	/// </summary>
	static AutoSpriteControlBase s_Hovered;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "Scene_Menu");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Run(line);
		}
	}

	/// <summary>
	/// Scenes are registered and the engine cleared before the load, and the random seed is fixed
	/// at 1 so the same commands give the same run. One step then lets the loaded scene run its
	/// first frame before any command.
	/// </summary>
	public static void Start(string scene)
	{
		C_Scenes.Register();
		Engine.Clear();
		UnityEngine.Random.seed = 1;
		Engine.Load(scene);
		Step();
	}

	/// <summary>
	/// Advances one frame, then reports each new emote. An emote "Hi" at (1, 0, 2) found at 0.5
	/// seconds prints  0.50s emote "Hi" at (1.0, 2.0). Nothing is reported while there is no emote
	/// manager.
	/// </summary>
	static void Step()
	{
		Engine.Step();
		if (C_TextEmoteManager.m_Instance == null) return;
		foreach (Transform t in C_TextEmoteManager.m_Instance.transform)
		{
			GameObject go = t.gameObject;
			C_TextEmote e = go.GetComponent<C_TextEmote>();
			if (!s_SeenEmotes.Add(go)) continue;
			m_Out.WriteLine("  " + Time.time.ToString("0.00") + "s emote \"" + go.GetComponent<TextMesh>().text + "\" at " + Place(go.transform.position)
				+ (e.m_Icon >= 0 ? " with skill icon " + e.m_Icon : ""));
		}
	}

	static void Frames(float seconds)
	{
		// Seconds become whole frames, rounded and at least one: with a fixed step of 0.02, wait
		// 0.5 runs 25 frames and wait 0 still runs one.
		int n = Math.Max(1, (int)Math.Round(seconds / Engine.m_FixedStep));
		for (int i = 0; i < n; i++) Step();
	}

	static string Place(Vector3 p)
	{
		// Only x and z are printed, with one decimal and a point as the separator in any culture.
		return "(" + p.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + p.z.ToString("0.0", CultureInfo.InvariantCulture) + ")";
	}

	/// <summary>
	/// Parses with the invariant culture, so 0.5 reads the same in every locale; text that is not a
	/// number throws, and Run does not catch it.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Run(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with # are dropped before the echo, so they leave nothing
		// in the output. The command is the text up to the first space, and the argument is
		// everything after it, trimmed.
		if (line == "" || line.StartsWith("#")) return;
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		m_Out.WriteLine("> " + line);
		switch (cmd)
		{
			case "wait": Frames(Number(arg)); break;
			case "press": Input.Press(arg); Step(); break;
			case "hold": Hold(arg); break;
			case "click": Click(arg, "Fire1"); break;
			case "rclick": Click(arg, "Fire2"); break;
			case "tap": Tap(arg); break;
			// The pointer first leaves any hovered EZ GUI control and then jumps to the pixel.
			case "mouse": Pointer(null); Input.mousePosition = Point(arg); Step(); break;
			case "hover": Hover(arg); break;
			case "button": GuiButton(arg); break;
			case "look": m_Out.Write(Look()); break;
			default: m_Out.WriteLine("unknown command: " + cmd); break;
		}
	}

	static Vector3 Point(string xy)
	{
		// Splits on single spaces: numbers after the first two are ignored, and a double space
		// gives an empty part that fails to parse.
		string[] p = xy.Split(' ');
		return new Vector3(Number(p[0]), Number(p[1]), 0);
	}

	// hold KEY SECONDS to X Y: the mouse moves evenly to X Y (pixels from the bottom-left) while the key is held.
	static void Hold(string arg)
	{
		// Without " to " the target equals the start, so the mouse stays put while the key is
		// held.
		Vector3 from = Input.mousePosition, to = from;
		int at = arg.IndexOf(" to ");
		if (at >= 0) { to = Point(arg.Substring(at + 4).Trim()); arg = arg.Substring(0, at); }
		// The last space separates the key from the seconds, so a key may contain spaces: hold
		// Mouse ScrollWheel 0.5 holds the key Mouse ScrollWheel for 0.5 seconds.
		int sp = arg.LastIndexOf(' ');
		string key = arg.Substring(0, sp);
		float seconds = Number(arg.Substring(sp + 1));
		// These three names are set as axes rather than held as buttons; a leading minus gives -1,
		// so hold -Horizontal 1 sets Horizontal to -1 for a second.
		bool axis = key.TrimStart('-') == "Horizontal" || key.TrimStart('-') == "Vertical" || key.TrimStart('-') == "Mouse ScrollWheel";
		if (axis) Input.SetAxis(key.TrimStart('-'), key.StartsWith("-") ? -1 : 1);
		else Input.Hold(key, true);
		int n = Math.Max(1, (int)Math.Round(seconds / Engine.m_FixedStep));
		// Because i starts at 1, the last frame lands exactly on the target: 4 frames from (0, 0)
		// to (100, 0) put the mouse at x = 25, 50, 75 and 100.
		for (int i = 1; i <= n; i++)
		{
			Input.mousePosition = Vector3.Lerp(from, to, (float)i / n);
			Step();
		}
		// The key is released and one more frame runs, so the game sees the release.
		if (axis) Input.SetAxis(key.TrimStart('-'), 0);
		else Input.Hold(key, false);
		Step();
	}

	/// <summary>
	/// Aims at the centre of the object's BoxCollider if it has one, and otherwise at its
	/// transform, as seen through P_Camera. A point behind that camera or off the screen presses
	/// nothing.
	/// </summary>
	static void Click(string name, string button)
	{
		GameObject go = GameObject.Find(name);
		GameObject cam = GameObject.Find("P_Camera");
		if (go == null || cam == null) { m_Out.WriteLine("nothing called " + name + " is shown"); return; }
		Vector3 target = go.transform.position;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box != null) target = go.transform.TransformPoint(box.center);
		Vector3 screen = cam.GetComponent<Camera>().WorldToScreenPoint(target);
		if (screen.z <= 0) { m_Out.WriteLine(name + " is behind the camera"); return; }
		if (screen.x < 0 || screen.x > Screen.width || screen.y < 0 || screen.y > Screen.height) { m_Out.WriteLine(name + " is off the screen"); return; }
		Input.mousePosition = new Vector3(screen.x, screen.y, 0);
		Input.Press(button);
		Step();
	}

	/// <summary>
	/// Gives null, and prints why, when the object is missing or has no EZ GUI control.
	/// </summary>
	static AutoSpriteControlBase Control(string name)
	{
		GameObject go = GameObject.Find(name);
		AutoSpriteControlBase control = go == null ? null : go.GetComponent<AutoSpriteControlBase>();
		if (control == null) m_Out.WriteLine("no control called " + name + " is shown");
		return control;
	}

	static void Tap(string name)
	{
		AutoSpriteControlBase control = Control(name);
		if (control == null) return;
		// Fire1 is pressed as well, and the TAP reaches the control's delegates at once; UIManager
		// also marks the coming frame as a UI hit, and the Step runs that frame.
		Input.Press("Fire1");
		UIManager.Tap(control);
		Step();
	}

	// The pointer moves onto an EZ GUI control (MOVE) and off the one it was over (MOVE_OFF).
	static void Hover(string name)
	{
		AutoSpriteControlBase control = Control(name);
		if (control == null) return;
		Pointer(control);
		Step();
	}

	static void Pointer(AutoSpriteControlBase over)
	{
		POINTER_INFO p = new POINTER_INFO();
		// MOVE_OFF goes only to a different control, so hovering the same control twice just sends
		// it MOVE twice.
		if (s_Hovered != null && s_Hovered != over) { p.evt = POINTER_INFO.INPUT_EVENT.MOVE_OFF; s_Hovered.OnInput(ref p); }
		s_Hovered = over;
		if (over != null) { p.evt = POINTER_INFO.INPUT_EVENT.MOVE; over.OnInput(ref p); }
	}

	static void GuiButton(string caption)
	{
		// A trailing #N picks the Nth match, counting from 1: button Play #2 clicks the second
		// button whose text or tooltip is Play. If N is not a number, the caption is kept whole
		// and N is 1.
		int nth = 1, hash = caption.LastIndexOf(" #");
		if (hash > 0 && int.TryParse(caption.Substring(hash + 2), out nth)) caption = caption.Substring(0, hash).Trim();
		else nth = 1;
		// Searches what the last frame drew, and Selected grid cells count as buttons; nth counts
		// down only on matches.
		foreach (GUIElement e in GUI.m_Drawn)
		{
			if ((e.kind == "Button" || e.kind == "Selected") && ((e.text ?? "").Trim() == caption || (e.tooltip ?? "").Trim() == caption) && --nth == 0)
			{
				// GUI.Click only stores the point; the click lands in the next frame's OnGUI,
				// which the Step runs.
				GUI.Click(new Vector2(e.rect.x + e.rect.width / 2, e.rect.y + e.rect.height / 2));
				Step();
				return;
			}
		}
		m_Out.WriteLine("no button \"" + caption + "\" is shown");
	}

	static string Props(C_AngryProps p)
	{
		// Negative prop numbers mean nothing is worn: hat 2 with glasses -1 gives ", wears hat 2",
		// and no props give "".
		string s = (p.m_HatProp >= 0 ? " hat " + p.m_HatProp : "") + (p.m_GlassesProp >= 0 ? " glasses " + p.m_GlassesProp : "")
			+ (p.m_BackpackProp >= 0 ? " backpack " + p.m_BackpackProp : "") + (p.m_GloveProp >= 0 ? " glove " + p.m_GloveProp : "");
		return s == "" ? "" : ", wears" + s;
	}

	// The state that the model's animation plays, or "".
	static string Playing(GameObject model)
	{
		foreach (AnimationState s in model.animation) if (model.animation.IsPlaying(s.name)) return s.name;
		return "";
	}

	// The screen as text: scene, what the camera follows, the texts, controls and effects shown, the sounds played
	// since the last look and the town's people.
	public static string Look()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene " + Engine.m_LoadedScene + " at " + Time.time.ToString("0.00") + "s");
		// The camera, crosshair, focus and map lines appear only in Scene_Game.
		bool game = Engine.m_LoadedScene == "Scene_Game";
		if (C_Camera.m_Instance != null && game)
		{
			C_Camera c = C_Camera.m_Instance;
			sb.AppendLine("camera follows " + (c.m_TargetObject == null ? "nothing" : c.m_TargetObject.name) + ", looking at "
				+ Place(c.m_LastFocusPos) + " from " + c.m_CameraDistance.ToString("0.0") + " away, turned " + c.m_ViewAngle.x.ToString("0") + " degrees");
		}
		if (C_CrossHair.m_Instance != null && game)
		{
			Vector3 c = C_CrossHair.m_Instance.m_pCamera.WorldToScreenPoint(C_CrossHair.m_Instance.transform.position);
			sb.AppendLine("crosshair at " + c.x.ToString("0", CultureInfo.InvariantCulture) + " " + c.y.ToString("0", CultureInfo.InvariantCulture));
		}
		if (C_Player.m_Instance != null && game)
		{
			C_Player p = C_Player.m_Instance;
			sb.AppendLine("focus: " + (p.m_FocusAngry == null ? "none" : p.m_FocusAngry.name) + "; building: "
				+ (p.m_FocusBuilding == null ? "none" : p.m_FocusBuilding.name)
				+ (p.m_FocusBuilding != null && p.m_FocusBuilding.renderer.sharedMaterial.mainTexture != null ? ", texture " + p.m_FocusBuilding.renderer.sharedMaterial.mainTexture.name : ""));
		}
		foreach (GUIElement e in GUI.m_Drawn)
		{
			// Elements are listed if they have text, or if they are buttons with a tooltip.
			if ((e.text ?? "").Trim() != "" || (e.kind == "Button" && !string.IsNullOrEmpty(e.tooltip)))
				sb.AppendLine("gui " + e.kind.ToLower() + " \"" + (e.text ?? "").Replace("\n", " / ") + "\"" + (e.tooltip != null ? " (" + e.tooltip.Replace("\n", " ") + ")" : ""));
		}
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			SpriteText st = go.GetComponent<SpriteText>();
			if (st != null && st.Text != "") sb.AppendLine("text " + go.name + ": \"" + st.Text.Replace("\n", " / ") + "\"");
			TextMesh tm = go.GetComponent<TextMesh>();
			if (tm != null) sb.AppendLine("emote \"" + tm.text + "\" at " + Place(go.transform.position));
			UIStateToggleBtn tb = go.GetComponent<UIStateToggleBtn>();
			// A toggle control whose renderer is off skips every remaining check for its object,
			// not only the control line.
			if (tb != null && !go.renderer.enabled) continue;
			// A sidebar icon prints its state together with the state of its SideBar-State1 child
			// as the mark, and prints nothing in state 6; the next line leaves the child out on
			// its own.
			if (tb != null && go.name.StartsWith("P_SidebarIcon") && tb.StateNum != 6)
				sb.AppendLine("control " + go.name + " state " + tb.StateNum + ", mark " + go.transform.Find("SideBar-State1").GetComponent<UIStateToggleBtn>().StateNum);
			if (tb != null && !go.name.StartsWith("P_SidebarIcon") && go.name != "SideBar-State1") sb.AppendLine("control " + go.name + " state " + tb.StateNum);
			AudioSource au = go.GetComponent<AudioSource>();
			// Only looping sources that are playing are listed as music; one-shot sounds come from
			// the audio log below.
			if (au != null && au.loop && au.isPlaying) sb.AppendLine("music \"" + au.clip.name + "\" volume " + au.volume.ToString("0.00", CultureInfo.InvariantCulture));
			Renderer mr = go.GetComponent<Renderer>();
			MovieTexture mt = mr == null || mr.sharedMaterial == null ? null : mr.sharedMaterial.mainTexture as MovieTexture;
			if (mt != null && mt.isPlaying) sb.AppendLine("movie \"" + mt.name + "\" playing");
			if (go.GetComponent<UIButton>() != null) sb.AppendLine("button " + go.name);
			if (go.name.StartsWith("P_Fx ")) sb.AppendLine("effect " + go.name + " at " + Place(go.transform.position));
			if (go.tag == "SkillTag" || go.tag == "PropTag") sb.AppendLine((go.tag == "SkillTag" ? "book " : "prop ") + go.name + " at " + Place(go.transform.position));
		}
		// This second pass has no activeInHierarchy check, so inactive people are listed too.
		foreach (GameObject go in Engine.Objects)
		{
			C_AngryActions a = go.GetComponent<C_AngryActions>();
			if (a != null)
			{
				// The first true flag wins: inside a building, then asleep, then sulking.
				string state = a.m_InsideBuilding ? "inside a building" : a.m_Asleep ? "asleep" : a.m_FugueState ? "sulking" : "awake";
				string anim = Playing(a.m_pC_AngryAnim.m_pModel);
				sb.AppendLine(go.name + " (archetype " + a.m_Archetype + ") at " + Place(go.transform.position) + ", " + state + (anim == "" ? "" : ", playing " + anim)
					+ ", speed " + a.m_pC_AngryMover.m_NormalAngrySpeed.ToString("0.0", CultureInfo.InvariantCulture)
					+ ", skills " + string.Join(" ", a.m_Skills) + ", using " + a.m_UsingSkill + ", attention " + a.m_AttentionSpan.ToString("0.00")
					+ ", happiness " + a.m_Happiness.ToString("0.00") + (a.m_PlayerFocus ? ", focused" : "") + Props(go.GetComponent<C_AngryProps>()));
			}
			C_AngryHulk h = go.GetComponent<C_AngryHulk>();
			if (h != null)
			{
				// The first positive timer wins: tea, then distraction, then smashing; with none,
				// the patrol list is shown.
				string state = h.m_DrinkingTea > 0 ? "drinking tea" : h.m_Distracted > 0 ? "distracted" : h.m_TrashingTime > 0 ? "smashing" : "on patrol " + h.m_WhichPatrolList;
				sb.AppendLine(go.name + " at " + Place(go.transform.position) + ", " + state);
			}
			C_AngryCat cat = go.GetComponent<C_AngryCat>();
			if (cat != null)
			{
				string anim = Playing(go.transform.Find("CatFix1").gameObject);
				sb.AppendLine(go.name + " at " + Place(go.transform.position) + ", " + (anim == "" ? "still" : anim));
			}
		}
		// Each entry reads source: clip and is split at the first ": ". The log is then cleared,
		// so each sound appears in one look only.
		foreach (string played in Audio.m_Log) sb.AppendLine("sound \"" + played.Substring(played.IndexOf(": ") + 2) + "\" from " + played.Substring(0, played.IndexOf(": ")));
		Audio.m_Log.Clear();
		if (C_Map.m_Instance != null && game)
		{
			sb.AppendLine("map " + C_Map.m_Instance.m_MapNumber + ": score " + C_Map.m_Instance.m_CurrentScore + " of " + C_Map.m_Instance.m_PossibleScore);
		}
		return sb.ToString();
	}
}
