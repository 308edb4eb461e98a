/*
 * Builds a graph of path nodes from this object's children and finds walking routes over a grid of
 * map cells. ResetWorld collects the child positions, and RebuildChildNodes links each pair closer
 * than m_LinkDistance whose straight line crosses only walkable cells. FindPath either walks
 * straight or joins start and destination to their nearest reachable nodes and runs A* between
 * them, writing the points into pathList. ClearChildNodes destroys the children and remembers
 * them, so a later ResetWorld skips any still attached.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_WayPointMaster : MonoBehaviour
{
	public UnityScript.Lang.Array waypointList = new UnityScript.Lang.Array();
	/// <summary>
	/// FindPath fills this with Vector3 points: the start, any nodes on the route, then the
	/// destination.
	/// </summary>
	public UnityScript.Lang.Array pathList = new UnityScript.Lang.Array();
	
	public float m_LinkDistance = 2.0f;
	
	List<Vector3> m_NodePositions = new List<Vector3>();
	List<List<int>> m_Links = new List<List<int>>();
	HashSet<GameObject> m_OldNodes = new HashSet<GameObject>();
	
	public void ClearChildNodes()
	{
		m_OldNodes.Clear();
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject node = transform.GetChild(i).gameObject;
			m_OldNodes.Add(node);
			Destroy(node);
		}
		
		waypointList.Clear();
		pathList.Clear();
		m_NodePositions.Clear();
		m_Links.Clear();
	}
	
	public void ResetWorld()
	{
		waypointList.Clear();
		m_NodePositions.Clear();
		
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject node = transform.GetChild(i).gameObject;
			// Skips children that ClearChildNodes destroyed but that are still attached.
			if (node == null || m_OldNodes.Contains(node))
			{
				continue;
			}
			waypointList.Add(node);
			m_NodePositions.Add(node.transform.position);
		}
		
		RebuildChildNodes();
	}
	
	public void RebuildChildNodes()
	{
		m_Links.Clear();
		for (int i = 0; i < m_NodePositions.Count; i++)
		{
			m_Links.Add(new List<int>());
		}
		
		for (int i = 0; i < m_NodePositions.Count; i++)
		{
			for (int j = i + 1; j < m_NodePositions.Count; j++)
			{
				// The 0.001 slack lets nodes exactly m_LinkDistance apart (2 units by default)
				// link despite rounding. Each link is stored in both directions.
				if (FlatDistance(m_NodePositions[i], m_NodePositions[j]) <= m_LinkDistance + 0.001f
					&& LineWalkable(m_NodePositions[i], m_NodePositions[j]))
				{
					m_Links[i].Add(j);
					m_Links[j].Add(i);
				}
			}
		}
	}
	
	public Vector3 ReturnWaypointPos(int i)
	{
		return m_NodePositions[i];
	}
	
	public int FindPath(Vector3 start, Vector3 dest)
	{
		pathList.Clear();
		
		// Returns 1 on success and 0 on failure; a short, clear hop gives a two-point path.
		if (FlatDistance(start, dest) <= m_LinkDistance && LineWalkable(start, dest))
		{
			pathList.Add(start);
			pathList.Add(dest);
			return 1;
		}
		
		// Only the start may sit on an unwalkable cell; the destination always needs a clear line
		// to its node.
		int startnode = NearestReachableNode(start, !Walkable(Floor(start.x), Floor(start.z)));
		if (startnode < 0)
		{
			return 0;
		}
		int destnode = NearestReachableNode(dest, false);
		if (destnode < 0)
		{
			return 0;
		}
		
		List<int> route = AStar(startnode, destnode);
		if (route == null)
		{
			return 0;
		}
		
		pathList.Add(start);
		for (int i = 0; i < route.Count; i++)
		{
			pathList.Add(m_NodePositions[route[i]]);
		}
		pathList.Add(dest);
		return 1;
	}
	
	// Off the walkable ground (pushed into a footprint) the nearest node is reached straight, whatever lies between
	int NearestReachableNode(Vector3 pos, bool offGround)
	{
		List<int> order = new List<int>();
		for (int i = 0; i < m_NodePositions.Count; i++)
		{
			order.Add(i);
		}
		// Sorts node indexes by flat distance so the first reachable one is the nearest.
		order.Sort((a, b) => FlatDistance(pos, m_NodePositions[a]).CompareTo(FlatDistance(pos, m_NodePositions[b])));
		
		for (int i = 0; i < order.Count; i++)
		{
			if (offGround || LineWalkable(pos, m_NodePositions[order[i]]))
			{
				return order[i];
			}
		}
		return -1;
	}
	
	List<int> AStar(int startnode, int destnode)
	{
		int count = m_NodePositions.Count;
		float[] g = new float[count];
		float[] f = new float[count];
		int[] from = new int[count];
		bool[] closed = new bool[count];
		bool[] open = new bool[count];
		List<int> openList = new List<int>();
		
		for (int i = 0; i < count; i++)
		{
			g[i] = float.MaxValue;
			from[i] = -1;
		}
		
		// g is the cost so far, and f adds the straight-line distance to the goal. Link costs are
		// flat distances, so that estimate never exceeds the true cost, and the first time
		// destnode is picked its route is the shortest in the graph.
		g[startnode] = 0.0f;
		f[startnode] = FlatDistance(m_NodePositions[startnode], m_NodePositions[destnode]);
		openList.Add(startnode);
		open[startnode] = true;
		
		while (openList.Count > 0)
		{
			int best = 0;
			for (int i = 1; i < openList.Count; i++)
			{
				if (f[openList[i]] < f[openList[best]])
				{
					best = i;
				}
			}
			int current = openList[best];
			
			// The route runs from startnode to destnode inclusive; when the two are the same it is
			// that single node.
			if (current == destnode)
			{
				List<int> route = new List<int>();
				while (current != -1)
				{
					route.Add(current);
					current = from[current];
				}
				route.Reverse();
				return route;
			}
			
			openList.RemoveAt(best);
			open[current] = false;
			closed[current] = true;
			
			List<int> links = m_Links[current];
			for (int i = 0; i < links.Count; i++)
			{
				int next = links[i];
				if (closed[next])
				{
					continue;
				}
				float cost = g[current] + FlatDistance(m_NodePositions[current], m_NodePositions[next]);
				if (cost < g[next])
				{
					g[next] = cost;
					f[next] = cost + FlatDistance(m_NodePositions[next], m_NodePositions[destnode]);
					from[next] = current;
					if (!open[next])
					{
						openList.Add(next);
						open[next] = true;
					}
				}
			}
		}
		return null;
	}
	
	float FlatDistance(Vector3 a, Vector3 b)
	{
		float dx = b.x - a.x;
		float dz = b.z - a.z;
		return (float)System.Math.Sqrt(dx * dx + dz * dz);
	}
	
	int Floor(float v)
	{
		return (int)System.Math.Floor(v);
	}
	
	bool Walkable(int x, int z)
	{
		// With no map or city plan, every cell counts as walkable; otherwise only values 1 to 95
		// do.
		if (C_Map.m_Instance == null || C_Map.m_Instance.m_CityPlanArray == null)
		{
			return true;
		}
		int v = (int)C_Map.m_Instance.m_CityPlanArray.Read(x, z);
		return v >= 1 && v <= 95;
	}
	
	bool LineWalkable(Vector3 a, Vector3 b)
	{
		float dx = b.x - a.x;
		float dz = b.z - a.z;
		
		// A segment of zero length tests just its own cell.
		if (System.Math.Abs(dx) < 0.0001f && System.Math.Abs(dz) < 0.0001f)
		{
			return Walkable(Floor(a.x), Floor(a.z));
		}
		
		// The cuts are the fractions t along the segment where it crosses grid lines, so testing
		// the midpoint of each piece visits each cell once. From (0.5, 0.5) to (2.5, 0.5) the cuts
		// are 0, 0.25, 0.75 and 1, and the midpoints fall in cells x = 0, 1 and 2.
		List<float> cuts = new List<float>();
		cuts.Add(0.0f);
		cuts.Add(1.0f);
		AddGridCuts(cuts, a.x, dx);
		AddGridCuts(cuts, a.z, dz);
		cuts.Sort();
		
		for (int i = 0; i < cuts.Count - 1; i++)
		{
			// Skips empty pieces where an x line and a z line are crossed at the same point.
			if (cuts[i + 1] - cuts[i] < 0.00001f)
			{
				continue;
			}
			float t = (cuts[i] + cuts[i + 1]) * 0.5f;
			if (!Walkable(Floor(a.x + dx * t), Floor(a.z + dz * t)))
			{
				return false;
			}
		}
		return true;
	}
	
	void AddGridCuts(List<float> cuts, float start, float delta)
	{
		if (System.Math.Abs(delta) < 0.0001f)
		{
			return;
		}
		float end = start + delta;
		float lo = System.Math.Min(start, end);
		float hi = System.Math.Max(start, end);
		// The loop starts at the first whole number above lo and stops before hi, so only lines
		// strictly inside the span count as crossings.
		for (int line = Floor(lo) + 1; line < hi; line++)
		{
			cuts.Add((line - start) / delta);
		}
	}
}
