/*
 * Starts Scene_Game through the host and runs "wait 2" and "look". It then checks the scene
 * against Map1's raw bytes: each grid cell's building ID, the pathfinder's waypoint count, and how
 * many angry units there are and how many sleep. It also checks that the first angry unit holds
 * player and camera focus.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The start: the host builds Scene_Game and the game lays out Map1.
public class C_StartTests
{
	[Fact]
	public void GameStartsWithMap1AsAPlayerSeesIt()
	{
		C_TestGame.Start("Scene_Game");
		string look = C_TestGame.Play("wait 2", "look");
		byte[] map = File.ReadAllBytes("Assets/T_MAPS/Map1.map");
		C_Map m = C_Map.m_Instance;
		int nodes = 0, awake = 0, asleep = 0;
		for (int i = 0; i < 1024; i++)
		{
			// File row r lands in grid row 31-r, so i=33 gives x=1, z=30 and grid slot 961.
			int x = i % 32, z = 31 - i / 32, v = map[i];
			if (v == 2 || v == 16 || v == 32 || v == 66 || v == 80) nodes++;
			if (v >= 70 && v <= 72) awake++;
			if (v >= 73 && v <= 75) asleep++;
			// Several byte values collapse into one expected ID; 70 expects 65 and 210 expects
			// 130, while unlisted values must match unchanged.
			int placed = v == 2 ? 1 : v == 16 ? 17 : v == 80 ? 81 : (v >= 66 && v <= 78) ? 65 : (v >= 200 && v <= 236) ? 130 : v;
			GameObject b = m.m_BuildingGrid[z * 32 + x];
			if (v == 0) Assert.Null(b);
			else Assert.Equal(placed, b.GetComponent<C_BuildingInfo>().m_BuildingID);
		}
		C_WayPointMaster g = GameObject.Find("P_PathFinder").GetComponent<C_WayPointMaster>();
		Assert.Equal(nodes, g.waypointList.length);
		// FindPath from the first angry unit to P_AngryHulk must return 1 and leave more than
		// three path points.
		Assert.Equal(1, g.FindPath(C_AngryManager.m_Instance.m_AngryList[0].transform.position, GameObject.Find("P_AngryHulk").transform.position));
		Assert.True(g.pathList.length > 3);
		Assert.Equal(awake + asleep, C_AngryManager.m_Instance.m_AngryList.Count);
		Assert.Equal(asleep, C_AngryManager.m_Instance.m_AngryList.FindAll(a => a.GetComponent<C_AngryActions>().m_Asleep).Count);
		Assert.NotNull(GameObject.Find("P_AngryHulk"));
		Assert.NotNull(GameObject.Find("P_AngryCat"));
		GameObject starter = C_AngryManager.m_Instance.m_AngryList[0];
		Assert.Same(starter, C_Player.m_Instance.m_FocusAngry);
		Assert.True(starter.GetComponent<C_AngryActions>().m_PlayerFocus);
		Assert.Same(starter, C_Camera.m_Instance.m_TargetObject);
		Assert.Contains("camera follows " + starter.name, look);
		Assert.Matches(new Regex("text Score-Text: \"[0-9]+%\""), look);
	}
}
