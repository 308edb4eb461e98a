/*
 * Runs the menu scene and checks C_Persist's saves, the level map, the intro, C_Tile and
 * C_AngryAudioold. The save tests go through MenuOnCopy, then assert on both C_Persist's fields
 * and the text of the XML files under SaveFiles. The level-map tests set scores and locks in
 * memory and load Scene_LevelComplete to see them shown. C_Tile and C_AngryAudioold are built on
 * bare GameObjects inside Scene_Game.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The menu scene (saves, music, intro movie), the level map, and the public calls no scene joins.
public class C_MenuSavesTests
{
	// Starts the menu on its copy of the data folder, with a name of its own in the scores.
	static string MenuOnCopy()
	{
		C_TestGame.Start("Scene_Menu");
		string saves = Path.Combine(Application.dataPath, "SaveFiles");
		// Renaming "Player 3" to "Ann" gives a name no default has, so a later reset can be seen
		// to restore "Player 3".
		File.WriteAllText(Path.Combine(saves, "Scores.xml"), File.ReadAllText(Path.Combine(saves, "Scores.xml")).Replace("Player 3", "Ann"));
		// Init runs after the write, so m_ScoresData is read from the edited file.
		C_Persist.m_Instance.Init();
		return saves;
	}

	[Fact]
	public void Saves_MenuReadsScoresAndDebugButtonsDoWhatTheySay()
	{
		string saves = MenuOnCopy();
		C_Persist p = C_Persist.m_Instance;
		Assert.Equal("Ann", p.m_ScoresData.names[3]);
		// The debug buttons are pressed only after the flag is set and a 0.1 s wait lets the GUI
		// draw them.
		p.m_ShowDebug = true;
		C_TestGame.Play("wait 0.1");
		p.m_ScoresData.scores[0] = 7;
		C_TestGame.Play("button Save Scores");
		Assert.Contains("<int>7</int>", File.ReadAllText(Path.Combine(saves, "Scores.xml")));
		// Zeroed in memory, so reading 7 back shows Load Scores read the file.
		p.m_ScoresData.scores[0] = 0;
		C_TestGame.Play("button Load Scores");
		Assert.Equal(7, p.m_ScoresData.scores[0]);
		C_TestGame.Play("button Reset Scores");
		Assert.Equal("Player 3", p.m_ScoresData.names[3]);
		Assert.Contains("<string>Player 3</string>", File.ReadAllText(Path.Combine(saves, "Scores.xml")));
		C_TestGame.Play("button Unlock all");
		Assert.All(p.m_PlayerData.locked, l => Assert.Equal(0, l));
		C_TestGame.Play("button Save Player");
		// Checked as text: with every lock at 0, no <int>1</int> may appear in the saved file.
		Assert.DoesNotContain("<int>1</int>", File.ReadAllText(Path.Combine(saves, "NewPlayer.xml")));
		C_TestGame.Play("button Reset Locks");
		// Reset Locks leaves level 1 open and levels 2 and 3 locked; [0..3] is the C# range of the
		// first three entries.
		Assert.Equal(new int[] { 0, 1, 1 }, p.m_PlayerData.locked[0..3]);
		C_TestGame.Play("button random Unlock");
		// Random unlock opens at least one level past the first while at least one stays locked.
		Assert.Contains(0, p.m_PlayerData.locked[1..]);
		Assert.Contains(1, p.m_PlayerData.locked);
	}

	[Fact]
	public void Saves_LoadPlayerMakesAMissingFileThenReadsItBack()
	{
		string saves = MenuOnCopy();
		C_Persist p = C_Persist.m_Instance;
		p.m_CurrentPlayerName = "Zed";
		p.m_PlayerData.scores[2] = 55;
		// No Zed.xml exists yet, so LoadPlayer writes one, and the in-memory 55 gives way to the
		// new file's 0.
		p.LoadPlayer();
		Assert.True(File.Exists(Path.Combine(saves, "Zed.xml")));
		Assert.Equal(0, p.m_PlayerData.scores[2]);
		p.m_PlayerData.scores[2] = 55;
		// A save and load round trip: 55 must come back from disk after being zeroed in memory.
		p.SavePlayer();
		p.m_PlayerData.scores[2] = 0;
		p.LoadPlayer();
		Assert.Equal(55, p.m_PlayerData.scores[2]);
		Assert.Equal("Zed", p.m_PlayerData.name);
	}

	[Fact]
	public void Saves_AFirstLaunchWithNoScoresMakesThemAndStillLoadsThePlayer()
	{
		string saves = MenuOnCopy();
		C_Persist.m_Instance.m_PlayerData.scores[0] = 30;
		C_Persist.m_Instance.SavePlayer();
		// With Scores.xml deleted, a fresh start must recreate it with the default names and still
		// read the 30 saved just before.
		File.Delete(Path.Combine(saves, "Scores.xml"));
		C_Host.Start("Scene_Menu");
		C_TestGame.Play("wait 0.1");
		Assert.Equal(30, C_Persist.m_Instance.m_PlayerData.scores[0]);
		Assert.Contains("<string>Player 3</string>", File.ReadAllText(Path.Combine(saves, "Scores.xml")));
	}

	[Fact]
	public void LevelMap_ShowsScoresOfUnlockedLevelsAndFindsTheNextOne()
	{
		C_TestGame.Start("Scene_Menu");
		C_Persist p = C_Persist.m_Instance;
		p.m_PlayerData.scores[0] = 100;
		p.m_PlayerData.scores[1] = 40;
		p.m_PlayerData.locked[1] = 0;
		// Loading the scene directly shows the values set above without playing a level.
		Application.LoadLevel("Scene_LevelComplete");
		string look = C_TestGame.Play("wait 0.1", "look");
		Assert.Contains("text SpriteText: \"100 %\"", look);
		Assert.Contains("text SpriteText: \"40 %\"", look);
		// Level 3 is still locked, so no 0 % may show.
		Assert.DoesNotContain("\"0 %\"", look);
		C_GUI_LevelMap map = C_GUI_LevelMap.m_Instance;
		// With level 2 unlocked, the marker sits on its cut-out, and cut-outs 2 to 6 stay hidden,
		// unrendered and unclickable.
		Assert.Same(map.m_CutOuts[1], map.m_NextLevel);
		Assert.True(map.m_CutOuts[1].transform.Find("Area").GetComponent<UIButton>().enabled);
		for (int i = 2; i < 7; i++)
		{
			Assert.False(map.m_CutOuts[i].activeInHierarchy);
			Assert.False(map.m_CutOuts[i].renderer.enabled);
			Assert.False(map.m_CutOuts[i].transform.Find("Area").GetComponent<UIButton>().enabled);
		}
		// The map refreshes while shown: a level locked again hides, the marker moves back.
		p.m_PlayerData.locked[1] = 1;
		Assert.DoesNotContain("40 %", C_TestGame.Play("wait 0.1", "look"));
		Assert.Same(map.m_CutOuts[0], map.m_NextLevel);
	}

	[Fact]
	public void LevelMap_AWonLevelIsSavedOpensTheNextWhoseAreaPlaysIt()
	{
		C_TestGame.Start("Scene_Menu");
		// Skips the intro at 6 s, sweeps the tutorial's ruined house and waits 40 s for the level
		// to complete.
		string look = C_TestGame.Play("wait 6", "press escape", "wait 16", "press 1", "rclick P_Building 137 at 14 16", "wait 40", "look");
		int won = C_Persist.m_Instance.m_PercentComplete;
		Assert.Contains("scene Scene_LevelComplete", look);
		Assert.Contains("text SpriteText: \"" + won + " %\"", look);
		// The next level is opened and shown at 0 %.
		Assert.Contains("text SpriteText: \"0 %\"", look);
		Assert.Contains("map 1:", C_TestGame.Play("tap CutOut1/Area", "wait 0.1", "look"));
		// A new start reads the progress back.
		C_Host.Start("Scene_Menu");
		C_TestGame.Play("wait 0.1");
		Assert.Equal(won, C_Persist.m_Instance.m_PlayerData.scores[0]);
		// Read back from disk, levels 1 and 2 are open and level 3 stays locked.
		Assert.Equal(new int[] { 0, 0, 1 }, C_Persist.m_Instance.m_PlayerData.locked[0..3]);
	}

	[Fact]
	public void Intro_MovieAfterFiveSecondsThenTutorialAndTheMusicFadesAway()
	{
		C_TestGame.Start("Scene_Menu");
		// An escape at 4.5 s comes before the movie and leaves the menu as it is. By 5.1 s the
		// movie plays.
		string look = C_TestGame.Play("wait 4.5", "press escape", "look");
		Assert.Contains("scene Scene_Menu", look);
		Assert.DoesNotContain("movie", look);
		look = C_TestGame.Play("wait 0.6", "look");
		Assert.Contains("movie \"Intro movie\" playing", look);
		look = C_TestGame.Play("wait 20", "look");
		Assert.Contains("scene Scene_Game", look);
		Assert.Contains("map 0:", look);
		Assert.DoesNotContain("movie", look);
		// The menu music carries into the game at 0.9 volume. Reset puts it back to 1.00, and
		// within 5.5 s it fades out and the fader object is destroyed.
		Assert.Contains("music \"Menu music\" volume 0.9", look);
		C_BGMusicFader.m_Instance.Reset();
		Assert.Contains("music \"Menu music\" volume 1.00", C_TestGame.Play("look"));
		Assert.DoesNotContain("music", C_TestGame.Play("wait 5.5", "look"));
		Assert.True(C_BGMusicFader.m_Instance == null);
	}

	[Fact]
	public void Intro_EscapeDuringTheMovieOpensTheTutorial()
	{
		C_TestGame.Start("Scene_Menu");
		// Escape at 6 s falls during the movie and goes straight to map 0.
		string look = C_TestGame.Play("wait 6", "press escape", "wait 0.1", "look");
		Assert.Contains("scene Scene_Game", look);
		Assert.Contains("map 0:", look);
		Assert.Equal(0, C_Persist.m_Instance.m_LevelSelected);
	}

	/// <summary>
	/// Placed at (100, 0, 100), so effects found at that x and z are counted as this tile's.
	/// </summary>
	static GameObject Tile(float subtex)
	{
		GameObject go = new GameObject("Tile");
		go.transform.position = new Vector3(100, 0, 100);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshCollider>();
		go.AddComponent<C_Tile>().MakeMesh(subtex);
		return go;
	}

	[Fact]
	public void Tile_MakeMeshUsesTheSubTextureAndSmokyTilesSmoke()
	{
		C_TestGame.Start("Scene_Game");
		GameObject plain = Tile(35);
		Mesh m = plain.GetComponent<MeshFilter>().mesh;
		Assert.Same(m, plain.GetComponent<MeshCollider>().sharedMesh);
		Assert.Equal(6, m.vertices.Length);
		// Sub-texture 35: row 2 from the top, column 3, on a 16 x 16 sheet (the texture repeats).
		float u = m.uv[0].x - (float)System.Math.Floor(m.uv[0].x);
		// Only the fractional part of u is compared. 35 = 2 × 16 + 3 gives column 3, so u = 3/16 =
		// 0.1875, and row 2 from the top gives v = (16 − 2 − 1)/16 = 13/16.
		Assert.Equal(3 * 0.0625f, u, 4);
		Assert.Equal(13 * 0.0625f, m.uv[0].y, 4);
		// One cell is 1/16 = 0.0625 wide, the gap between the first two uv x values.
		Assert.Equal(0.0625f, m.uv[1].x - m.uv[0].x, 4);
		Transform fx = C_FXManager.m_Instance.transform;
		int smoke = 0;
		// Five seconds of sampling: a tile with sub-texture 35 must put no effect at its spot.
		for (int i = 0; i < 100; i++)
		{
			C_TestGame.Play("wait 0.05");
			foreach (Transform t in fx) if (t.position.x == 100 && t.position.z == 100) smoke++;
		}
		Assert.Equal(0, smoke);
		Object.Destroy(plain);
		Tile(4);
		// Sub-texture 4 must bring a P_Fx 3 to the tile within at most 50 s.
		for (int i = 0; i < 1000 && smoke == 0; i++)
		{
			C_TestGame.Play("wait 0.05");
			foreach (Transform t in fx) if (t.position.x == 100 && t.position.z == 100 && t.name == "P_Fx 3") smoke++;
		}
		Assert.True(smoke > 0);
	}

	[Fact]
	public void AngryAudioold_PlaysItsClips()
	{
		C_TestGame.Start("Scene_Game");
		C_AngryAudioold a = new GameObject("Old voice").AddComponent<C_AngryAudioold>();
		// Thirty-three clips, so indices 30 to 32 exist for the building sounds.
		a.m_Clips = new AudioClip[33];
		for (int i = 0; i < 33; i++) a.m_Clips[i] = new AudioClip("clip " + i, 0.5f);
		a.Init();
		a.Play(2, true);
		Assert.Same(a.m_Clips[2], a.m_AudioSource.clip);
		Assert.True(a.m_AudioSource.isPlaying);
		// While clip 2 plays, PlayBuildingSounds leaves it in place. After StopAll it picks one of
		// clips 30 to 32.
		a.PlayBuildingSounds();
		Assert.Same(a.m_Clips[2], a.m_AudioSource.clip);
		a.StopAll();
		a.PlayBuildingSounds();
		Assert.Contains(System.Array.IndexOf(a.m_Clips, a.m_AudioSource.clip), new int[] { 30, 31, 32 });
		Audio.m_Log.Clear();
		a.PlayHello(true);
		a.PlayNo(false);
		a.PlayYes(true);
		a.PlayFootsteps(true);
		// Each of the four calls logs one play, including PlayNo(false). Hello draws from clips 5
		// to 9, no and footsteps use clip 10, and yes uses clip 25.
		Assert.Equal(4, Audio.m_Log.Count);
		int hello = int.Parse(Audio.m_Log[0].Substring("Old voice: clip ".Length));
		Assert.InRange(hello, 5, 9);
		Assert.Equal(new string[] { "Old voice: clip 10", "Old voice: clip 25", "Old voice: clip 10" }, Audio.m_Log.GetRange(1, 3).ToArray());
	}
}
