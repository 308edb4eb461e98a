using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Map1's new north-west site played from the start with typed commands only: a skill building's book performed.
public class C_PerformRoutesTests
{
	/// <summary>
	/// The building grid is row-major: index = z * width + x.
	/// </summary>
	static int Id(int x, int z) { return C_Map.m_Instance.m_BuildingGrid[z * C_Map.m_Instance.m_MapWidth + x].GetComponent<C_BuildingInfo>().m_BuildingID; }

	[Fact]
	public void MusicEmporiumBook6PlayedOnTheRoad_AngriesNearStopAndDanceAlong()
	{
		C_TestGame.Start("Scene_Game");
		// An art Angry sweeps the site (music emporium / angry gym); it and the social Angry staff the music emporium.
		C_TestGame.Play("wait 15", "hold zoom out 1", "click P_Angry 1", "press Focus", "wait 0.95", "press 1", "rclick P_Building 130 at 7 21", "wait 30");
		Assert.Equal(131, Id(7, 21));
		string o = C_TestGame.Play("click P_Building 131 at 7 21", "wait 0.1", "look");
		Assert.Contains("text Build-Options-Top-Text: \"MUSIC EMPORIUM", o);
		C_TestGame.Play("tap Build-Choose-Top", "rclick P_Building 131 at 7 21", "wait 1", "tap P_SidebarIcon 2", "wait 1",
			"rclick P_Building 131 at 7 21", "wait 12");
		Assert.Equal(177, Id(7, 21));
		// The other art Angry takes its book 6 and plays it on the road by the two newcomers at the home.
		C_AngryActions a = GameObject.Find("P_Angry 0").GetComponent<C_AngryActions>();
		C_TestGame.Play("click P_Angry 0", "press Focus", "wait 0.95", "rclick P_SkillBook 6(Clone)", "wait 10");
		Assert.Equal(new int[] { 1, 6, -1 }, a.m_Skills);
		o = C_TestGame.Play("press 2", "wait 3", "rclick P_Building 65 at 12 14", "wait 10", "look");
		// The player stands at x 12.something and z 13.9, playing at speed 1.5 with book 6 in use.
		Assert.Matches("P_Angry 0 \\(archetype 1\\) at \\(12\\.[0-9], 13\\.9\\), awake, playing guitarloop, speed 1.5, skills 1 6 -1, using 6", o);
		// Both newcomers must be dancing, not just one.
		Assert.Equal(2, Regex.Matches(o, "awake, playing ipodloop").Count);
		// Above 0.9 at the tile where the music is played.
		Assert.True(C_Map.m_Instance.m_HappyArray.Read(12, 13) > 0.9f);
	}
}
