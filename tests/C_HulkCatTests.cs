/*
 * Drives Map1's hulk, tea and cat through C_TestGame and judges each from scene state sampled step
 * by step. The hulk test snapshots every city-plan tile and samples the hulk for 700 steps of 0.05
 * s (35 s), clearing Audio's log each step. It then compares the grid with s_Ruins. The tea test
 * first draws a refusal, then gives the social Angry book 13 through C_Map.DropSkill and watches
 * the hulk stop, drink and be replaced by a new Angry. The cat test samples 800 steps (40 s),
 * checking its target, its clips and that it stays still while resting.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The hulk, the tea and the cat on Map1, as Scene_Game starts them and a player drives them.
public class C_HulkCatTests
{
	/// <summary>
	/// Each tile id the hulk may change, mapped to the one id it may become. Any other change fails
	/// the final comparison, and a change from key 65 counts as a tidy road ruined.
	/// </summary>
	static readonly Dictionary<int, int> s_Ruins = new Dictionary<int, int> { { 65, 1 }, { 81, 17 }, { 82, 19 }, { 83, 20 },
		{ 84, 21 }, { 85, 22 }, { 138, 137 }, { 140, 139 }, { 142, 141 }, { 144, 143 }, { 157, 156 }, { 159, 158 }, { 165, 164 }, { 169, 168 } };

	/// <summary>
	/// Reads the plan at column x, row z. The tests turn a flat index i into x = i % width and z =
	/// i / width.
	/// </summary>
	static int Tile(int x, int z) { return (int)C_Map.m_Instance.m_CityPlanArray.Read(x, z); }

	[Fact]
	public void HulkPatrolsGrumblesAndRuinsTidyTilesAtEachRage()
	{
		C_TestGame.Start("Scene_Game");
		C_Map map = C_Map.m_Instance;
		// The snapshot is m_MapWidth by m_MapWidth, so the grid is taken as square.
		int[] before = new int[map.m_MapWidth * map.m_MapWidth];
		for (int i = 0; i < before.Length; i++) before[i] = Tile(i % map.m_MapWidth, i / map.m_MapWidth);
		int score = map.m_CurrentScore;
		C_AngryHulk hulk = GameObject.Find("P_AngryHulk").GetComponent<C_AngryHulk>();
		Assert.Equal(3, map.m_AngryHulkSpots2.Length);
		// The log is cleared here and after every step, so the grumble check sees only one step's
		// sounds.
		Audio.m_Log.Clear();
		string o = "";
		bool grumbled = false, atSpot = false, smashing = false;
		Vector3 last = hulk.transform.position;
		for (int f = 0; f < 700; f++)
		{
			o += C_TestGame.Play("wait 0.05");
			Vector3 p = hulk.transform.position;
			Assert.Contains(hulk.m_TargetPosition, map.m_AngryHulkSpots2);
			// Only x and z are compared, because the spot's own y is copied in. Being within 0.4
			// counts as reaching it.
			foreach (Vector3 s in map.m_AngryHulkSpots2) atSpot |= Vector3.Distance(new Vector3(p.x, s.y, p.z), s) < 0.4f;
			// smashing still holds the previous sample's state, so a smash spanning two samples
			// must leave the hulk exactly where it was.
			if (smashing && hulk.m_TrashingTime > 0) Assert.Equal(last, p);
			smashing = hulk.m_TrashingTime > 0;
			last = p;
			grumbled |= Audio.m_Log.Contains("P_AngryHulk: Hulk voice 3") || Audio.m_Log.Contains("P_AngryHulk: Hulk voice 4");
			Audio.m_Log.Clear();
		}
		Assert.True(atSpot, "the hulk never reached a patrol spot");
		Assert.True(grumbled, "the hulk never grumbled");
		Assert.Contains("emote \"SMASH!\"", o);
		Assert.Contains("emote \"Ruined!\"", o);
		int roads = 0;
		for (int i = 0; i < before.Length; i++)
		{
			int now = Tile(i % map.m_MapWidth, i / map.m_MapWidth);
			if (now == before[i]) continue;
			// Any tile that changed must have gone from an s_Ruins key to that key's value.
			Assert.True(s_Ruins.ContainsKey(before[i]) && s_Ruins[before[i]] == now, "tile " + i + ": " + before[i] + " became " + now);
			if (before[i] == 65) roads++;
		}
		Assert.True(roads > 0, "no tidy road was ruined");
		Assert.True(map.m_CurrentScore < score, "the score did not fall");
	}

	[Fact]
	public void TeaDistractsHulkThatDrinksAndBecomesPhysicalAngry()
	{
		C_TestGame.Start("Scene_Game");
		GameObject hulk = GameObject.Find("P_AngryHulk");
		// Without skill 13 the Angry is told to try the tea (zoomed out, the hulk is in view).
		string t = C_TestGame.Play("hold zoom out 1", "click P_Angry 2", "press Focus", "wait 0.95", "rclick P_AngryHulk");
		Assert.Matches("emote \"Try Using\" at .* with skill icon 13", t);
		// The refusal leaves the hulk undistracted.
		Assert.Equal(0, hulk.GetComponent<C_AngryHulk>().m_Distracted);
		// Book 13 as the old cafe gives it, dropped by the social Angry and picked up by right-click.
		C_Map.m_Instance.DropSkill(17, 13, 13);
		Assert.Contains("emote \"Ooh!\"", C_TestGame.Play("rclick P_SkillBook 13", "wait 3"));
		GameObject server = GameObject.Find("P_Angry 2");
		// Three skill slots: the Angry's first skill, the learned 13, and -1 in the unused third
		// slot.
		Assert.Equal(new int[] { 1, 13, -1 }, server.GetComponent<C_AngryActions>().m_Skills);
		Assert.Contains("emote \"Tea?\"", C_TestGame.Play("press 2", "rclick P_AngryHulk"));
		C_AngryHulk h = hulk.GetComponent<C_AngryHulk>();
		Vector3 stand = hulk.transform.position;
		Assert.True(h.m_Distracted > 0);
		C_TestGame.Play("wait 3");
		// Once distracted, the hulk does not move during the 3 s wait.
		Assert.Equal(stand, hulk.transform.position);
		string o = "";
		// Polls at most 30 half-second steps (15 s) until drinking starts, keeping the output so
		// the emote can be found.
		for (int i = 0; i < 30 && h.m_DrinkingTea <= 0; i++) o += C_TestGame.Play("wait 0.5");
		Assert.Contains("emote \"Mmm, tea.\"", o);
		C_TestGame.Play("wait 1");
		Vector3 toCup = server.transform.position - hulk.transform.position;
		// y is zeroed so facing is judged on the ground plane. A dot product above 0.9 allows
		// about 26 degrees off.
		toCup.y = 0;
		Assert.True(Vector3.Dot(hulk.transform.forward, toCup.normalized) > 0.9f, "the hulk does not face the cup");
		Assert.True(hulk.transform.Find("P_CharacterModel/P_Cup") != null, "no cup in the hulk's hand");
		int count = C_AngryManager.m_Instance.m_AngryList.Count;
		Vector3 place = hulk.transform.position;
		C_TestGame.Play("wait 10");
		// Unity's == treats a destroyed object as null, so this shows the hulk was destroyed while
		// the reference is still held.
		Assert.True(hulk == null, "the hulk is still there");
		Assert.Equal(count + 1, C_AngryManager.m_Instance.m_AngryList.Count);
		// The new Angry is expected at the end of the list, at the old count.
		GameObject born = C_AngryManager.m_Instance.m_AngryList[count];
		Assert.Equal(3, born.GetComponent<C_AngryActions>().m_Archetype);
		Assert.True(Vector3.Distance(place, born.transform.position) < 1);
		Assert.Contains("emote \"Hello\"", C_TestGame.Play("click " + born.name));
	}

	[Fact]
	public void CatWalksBetweenNodesAndRestsBetweenWalks()
	{
		C_TestGame.Start("Scene_Game");
		GameObject cat = GameObject.Find("P_AngryCat");
		C_AngryCat c = cat.GetComponent<C_AngryCat>();
		Animation anim = cat.transform.Find("CatFix1").gameObject.animation;
		HashSet<string> seen = new HashSet<string>();
		Vector3 start = cat.transform.position, last = start;
		bool nearNode = false, resting = false;
		for (int f = 0; f < 800; f++)
		{
			C_TestGame.Play("wait 0.05");
			Vector3 p = cat.transform.position;
			Assert.Contains(c.m_TargetPosition, c.m_pC_AngryMover.m_PatrolPoints);
			foreach (AnimationState s in anim) if (anim.IsPlaying(s.name)) seen.Add(s.name);
			if (resting && c.m_WaitTimer > 0) Assert.Equal(last, p);
			// A zero wait timer means the cat is walking, so CatWalk must be playing.
			if (c.m_WaitTimer == 0) Assert.True(anim.IsPlaying("CatWalk"));
			// Nodes count only once the cat is more than 1 from its start, so starting on a node
			// does not pass.
			if (Vector3.Distance(p, start) > 1)
				foreach (Vector3 n in c.m_pC_AngryMover.m_PatrolPoints) nearNode |= Vector3.Distance(new Vector3(p.x, n.y, p.z), n) < 0.3f;
			resting = c.m_WaitTimer > 0;
			last = p;
		}
		Assert.True(nearNode, "the cat never walked through a path node");
		Assert.Contains("CatWalk", seen);
		seen.Remove("CatWalk");
		// With CatWalk removed, at least two other clips must have played while resting.
		Assert.True(seen.Count >= 2, "the cat rested only as " + string.Join(" ", seen));
	}
}
