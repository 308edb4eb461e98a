/*
 * Drives Scene_Game through typed input lines and checks what the Angries do: each test starts the
 * scene, feeds commands such as click, press, tap, rclick, hold and wait to C_TestGame.Play, then
 * asserts on the returned text (emotes, camera, focus) and on fields of C_AngryActions, C_Map and
 * the props. Scene objects are found by name, so every lookup has to follow C_TestGame.Start. Map
 * state is read as integer tile codes, and jobs are judged done when a tile's code changes. Waits
 * that depend on walking time are polled in 0.1-second steps with a bounded loop, so a stuck job
 * fails an assert instead of hanging.
 */
using UnityEngine;
using Xunit;

// The Angries' jobs on Map1, played with typed commands through the host.
public class C_AngryJobsTests
{
	/// <summary>
	/// Looks the Angry up by its object name, "P_Angry 3" for i = 3, so after an Angry is replaced
	/// its old name no longer resolves.
	/// </summary>
	static C_AngryActions A(int i) { return GameObject.Find("P_Angry " + i).GetComponent<C_AngryActions>(); }
	/// <summary>
	/// The city plan value is cast to int so asserts can compare tile codes directly, for example 4
	/// becoming 65 once a road is swept.
	/// </summary>
	static int Tile(int x, int z) { return (int)C_Map.m_Instance.m_CityPlanArray.Read(x, z); }
	/// <summary>
	/// Returns the text output of the lines played; tests append later outputs with += so that
	/// emotes from earlier steps are still searchable.
	/// </summary>
	static string Play(params string[] lines) { return C_TestGame.Play(lines); }

	[Fact]
	public void SelectAnAngryByClickSideBarIconOrOldSideBar()
	{
		C_TestGame.Start("Scene_Game");
		// Clicking an Angry selects it and shows its emote, but the camera stays free until Focus
		// is pressed.
		string o = Play("click P_Angry 1", "wait 1", "look");
		Assert.Contains("emote \"Hello\" at (13.5, 14.5)", o);
		Assert.Contains("camera follows nothing", o);
		Assert.Contains("camera follows P_Angry 1", Play("press Focus", "look"));
		Assert.True(A(1).m_PlayerFocus);
		Assert.False(A(0).m_PlayerFocus);
		// The sidebar icon moves focus from Angry 1 to Angry 4 and clears m_PlayerFocus on the one
		// before.
		o = Play("tap P_SidebarIcon 4", "wait 1", "look");
		Assert.Contains("emote \"Zzzz\" at (22.5, 17.5)", o);
		Assert.Contains("camera follows P_Angry 4", o);
		Assert.False(A(1).m_PlayerFocus);
		C_GUI_SideBar.m_Instance.HitButton(10);	// an empty icon, past the five Angries: nothing
		Assert.True(A(4).m_PlayerFocus);
		// The staff button labelled 1 selects P_Angry 2, so button labels here run one below the
		// Angry numbers.
		o = Play("button [Staff 1]", "wait 1", "look");
		Assert.Contains("emote \"Hello\" at (17.5, 14.5)", o);
		Assert.Contains("focus: P_Angry 2", o);
		Assert.Contains("camera follows P_Angry 2", o);
	}

	[Fact]
	public void ChooseASkillByKeySkillBarOrHud()
	{
		C_TestGame.Start("Scene_Game");
		C_AngryActions a = A(0);
		// Pressing the same key twice toggles: the first press sets m_UsingSkill to 1 and the
		// second returns it to -1, while key 2 leaves it at -1.
		Play("press 1");
		Assert.Equal(1, a.m_UsingSkill);
		Play("press 1");
		Assert.Equal(-1, a.m_UsingSkill);
		Play("press 2");
		Assert.Equal(-1, a.m_UsingSkill);
		Play("tap SkillBar-Button1");
		Assert.Equal(1, a.m_UsingSkill);
		Play("tap SkillBar-Button1");
		Assert.Equal(-1, a.m_UsingSkill);
		// After slot #1 is chosen, pressing slot #3 leaves m_UsingSkill at 1.
		Play("button skill slot #1", "button skill slot #3");
		Assert.Equal(1, a.m_UsingSkill);
		// Key n picks array index n - 1: with m_Skills[2] = 3, key 3 sets m_UsingSkill to 3 and
		// m_ActiveSkillSlot to 2.
		a.m_Skills[2] = 3;
		Play("press 3");
		Assert.Equal(3, a.m_UsingSkill);
		Assert.Equal(2, a.m_ActiveSkillSlot);
	}

