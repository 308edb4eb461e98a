using UnityEngine;
using Xunit;

// Build sites, staffing, Map1's tower part and the score, played through the host as a player types them.
public class C_BuildingJobsTests
{
	const string Site = "P_Building 131 at 16 15";

	static GameObject At(int x, int z) { return C_Map.m_Instance.m_BuildingGrid[z * C_Map.m_Instance.m_MapWidth + x]; }
	static C_BuildingStaffable Staffable(int x, int z) { return At(x, z).GetComponent<C_BuildingStaffable>(); }
	static C_AngryActions Angry(string name) { return GameObject.Find(name).GetComponent<C_AngryActions>(); }

	// Attention built up and the camera zoomed out, the social Angry sweeps the ruined 2x2 site 205 at (16,15)
	// (options 1 and 7) and the site is selected.
	static string SweepSite()
	{
		C_TestGame.Start("Scene_Game");
		return C_TestGame.Play("wait 16", "hold zoom out 1", "click P_Angry 2", "press Focus", "wait 0.95", "press 1", "rclick P_Building 130 at 16 15", "wait 5",
			"click " + Site, "wait 0.1");
	}

	// Selects an Angry, lets the camera settle on it and sends it to the site.
	static string Staff(int angry, string wait) { return C_TestGame.Play("click P_Angry " + angry, "press Focus", "wait 0.95", "rclick " + Site, "wait " + wait); }

	[Fact]
	public void SiteSweptChosenAndStaffed_BecomesSkillBuildingThatPutsOutItsBook()
	{
		Assert.Contains("emote \"What's This!\"", SweepSite());
		string popup = C_TestGame.Play("look");
		Assert.Contains("text Build-Options-Top-Text: \"ART GALLERY", popup);
		Assert.Contains("text Build-Options-Bottom-Text: \"DIY STORE", popup);
		Assert.Contains("control Build-Top-But1 state 3", popup);
		Assert.Contains("control Build-Bot-But1 state 5", popup);
		Assert.Contains("control Skill-Top state 12", popup);
		Assert.Contains("control Skill-Bottom state 14", popup);

		C_TestGame.Play("tap Build-Choose-Top");
		C_BuildingStaffable s = Staffable(16, 15);
		Assert.Equal(176, s.m_TargetBuilding);
		Assert.Equal(1, s.m_StaffRequirements[0].m_Archetype);
		Assert.Equal(1, s.m_StaffRequirements[1].m_Archetype);

		Staff(1, "4");
		Assert.True(Angry("P_Angry 1").m_InsideBuilding);
		string built = Staff(0, "8");
		Assert.Contains("emote \"People!\"", built);
		Assert.Equal(2, built.Split("emote \"I'm new!\"").Length - 1);
		Assert.Equal(176, At(16, 15).GetComponent<C_BuildingInfo>().m_BuildingID);
		Assert.Null(GameObject.Find("P_Angry 0"));
		Assert.Null(GameObject.Find("P_Angry 1"));
		Assert.Null(GameObject.Find("Build-Cancel"));

		// Its book lies at the door; once taken, another comes a few seconds later.
		GameObject book = GameObject.Find("P_SkillBook 12(Clone)");
		Assert.NotNull(book);
		Assert.True(Vector3.Distance(book.transform.position, new Vector3(17, 0.8f, 14.5f)) < 0.1f);
		Object.Destroy(book);
		C_TestGame.Play("wait 3");
		Assert.Null(GameObject.Find("P_SkillBook 12(Clone)"));
		C_TestGame.Play("wait 3");
		Assert.NotNull(GameObject.Find("P_SkillBook 12(Clone)"));
	}

