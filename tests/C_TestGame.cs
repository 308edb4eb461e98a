// Starts the game's scenes through the host, from the repository's root, where the game reads its maps.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class C_TestGame
{
	public static StringWriter m_Out;

	public static void Start(string scene)
	{
		string dir = Directory.GetCurrentDirectory();
		while (!Directory.Exists(Path.Combine(dir, "Assets", "T_MAPS"))) dir = Path.GetDirectoryName(dir);
		Directory.SetCurrentDirectory(dir);
		// The saves go to a new copy of the data folder, never to the tracked one.
		Application.dataPath = Path.Combine(Path.GetTempPath(), "fc-data-" + System.Environment.ProcessId);
		// A copy left by an earlier Start in this process is removed, so each Start begins from
		// the tracked Scores.xml.
		if (Directory.Exists(Application.dataPath)) Directory.Delete(Application.dataPath, true);
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "SaveFiles"));
		File.Copy(Path.Combine(dir, "Assets", "SaveFiles", "Scores.xml"), Path.Combine(Application.dataPath, "SaveFiles", "Scores.xml"));
		Debug.m_Quiet = true;
		m_Out = new StringWriter();
		C_Host.m_Out = m_Out;
		C_Host.Start(scene);
	}

	// Runs typed commands as a player gives them; returns what the host printed.
	public static string Play(params string[] lines)
	{
		// Cleared first so the result holds only what these lines printed.
		m_Out.GetStringBuilder().Clear();
		foreach (string line in lines) C_Host.Run(line);
		return m_Out.ToString();
	}
}
