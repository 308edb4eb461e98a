using UnityEngine;
using Xunit;

// The path graph that every walk rests on: C_WayPointMaster over C_Map's city plan, as Scene_Game builds them.
public class C_PathGraphTests
{
	static C_WayPointMaster Graph()
	{
		C_TestGame.Start("Scene_Game");
		return GameObject.Find("P_PathFinder").GetComponent<C_WayPointMaster>();
	}

	static bool Walkable(Vector3 a, Vector3 b)
	{
		// The segment is sampled every 0.01, and each point is taken in the tile it falls in. Only
		// plan ids 1 to 95 count as walkable.
		for (float t = 0; t <= 1; t += 0.01f)
		{
			Vector3 p = Vector3.Lerp(a, b, t);
			int v = (int)C_Map.m_Instance.m_CityPlanArray.Read((int)p.x, (int)p.z);
			if (v < 1 || v > 95) return false;
		}
		return true;
	}

	[Fact]
	public void RouteFollowsLinkedNodesAroundBuildings()
	{
		C_WayPointMaster g = Graph();
		Assert.True(g.waypointList.length > 40);
		// From the starter Angry to the tower part's door: the straight line crosses the home and the ruins.
		Vector3 from = new Vector3(10.5f, 0.5f, 14.5f), to = new Vector3(15.5f, 0.5f, 20.5f);
		Assert.False(Walkable(from, to));
		// FindPath returns 1 when a route exists and 0 when none does.
		Assert.Equal(1, g.FindPath(from, to));
		Assert.True(g.pathList.length > 3);
		Assert.Equal(from, (Vector3)g.pathList[0]);
		Assert.Equal(to, (Vector3)g.pathList[g.pathList.length - 1]);
		for (int i = 1; i < g.pathList.length; i++)
		{
			Vector3 a = (Vector3)g.pathList[i - 1], b = (Vector3)g.pathList[i];
			Assert.True(Walkable(a, b), "leg " + a + " to " + b + " crosses a building");
			// Only the middle legs join graph nodes, which must be linked, at no more than 2.01
			// apart. The first and last legs reach the exact off-grid points.
			if (i > 1 && i < g.pathList.length - 1) Assert.True(Vector3.Distance(a, b) <= 2.01f, "nodes " + a + " and " + b + " are not linked");
		}
	}

	[Fact]
	public void BlockClosesBranchUntilClearedAndRebuilt()
	{
		C_WayPointMaster g = Graph();
		Vector3 front = new Vector3(6.5f, 0.5f, 14.5f), behind = new Vector3(6.5f, 0.5f, 17.5f);
		Assert.Equal(161, (int)C_Map.m_Instance.m_CityPlanArray.Read(6, 15));
		Assert.Equal(0, g.FindPath(front, behind));
		C_Map.m_Instance.m_CityPlanArray.Write(6, 15, 65);
		C_Map.m_Instance.PlaceBuilding(6, 15, 0);
		// Clearing the tile alone does not reopen the branch; the nodes must be rebuilt first.
		Assert.Equal(0, g.FindPath(front, behind));
		g.RebuildChildNodes();
		Assert.Equal(1, g.FindPath(front, behind));
	}

	[Fact]
	public void NoRouteToPlaceNoNodeReaches()
	{
		C_WayPointMaster g = Graph();
		Assert.Equal(0, g.FindPath(new Vector3(10.5f, 0.5f, 14.5f), new Vector3(0.5f, 0.5f, 0.5f)));
	}

	[Fact]
	public void StartInsideFootprintLeadsOut()
	{
		C_WayPointMaster g = Graph();
		// An Angry shoved into the site (19,9) heads for its nearest node (a dest inside stays refused: NoRouteToPlaceNoNodeReaches).
		Vector3 inside = new Vector3(19.5f, 0.5f, 9.5f), home = new Vector3(10.5f, 0.5f, 14.5f);
		Assert.Equal(130, (int)C_Map.m_Instance.m_CityPlanArray.Read(19, 9));
		Assert.Equal(1, g.FindPath(inside, home));
		Assert.Equal(home, (Vector3)g.pathList[g.pathList.length - 1]);
		// The first leg is skipped because it starts inside the building.
		for (int i = 2; i < g.pathList.length; i++) Assert.True(Walkable((Vector3)g.pathList[i - 1], (Vector3)g.pathList[i]));
	}
}
