using UnityEngine;
using Xunit;

// Map1's tea and rubble routes, played from the start with typed commands only, as a player gives them.
public class C_MapRoutesTests
{
	/// <summary>
	/// The building grid is row-major: index = z * width + x.
	/// </summary>
	static GameObject At(int x, int z) { return C_Map.m_Instance.m_BuildingGrid[z * C_Map.m_Instance.m_MapWidth + x]; }
	static int Id(int x, int z) { return At(x, z).GetComponent<C_BuildingInfo>().m_BuildingID; }

	[Fact]
	public void SocialSleeperWokenCafeTeaTurnsHulkPhysical_ThenDemolitionHireClearsRubble163()
	{
		// Each wait lets the previous walk, sweep or pickup finish before the next command is
		// given.
		C_TestGame.Start("Scene_Game");
		// The social Angry sweeps book 4 (chat) out of the road, learns it and chats beside the social sleeper.
		string o = C_TestGame.Play("wait 16", "hold zoom out 1", "click P_Angry 2", "press Focus", "wait 0.95", "hold -Horizontal 1.3", "press 1",
			"rclick P_Building 4 at 9 17", "wait 18", "hold e 3", "rclick P_SkillBook 4", "wait 4", "hold q 3", "hold Horizontal 2.2",
			"press 2", "rclick P_Building 65 at 22 16",
			// Meanwhile the physical Angry sweeps the south site (garden supplies / old cafe).
			"click P_Angry 3", "press Focus", "wait 0.95", "press 1", "rclick P_Building 130 at 19 9", "wait 15");
		Assert.Contains("emote \"Yay!\" at (22.5, 17.5)", o);
		C_AngryActions sleeper = GameObject.Find("P_Angry 4").GetComponent<C_AngryActions>();
		Assert.False(sleeper.m_Asleep);
		Assert.Equal(2, sleeper.m_Archetype);
		// The two social Angries staff the old cafe.
		o = C_TestGame.Play("hold e 3", "click P_Building 131 at 19 9", "wait 0.1", "look");
		Assert.Contains("text Build-Options-Bottom-Text: \"THE OLD CAFE", o);
		C_TestGame.Play("tap Build-Choose-Bottom", "hold q 3", "click P_Angry 2", "press Focus", "wait 0.95", "rclick P_Building 131 at 19 9",
			"tap P_SidebarIcon 4", "wait 1", "rclick P_Building 131 at 19 9", "wait 20");
		// Once staffed, the site's building id turns from 131 to 183.
		Assert.Equal(183, Id(19, 9));
		// The physical Angry sweeps the north site; a new social Angry takes the cafe's book 13 and serves the hulk.
		o = C_TestGame.Play("click P_Angry 3", "press Focus", "wait 0.95", "rclick P_Building 130 at 19 21", "wait 15", "tap P_SidebarIcon 3", "wait 1",
			"hold Horizontal 1", "rclick P_SkillBook 13(Clone)", "wait 12", "press 2", "hold -Horizontal 1", "rclick P_AngryHulk", "wait 22");
		Assert.Contains("emote \"Mmm, tea.\"", o);
		Assert.Null(GameObject.Find("P_AngryHulk"));
		// Angries are appended in order of arrival, so the one born of the hulk is at index 5.
		GameObject born = C_AngryManager.m_Instance.m_AngryList[5];
		Assert.Equal(3, born.GetComponent<C_AngryActions>().m_Archetype);
		// The two physical Angries, one of them the hulk, staff the demolition hire; its book 11 clears the rubble.
		o = C_TestGame.Play("tap P_SidebarIcon 2", "wait 1", "hold e 3", "click P_Building 131 at 19 21", "wait 0.1", "look");
		Assert.Contains("text Build-Options-Bottom-Text: \"DEMOLITION HIRE", o);
		C_TestGame.Play("tap Build-Choose-Bottom", "rclick P_Building 131 at 19 21", "hold q 3", "tap P_SidebarIcon 5", "wait 1",
			"rclick P_Building 131 at 19 21", "wait 20");
		// An Angry that goes in to staff a building is destroyed.
		Assert.True(born == null, "the hulk's Angry did not go in");
		Assert.Equal(181, Id(19, 21));
		// Rubble 163 at (10, 21) must turn into the tidy road 65 once book 11 is used on it.
		Assert.Equal(163, (int)C_Map.m_Instance.m_CityPlanArray.Read(10, 21));
		C_TestGame.Play("tap P_SidebarIcon 4", "wait 1", "hold Horizontal 1", "rclick P_SkillBook 11(Clone)", "wait 12", "press 2",
			"rclick P_Building 163 at 10 21", "wait 15");
		Assert.Equal(65, (int)C_Map.m_Instance.m_CityPlanArray.Read(10, 21));
		// The branch behind it is open: the demolisher sweeps book 5 out of its road and learns it.
		C_AngryActions d = C_AngryManager.m_Instance.m_AngryList[4].GetComponent<C_AngryActions>();
		C_TestGame.Play("press 1", "rclick P_Building 5 at 10 23", "wait 10", "rclick P_Building 1 at 10 24", "wait 5", "rclick P_SkillBook 5", "wait 4");
		// Books fill the slots in order of learning.
		Assert.Equal(new int[] { 1, 11, 5 }, d.m_Skills);
	}
}
