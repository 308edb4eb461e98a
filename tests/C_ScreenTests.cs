/*
 * Plays Scene_Game through two short helpers over C_TestGame.Play and GameObject.Find. The tests
 * check the camera, pause, help, panels and feedback from both component fields and the host's
 * "look" text. Each test starts its own scene, so state carries over only within a test. Waits are
 * in game seconds, and several checks poll in steps until an effect appears. The look checks match
 * exact fragments such as "control NAME state N", so they depend on the host's text format.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The camera, the pause menu, the help, the screen's panels and the feedback, played through the host.
public class C_ScreenTests
{
	static string Play(params string[] lines) { return C_TestGame.Play(lines); }
	static GameObject Go(string name) { return GameObject.Find(name); }

	[Fact]
	public void CameraMovesTurnsZoomsAndFollowsOverTheMap()
	{
		C_TestGame.Start("Scene_Game");
		C_Camera cam = C_Camera.m_Instance;
		Vector3 start = cam.m_LastFocusPos;
		// Moving by keys drops any followed object and shifts the focus by more than 5 toward +z
		// and −x.
		Play("hold Vertical 1", "hold -Horizontal 1");
		Assert.True(cam.m_TargetObject == null);
		Assert.True(cam.m_LastFocusPos.z > start.z + 5 && cam.m_LastFocusPos.x < start.x - 5);
		Play("hold e 1");
		// One second of e leaves the yaw between 64 and 68.
		Assert.InRange(cam.m_ViewAngle.x, 64, 68);
		// A Fire3 drag from (100, 400) to (300, 300) turns the yaw to 100–108, while the pitch
		// stays at 46.
		Play("mouse 100 400", "hold Fire3 1 to 300 300");
		Assert.InRange(cam.m_ViewAngle.x, 100, 108);
		Assert.Equal(46, cam.m_ViewAngle.y);
		// The scroll wheel reaches the zoom floor, and three seconds of zoom out reach the
		// ceiling, both from C_MCP.
		Play("hold Mouse ScrollWheel 1");
		Assert.Equal(C_MCP.m_Instance.m_MinZoom, cam.m_CameraDistance);
		Play("hold zoom out 3");
		Assert.Equal(C_MCP.m_Instance.m_MaxZoom, cam.m_CameraDistance);
		// Ten seconds of movement pin the focus at the clamp (32, 0.3, 32).
		Play("hold Vertical 10", "hold -Horizontal 10");
		Assert.Equal(new Vector3(32, 0.3f, 32), cam.m_LastFocusPos);

		Assert.Contains("camera follows P_Angry 0", Play("press Focus", "wait 4", "look"));
		Assert.True(Vector3.Distance(cam.m_LastFocusPos, Go("P_Angry 0").transform.position) < 0.5f);

		// StartZoom2: a second there, a second's wait, a second back.
		Vector3 home = cam.m_LastFocusPos;
		// With true and 8, after 1.5 s the camera is automatic at x 20, distance 8 and yaw 0. By
		// 3.5 s it is back near home at distance 15.
		cam.StartZoom2(new Vector3(20, 0, 20), true, 8);
		Play("wait 1.5");
		Assert.True(cam.m_IsAuto && cam.m_LastFocusPos.x == 20 && cam.m_CameraDistance == 8 && cam.m_ViewAngle.x == 0);
		Play("wait 2");
		Assert.False(cam.m_IsAuto);
		Assert.True(Vector3.Distance(cam.m_LastFocusPos, home) < 0.5f && cam.m_CameraDistance == 15);
		// StartZoom without going back lets go of the Angry; StartOnAngry follows the first one again.
		cam.StartZoom(new Vector3(5, 0, 25), false);
		Play("wait 1.5");
		Assert.True(cam.m_TargetObject == null && !cam.m_IsAuto && cam.m_LastFocusPos.x == 5 && cam.m_LastFocusPos.z == 25);
		cam.StartOnAngry();
		Assert.Contains("camera follows P_Angry 0", Play("wait 4", "look"));
	}

	[Fact]
	public void EscapePausesUntilEscapeOrResumeAndQuitOpensTheMenu()
	{
		C_TestGame.Start("Scene_Game");
		Play("wait 1", "press escape");
		Assert.NotNull(Go("Options-Resume"));
		// While paused, a 2 s wait moves Time.time by less than 0.01.
		float t = Time.time;
		Play("wait 2");
		Assert.True(Time.time - t < 0.01f);
		Play("press escape");
		Assert.Null(Go("Options_Panel"));
		Assert.Equal(1, Time.timeScale);
		Play("press escape", "tap Options-Resume");
		Assert.Null(Go("Options_Panel"));
		Assert.Equal(1, Time.timeScale);
		// Quit loads the menu with timeScale back at 1, so the menu does not start paused.
		Play("press escape", "tap Options-Quit");
		Assert.Equal("Scene_Menu", Engine.m_LoadedScene);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void HelpTurnsFiveSkillsAPageOverThreePages()
	{
		C_TestGame.Start("Scene_Game");
		string s = Play("tap Help-Button", "look");
		Assert.Contains("text Help-Skill1-Text: \"SWEEP", s);
		Assert.Contains("control Help-Skill5-Icon state 6", s);
		Assert.Contains("control Help-Page-Number state 0", s);
		// Three Next taps from page 0 stop at the last page (2), which shows only three skills, so
		// paging does not wrap.
		s = Play("tap Help-Next", "tap Help-Next", "tap Help-Next", "look");
		Assert.Contains("text Help-Skill3-Text: \"FIX 'EM UP", s);
		Assert.Contains("control Help-Skill3-Icon state 14", s);
		Assert.DoesNotContain("Help-Skill4", s);
		Assert.Contains("control Help-Page-Number state 2", s);
		s = Play("tap Help-Prev", "look");
		Assert.Contains("control Help-Skill1-Icon state 7", s);
		Assert.Contains("control Help-Page-Number state 1", s);
		// Close hides every help control. Reopening starts again at page 0, and a second tap on
		// Help-Button closes it.
		Assert.DoesNotContain("control Help-", Play("tap Help-Close", "look"));
		Assert.Contains("control Help-Page-Number state 0", Play("tap Help-Button", "look"));
		Assert.DoesNotContain("control Help-", Play("tap Help-Button", "look"));
	}

	[Fact]
	public void SelectedBuildingShowsItsDescriptionSkillHintAndChoices()
	{
		C_TestGame.Start("Scene_Game");
		// Panning right for 2 s brings the building at (25, 15) into view before it is clicked.
		string s = Play("wait 1", "hold Horizontal 2", "click P_Building 162 at 25 15", "look");
		Assert.Contains("text Build-Panel-Text: \"GRUMPY GUY", s);
		Assert.Contains("control Skill-Needed state 10", s);
		Assert.Contains("text Hint-Text: \"Hint:", s);
		Assert.Contains("gui label \"GRUMPY GUY", s);
		Assert.Contains("gui texture \"[Tooltip arrow head]\"", s);
		// The button turns to "show" at once, but the label and arrow go only on the next pass,
		// after 0.1 s.
		Assert.Contains("gui button \"show\"", Play("button hide", "look"));
		s = Play("wait 0.1", "look");
		Assert.DoesNotContain("gui label \"GRUMPY GUY", s);
		Assert.DoesNotContain("[Tooltip arrow", s);
		Assert.Contains("gui label \"GRUMPY GUY", Play("button show", "wait 0.1", "look"));

		// The old building panel: a cleaned 2x2 site offers its two choices (swept once the Angry has attention).
		s = Play("wait 15", "hold zoom out 1", "click P_Angry 1", "press Focus", "wait 0.95", "press 1", "rclick P_Building 130 at 16 15", "wait 12",
			"click P_Building 131 at 16 15", "look");
		Assert.Contains("gui label \"BUILD CHOICE POPUP\"", s);
		Assert.Contains("Option 1 / 1-ART+art", s);
		s = Play("button Select1", "wait 0.1", "look");
		Assert.Contains("gui label \"Staff Requirements\"", s);
		Assert.Contains("text Build-Panel-Text: \"ART GALLERY", s);
	}

	[Fact]
	public void BarsAndOldPanelsShowTheAngriesAndAnswerTheirButtons()
	{
		C_TestGame.Start("Scene_Game");
		string s = Play("wait 1", "look");
		C_AngryActions a0 = Go("P_Angry 0").GetComponent<C_AngryActions>();
		// The portrait state falls in 0–5 for the first focus and in 6–11 after switching to
		// P_Angry 2.
		Assert.InRange(Go("SkillBar-Portrait").GetComponent<UIStateToggleBtn>().StateNum, 0, 5);
		Assert.Contains("control SkillBar-Button1 state 1", s);
		// The meter's width is m_AttentionSpan × 2.6, checked to one decimal.
		Assert.Equal(a0.m_AttentionSpan * 2.6f, Go("SkillBar-Meter").transform.localScale.x, 1);
		Assert.Contains("control P_SidebarIcon 0 state 3, mark 1", s);
		Assert.Contains("control P_SidebarIcon 2 state 4, mark 2", s);
		Assert.Contains("control P_SidebarIcon 4 state 1, mark 2", s);
		// Hovering an icon sets its mark to 0; moving the mouse away brings mark 2 back.
		Assert.Contains("control P_SidebarIcon 2 state 4, mark 0", Play("hover P_SidebarIcon 2", "look"));
		Assert.Contains("control P_SidebarIcon 2 state 4, mark 2", Play("mouse 500 300", "look"));
		Assert.Contains("gui texture \"[Tooltip]\"\ngui label \"skill slot \"", Play("mouse 500 40", "look"));

		// The skill bar answers for the Angry chosen on the side bar.
		s = Play("tap P_SidebarIcon 2", "press 1", "wait 0.1", "look");
		Assert.Contains("focus: P_Angry 2", s);
		Assert.Contains("gui label \"Social\"", s);
		Assert.InRange(Go("SkillBar-Portrait").GetComponent<UIStateToggleBtn>().StateNum, 6, 11);
		Assert.Contains("control SkillBar-State1 state 1", s);

		// The old side bar, HUD and map panel.
		Assert.Contains("focus: P_Angry 3", Play("button [Staff 2]", "look"));
		Play("button skill slot");
		// The old skill slot button sets m_UsingSkill to 1 on the focused Angry.
		Assert.Equal(1, Go("P_Angry 3").GetComponent<C_AngryActions>().m_UsingSkill);
		Assert.Contains("camera follows nothing", Play("hold Vertical 1", "look"));
		Assert.Contains("camera follows P_Angry 3", Play("button Focus on angry", "look"));
		Assert.Contains("gui selected \" Social \"", Play("button Social", "look"));
	}

	[Fact]
	public void EmotesEffectsAndSoundsComeAndGo()
	{
		C_TestGame.Start("Scene_Game");
		Audio.m_Log.Clear();
		string s = Play("wait 3.5", "click P_Angry 1", "wait 0.5", "click P_Angry 0");
		// Splitting on the emote gives one piece after each match, so a single piece after [1..]
		// means exactly one Hello from the two clicks.
		Assert.Single(s.Split("emote \"Hello\"")[1..]);
		GameObject hello = Go("P_TextEmoteManager").transform.Find("P_Emote Hello").gameObject;
		float y = hello.transform.position.y;
		Play("wait 1");
		// Alpha is sampled at 1 s. By 2 s the emote has risen more than 0.9 and faded by more than
		// 0.4, and by 3.1 s it is destroyed.
		float alpha = hello.renderer.material.m_Colors["_Color"].a;
		Play("wait 1");
		Assert.True(hello.transform.position.y > y + 0.9f);
		Assert.True(hello.renderer.material.m_Colors["_Color"].a < alpha - 0.4f);
		Play("wait 1.1");
		Assert.True(hello == null);
		Assert.Contains("emote \"Hello\"", Play("click P_Angry 1"));
		Assert.Contains("P_SoundManager: Global sound 0", Audio.m_Log);
		Assert.Contains(Audio.m_Log, l => l.StartsWith("P_Angry 1: Voice"));
		Assert.Contains(Audio.m_Log, l => l.StartsWith("P_AngryHulk: Hulk voice"));

		Transform fx = null;
		// Polls up to 30 s for the first effect under C_FXManager. Each effect is expected gone
		// 2.1 s after it is found.
		for (int i = 0; i < 60 && fx == null; i++)
		{
			Play("wait 0.5");
			if (C_FXManager.m_Instance.transform.childCount > 0) fx = C_FXManager.m_Instance.transform.GetChild(0);
		}
		Assert.NotNull(fx);
		Play("wait 2.1");
		Assert.True(fx.gameObject == null);
	}

	[Fact]
	public void CrosshairLineRingBarAndCrowdFollowTheGame()
	{
		C_TestGame.Start("Scene_Game");
		Assert.Contains("crosshair at 200 600", Play("mouse 200 600", "look"));
		Mesh line = Go("P_DrawLine").GetComponent<MeshFilter>().mesh;
		Assert.Equal(12, line.vertices.Length);
		// Each quad's six corners are drawn, and the last point (10, 10) is reached.
		Assert.Equal(System.Linq.Enumerable.Range(0, 12), line.triangles);
		Assert.Contains(line.vertices, v => Vector3.Distance(v, new Vector3(10, 0, 10)) < 1.01f);

		GameObject a0 = Go("P_Angry 0");
		C_AngryActions act = a0.GetComponent<C_AngryActions>();
		Renderer bar = a0.transform.Find("P_Bar").renderer;
		Assert.True(bar.enabled);
		// The offset is half the missing attention: a span of 0.6 gives (1 − 0.6) / 2 = 0.2.
		Assert.Equal((1 - act.m_AttentionSpan) / 2, bar.material.m_Offsets["_MainTex"].x, 3);
		Assert.False(Go("P_Angry 4").transform.Find("P_Bar").renderer.enabled);

		// P_Angry 0 learns the musical skill and plays to P_Angry 1: the ring grows and turns.
		a0.SendMessage("SkillPickup", Object.Instantiate(C_Map.m_Instance.P_SkillBooks[1], a0.transform.position, Quaternion.identity));
		// The SkillPickup message hands over a new instance of P_SkillBooks[1], teaching the skill
		// without a walk to a book.
		Transform ring = a0.transform.Find("P_AOE");
		// The ring starts at scale 0 and reaches 3 within 4.5 s of playing to P_Angry 1.
		Assert.Equal(0, ring.localScale.x);
		Play("press 2", "rclick P_Angry 1", "wait 4.5");
		Assert.Equal(3, ring.localScale.x);
		float turned = ring.eulerAngles.y;
		Play("wait 1");
		Assert.True(ring.eulerAngles.y > turned);

		// The grumpy crowd changes its animations and grumbles.
		C_SocialBlockAnim crowd = Go("P_Building 162 at 25 15").GetComponent<C_SocialBlockAnim>();
		HashSet<string> anims = new HashSet<string>();
		string s = "";
		// Thirty seconds sampled every 2 s: at least three distinct animations must be seen, and
		// at least one grumble emote at x 25.5.
		for (int i = 0; i < 15; i++) { s += Play("wait 2"); anims.Add(crowd.m_CurrentAnim); }
		Assert.True(anims.Count >= 3);
		Assert.Matches("emote \"(Grrr|Bah|Argh|Grumble|Why\\?)!+\" at \\(25.5", s);
	}
}