	[Fact]
	public void SweepAndRepairQueuedRoadsRuinsAndTrees()
	{
		C_TestGame.Start("Scene_Game");
		string o = Play("wait 15", "press 1", "rclick P_Building 4 at 9 17", "rclick P_Building 1 at 9 16", "rclick P_Building 139 at 8 15",
			"tap P_SidebarIcon 3", "wait 2", "press 1", "rclick P_Building 122 at 22 21", "wait 0.1");
		// Right-clicks with a skill chosen queue jobs, so Angry 0 holds the three targets given to
		// it and Angry 3 holds one.
		Assert.Equal(3, A(0).m_StackTotal);
		Assert.Equal(1, A(3).m_StackTotal);
		int score = C_Map.m_Instance.m_CurrentScore;
		// Polls for at most 80 steps of 0.1 s (8 s) until tile (9,17) reads 65; if that never
		// happens, the later asserts fail rather than the test hanging.
		for (int i = 0; i < 80 && Tile(9, 17) != 65; i++) o += Play("wait 0.1");
		// One more tick is needed before the score goes up by exactly 1 for the first finished
		// job.
		o += Play("wait 0.1");
		Assert.Equal(score + 1, C_Map.m_Instance.m_CurrentScore);
		// Up to 100 ticks (10 s) for the wall-sweeping loop to start on the third queued target.
		for (int i = 0; i < 100 && !A(0).m_pC_AngryAnim.IsPlaying("sweepwallloop"); i++) o += Play("wait 0.1");
		Assert.Equal("P_Wall", A(0).m_pC_AngryAnim.m_pProp.name);	// the broom of the roads is put away
		o += Play("wait 10");
		// All four jobs are done after 10 s: codes 4 and 1 become 65, 139 becomes 140, and 122
		// becomes 123.
		Assert.Equal(65, Tile(9, 17));
		Assert.Equal(65, Tile(9, 16));
		Assert.Equal(140, Tile(8, 15));
		Assert.Equal(123, Tile(22, 21));
		Assert.Contains("emote \"FIXED!\" at (8.5", o);
		// A skill book appears centred on the swept tile (9,17), at height 0.8.
		Assert.Equal(new Vector3(9.5f, 0.8f, 17.5f), GameObject.Find("P_SkillBook 4").transform.position);
	}

	[Fact]
	public void PickUpBooksIntoFreeSlotsAndSwapProps()
	{
		C_TestGame.Start("Scene_Game");
		C_AngryActions a = A(2);
		Play("tap P_SidebarIcon 2", "wait 2");
		C_Map.m_Instance.DropSkill(16, 13, 4);
		string o = Play("wait 0.1", "rclick P_SkillBook 4", "wait 4");
		// Book 4 fills the first free slot, the -1 at index 1, and the book object is removed.
		Assert.Equal(new int[] { 1, 4, -1 }, a.m_Skills);
		Assert.Null(GameObject.Find("P_SkillBook 4"));
		// Another archetype's book, a known one, and one with no free slot: "No", and the book stays.
		foreach (int book in new int[] { 3, 4, 10 })
		{
			// Filling the last slot with 7 before book 10 leaves no free slot, so that pickup is
			// refused.
			if (book == 10) a.m_Skills[2] = 7;
			C_Map.m_Instance.DropSkill(17, 13, book);
			o += Play("wait 0.1", "rclick P_SkillBook " + book, "wait 4");
			Assert.Null(a.m_TargetSkillBook);
			Assert.NotNull(GameObject.Find("P_SkillBook " + book));
			// Each refused book is removed by the test so that the next drop at (17,13) is the
			// only book there.
			Object.Destroy(GameObject.Find("P_SkillBook " + book));
		}
		Assert.Equal(new int[] { 1, 4, 7 }, a.m_Skills);
		Assert.Contains("emote \"Ooh!\"", o);
		Assert.Contains("emote \"No\"", o);
		// Each with a skill chosen that wants a building (12, 14, 9): the skill is dropped there.
		a.m_Skills[2] = 12;
		C_PropsManager.m_Instance.DropHat(16.5f, 13.5f, 0);
		Play("wait 0.1", "press 3", "rclick P_Hat 0", "wait 4");
		// The hat is worn as prop 0 and removed from the ground.
		Assert.Equal(0, a.m_pC_AngryProps.m_HatProp);
		Assert.Null(GameObject.Find("P_Hat 0"));
		a.m_Skills[2] = 14;
		C_PropsManager.m_Instance.DropHat(17.5f, 13.5f, 2);
		Play("wait 0.1", "press 3", "rclick P_Hat 2", "wait 4");
		Assert.Equal(2, a.m_pC_AngryProps.m_HatProp);
		// Picking up hat 2 swaps it: hat 0 is put down where hat 2 lay, at (17.5, 0.8, 13.5).
		Assert.Equal(new Vector3(17.5f, 0.8f, 13.5f), GameObject.Find("P_Hat 0").transform.position);
		a.m_Skills[2] = 9;
		C_PropsManager.m_Instance.DropHat(16.5f, 13.5f, 1);
		Play("wait 0.1", "press 3", "rclick P_Hat 1", "wait 4");
		Assert.Equal(1, a.m_pC_AngryProps.m_HatProp);
		// After the third hat, with skill 9 chosen, the chosen skill is cleared to -1.
		Assert.Equal(-1, a.m_UsingSkill);
	}