	[Fact]
	public void StaffSlotTapSendsItsAngryOut_CancelSendsAllOutAndUndoesTheChoice()
	{
		SweepSite();
		C_TestGame.Play("button Select2");
		C_BuildingStaffable s = Staffable(16, 15);
		Assert.Equal(179, s.m_TargetBuilding);
		Staff(3, "3");
		string panel = C_TestGame.Play("click " + Site, "wait 0.1", "look");
		Assert.True(Angry("P_Angry 3").m_InsideBuilding);
		Assert.Contains("control Build-Button1 state 5", panel);
		Assert.Contains("control Build-Button2 state 0", panel);

		C_TestGame.Play("hover Build-Button2");
		Assert.Equal(1, C_GUI_BuildManager.m_Instance.m_Rollover);
		panel = C_TestGame.Play("tap Build-Button1", "wait 0.1", "look");
		Assert.False(Angry("P_Angry 3").m_InsideBuilding);
		Assert.Null(s.m_StaffTeam[0]);
		Assert.Contains("control Build-Button1 state 2", panel);

		Staff(1, "5");
		Assert.True(Angry("P_Angry 1").m_InsideBuilding);
		panel = C_TestGame.Play("tap Build-Cancel", "wait 0.1", "look");
		Assert.False(Angry("P_Angry 1").m_InsideBuilding);
		Assert.Equal(-1, s.m_WhichBuildOption);
		Assert.Contains("gui button \"Select1\"", panel);
		Assert.Contains("text Build-Options-Top-Text", panel);
	}

	[Fact]
	public void StaffingTurnsAwayAnArchetypeNoSlotNeeds_AndEveryoneOnceTheChoiceIsUndone()
	{
		SweepSite();
		// The art gallery wants two art Angries: the physical one stays out.
		C_TestGame.Play("tap Build-Choose-Top");
		Staff(3, "3");
		Assert.False(Angry("P_Angry 3").m_InsideBuilding);
		// Cancelled, the site keeps its old slots but takes nobody, art Angries included.
		C_TestGame.Play("click " + Site, "tap Build-Cancel");
		Staff(1, "5");
		Assert.False(Angry("P_Angry 1").m_InsideBuilding);
		Assert.Null(Staffable(16, 15).m_StaffTeam[0]);
	}

	[Fact]
	public void TowerPartSweptAndStaffed_CompletesMap1()
	{
		C_TestGame.Start("Scene_Game");
		Assert.Contains("emote \"FIXED!\"", C_TestGame.Play("wait 15", "hold zoom out 1", "click P_Angry 1", "press Focus", "wait 0.95", "press 1", "rclick P_Building 240 at 13 21", "wait 16"));
		C_BuildingStaffable s = Staffable(13, 21);
		Assert.Equal(241, s.GetComponent<C_BuildingInfo>().m_BuildingID);
		Assert.Equal(4, s.m_StaffSize);

		string won = "";
		foreach (int i in new int[] { 1, 0, 2, 3 }) won += C_TestGame.Play("click P_Angry " + i, "press Focus", "wait 0.95", "rclick P_Building 241 at 13 21");
		won += C_TestGame.Play("wait 10");
		Assert.Contains("emote \"People!\"", won);
		Assert.Equal(242, At(13, 21).GetComponent<C_BuildingInfo>().m_BuildingID);
		Assert.True(C_Camera.m_Instance.m_VictorySpin > 0);
		float angle = C_Camera.m_Instance.m_ViewAngle.x;
		C_TestGame.Play("wait 10");
		Assert.NotEqual(angle, C_Camera.m_Instance.m_ViewAngle.x);
		Assert.True(C_Camera.m_Instance.GetComponent<C_Fade>().m_Color.a > 0);
		Assert.Contains("scene Scene_LevelComplete", C_TestGame.Play("wait 12", "look"));
	}

	[Fact]
	public void ScoreShowsShareDone_GrowsWhenItChanges_AndGoesToPersist()
	{
		// From the menu, so C_Persist is there: the tutorial's ruined house is swept once attention has built up.
		C_TestGame.Start("Scene_Menu");
		C_TestGame.Play("wait 6", "press escape", "wait 15");
		SpriteText text = GameObject.Find("Score-Text").GetComponent<SpriteText>();
		int shown = (int)(100f - 100f * C_Map.m_Instance.m_CurrentScore / C_Map.m_Instance.m_PossibleScore);
		Assert.Equal("87%", text.Text);
		Assert.Equal(87, shown);
		Assert.Equal(1.5f, text.transform.localScale.x);
		C_TestGame.Play("press 1", "rclick P_Building 137 at 14 16");
		for (int i = 0; i < 300 && text.Text == "87%"; i++) C_TestGame.Play("wait 0.05");
		Assert.Equal("92%", text.Text);
		Assert.True(text.transform.localScale.x > 1.9f);
		Assert.Equal(92, C_Persist.m_Instance.m_PercentComplete);
		C_TestGame.Play("wait 1");
		Assert.Equal(1.5f, text.transform.localScale.x, 1);
	}
}