	[Fact]
	public void PerformRaisesHappinessWakesSleepersDancesAndSpeeds()
	{
		C_TestGame.Start("Scene_Game");
		C_AngryActions a = A(3);
		a.m_Skills[1] = 5;
		a.m_Skills[2] = 8;
		Play("hold zoom out 1", "click P_Angry 3", "press Focus", "wait 0.95", "press 3", "rclick P_Building 32 at 18 14", "wait 2");
		// The perform job reaches its target, raises the happiness at (18,14) above 0.9, and makes
		// Angry 2 stop walking and breakdance.
		Assert.Equal(1, a.m_AtTargetLocation);
		Assert.True(C_Map.m_Instance.m_HappyArray.Read(18, 14) > 0.9f);
		Assert.True(A(2).m_pC_AngryAnim.IsPlaying("breakdance"));
		Assert.Equal(0, A(2).m_pC_AngryMover.m_IsWalking);
		// After 9 more seconds the skill has ended and Angry 4 is asleep, ready for the wake-up
		// below.
		Play("wait 9");
		Assert.Equal(-1, a.m_UsingSkill);
		Assert.True(A(4).m_Asleep);
		// Skill 5 in slot 2 used near building 65 at (22,16) wakes Angry 4, who says "Yay!" at
		// (22.5, 17.5).
		string o = Play("press 2", "hold Horizontal 0.5", "rclick P_Building 65 at 22 16", "wait 5");
		Assert.Contains("emote \"Yay!\" at (22.5, 17.5)", o);
		Assert.False(A(4).m_Asleep);
		C_AngryActions s = A(2);
		s.m_Skills[1] = 7;
		Play("click P_Angry 2", "press Focus", "wait 0.95", "press 2", "rclick P_Building 65 at 14 14", "wait 0.5");
		// Skill 7 doubles the walking speed from 1.5 to 3.0 while it lasts; after 5 s the speed is
		// back to 1.5.
		Assert.Equal(3.0f, s.m_pC_AngryMover.m_NormalAngrySpeed);
		Play("wait 5");
		Assert.Equal(1.5f, s.m_pC_AngryMover.m_NormalAngrySpeed);
	}

	[Fact]
	public void ClearBlocksWithTheirSkillsAndReachTheBranch()
	{
		C_TestGame.Start("Scene_Game");
		C_WayPointMaster g = GameObject.Find("P_PathFinder").GetComponent<C_WayPointMaster>();
		Vector3 branch = new Vector3(6.5f, 0.5f, 18.5f);
		// FindPath gives 0 while block 161 at (6,15) stands between Angry 0 and the branch, and 1
		// once the block is cleared to 65.
		Assert.Equal(0, g.FindPath(A(0).transform.position, branch));
		A(0).m_Skills[1] = 9;
		string o = Play("rclick P_Building 161 at 6 15");
		// A right-click with no skill chosen only gives a hint naming the skill the block needs,
		// here icon 9.
		Assert.Contains("emote \"Try Using\" at (6.5, 15.5) with skill icon 9", o);
		Play("press 2", "rclick P_Building 161 at 6 15", "wait 8");
		Assert.Equal(65, Tile(6, 15));
		Assert.Equal(1, g.FindPath(A(0).transform.position, branch));
		Play("press 1", "hold Vertical 0.3", "rclick P_Building 1 at 6 17", "wait 6");
		Assert.Equal(65, Tile(6, 17));
		// The social Angry puts on the hat of the road at (9,19).
		Play("hold zoom out 1", "tap P_SidebarIcon 2", "press 1", "rclick P_Building 8 at 9 19", "wait 15",
			"hold e 3", "rclick P_Hat 0", "wait 4", "hold q 3");
		Assert.Equal(0, A(2).m_pC_AngryProps.m_HatProp);
		// The grumpy crowd wants skill 10, not the demolition of skill 11.
		A(3).m_Skills[1] = 11;
		A(2).m_Skills[1] = 10;
		Play("tap P_SidebarIcon 3", "press 2", "hold Horizontal 1", "rclick P_Building 162 at 25 15", "wait 12");
		// Skill 11 leaves building 162 unchanged; only skill 10 clears it to 65.
		Assert.Equal(162, Tile(25, 15));
		Play("tap P_SidebarIcon 2", "press 2", "hold Horizontal 2.5", "rclick P_Building 162 at 25 15", "wait 20");
		Assert.Equal(65, Tile(25, 15));
		// Behind it, the first hat road's hat is swapped for the one worn, which lies on the road.
		Play("press 1", "rclick P_Building 8 at 25 17", "wait 8", "press Focus", "wait 1", "rclick P_Hat 2", "wait 4");
		Assert.Equal(2, A(2).m_pC_AngryProps.m_HatProp);
		// Hat 0, which was being worn, now lies on the road tile (25,17) at height 0.8.
		Assert.Equal(new Vector3(25.5f, 0.8f, 17.5f), GameObject.Find("P_Hat 0").transform.position);
	}

	[Fact]
	public void DecorateTexturedBuildingsAndFixTheFountainTellyboxAndStatue()
	{
		C_TestGame.Start("Scene_Game");
		A(0).m_Skills[1] = 12;
		Play("press 2", "rclick P_Building 140 at 11 15", "wait 6");
		// The painted texture's name starts with "Building 140 paint", and the chosen skill 12
		// stays chosen after one use.
		Assert.StartsWith("Building 140 paint", GameObject.Find("P_Building 140 at 11 15").renderer.material.mainTexture.name);
		Assert.Equal(12, A(0).m_UsingSkill);
		Play("rclick P_Building 65 at 10 14", "wait 1");
		// Right-clicking a building with code 65 clears the chosen skill and leaves that building
		// untextured.
		Assert.Equal(-1, A(0).m_UsingSkill);
		Assert.Null(GameObject.Find("P_Building 65 at 10 14").renderer.material.mainTexture);
		A(3).m_Skills[1] = 14;
		Play("hold zoom out 1", "click P_Angry 3", "press Focus", "wait 0.95", "press 2", "rclick P_Building 114 at 18 15", "wait 8");
		Assert.Equal(115, Tile(18, 15));
		// The tellybox and the statue facing the lanes on the north street.
		Play("press Focus", "press 2", "rclick P_Building 116 at 9 21", "wait 18", "press 2", "rclick P_Building 118 at 12 21", "wait 14");
		// Each repair moves the tile code up by one: 116 becomes 117 and 118 becomes 119.
		Assert.Equal(117, Tile(9, 21));
		Assert.Equal(119, Tile(12, 21));
	}

	[Fact]
	public void MoodFollowsTheMapAttentionRunsOutAndLeaversAreReplaced()
	{
		C_TestGame.Start("Scene_Game");
		C_AngryActions a = A(0);
		string o = Play("press 1", "rclick P_Building 1 at 9 16", "rclick P_Building 139 at 8 15");
		// Polls for up to 4 s until m_UsingSkill reads 2, then checks that the attention span
		// shrinks while the job runs.
		for (int i = 0; i < 40 && a.m_UsingSkill != 2; i++) o += Play("wait 0.1");
		float before = a.m_AttentionSpan;
		o += Play("wait 0.5");
		Assert.True(a.m_AttentionSpan < before);
		// Up to 6 s of further work until the Angry gives up with "Bored now!"; clicking it then
		// shows "Grr off home".
		for (int i = 0; i < 60 && !a.m_FugueState; i++) o += Play("wait 0.1");
		Assert.Contains("emote \"Bored now!\"", o);
		Assert.Contains("emote \"Grr off home\"", Play("click P_Angry 0"));
		Play("wait 2");
		// Angry 1's happiness matches the map happiness at (13,14) to 2 decimal places, the
		// precision argument of xUnit's Assert.Equal.
		Assert.Equal(C_Map.m_Instance.m_HappyArray.Read(13, 14), A(1).m_Happiness, 2);
		Assert.False(a.m_FugueState);
		// Out of fugue, Angry 0 has gone back to within 0.5 of (10.5, 0.5, 14.5), and its
		// attention span grows again while resting.
		Assert.True(Vector3.Distance(a.transform.position, new Vector3(10.5f, 0.5f, 14.5f)) < 0.5f);
		before = a.m_AttentionSpan;
		Play("wait 2");
		Assert.True(a.m_AttentionSpan > before);
		A(3).m_ClearMe = true;
		o = Play("wait 0.1");
		Assert.Contains("emote \"I'm new!\" at (12.5", o);
		Assert.Equal(5, C_AngryManager.m_Instance.m_AngryList.Count);
		Assert.Null(GameObject.Find("P_Angry 3"));
	}
}
