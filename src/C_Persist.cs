using UnityEngine;
 
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// Singleton that survives scene loads. It holds level selection, progress and the player name,
/// plus the scores and player records saved as XML files under dataPath/SaveFiles.
/// </summary>
public class C_Persist : MonoBehaviour {
	public static C_Persist m_Instance { get; private set;}
	
	public int m_LevelSelected;
	
	public int m_PercentComplete;
	
	public string m_CurrentPlayerName;
	
	public S_ScoresData m_ScoresData;
	public S_PlayerData m_PlayerData;
	
	public bool m_FirstPlay;
	
	string _data;
	public bool m_ShowDebug;	
	string _FileLocation;
	string _FileName;
	string _PlayerFileName;
	
	public bool m_IsMac;
	
	void Awake() { 
		// A '/' directory separator counts as Mac. Every save path below picks its separator from
		// this flag, so it is set in Awake, before Init runs from Start.
		m_IsMac = System.IO.Path.DirectorySeparatorChar == '/';
		
		m_Instance = this;
		DontDestroyOnLoad(gameObject.transform.gameObject);
	}
 
	void Start() { 
		HardwareCursors.InitializeCursor(0, Application.dataPath + "/FallenCityCursor.cur");
		HardwareCursors.SetCurrentCursor(0);
		Screen.showCursor = true;
		m_ShowDebug = false;
		
		// initial names and scores
		m_ScoresData.scores = new int[10];
		m_ScoresData.names = new string[10];
		
		// Gives defaults for the case where the player file exists but is empty, since LoadPlayer
		// then leaves m_PlayerData untouched.
		ResetPlayer();
		
		
		Init();
	}
	
	/// <summary>
	/// Resets session state and reloads both files. The player name is reset to "NewPlayer" first,
	/// so LoadPlayer reads NewPlayer.xml.
	/// </summary>
	public void Init() {
		m_FirstPlay = true;
		m_LevelSelected = 1;
		m_PercentComplete = 0;
		m_CurrentPlayerName = "NewPlayer";
		
		m_ShowDebug = false;
		
		// find out where we trying to save to
		_FileLocation = Application.dataPath;
		
		
		if(m_IsMac) {
			Debug.Log("We are a mac");
			_FileLocation += "/SaveFiles";
		} else {
			Debug.Log("We are a pc");
			_FileLocation += "\\SaveFiles";
		}
		
		/// whatever file name you wanna use
		_FileName = "SaveData.xml";
		_PlayerFileName = "Player-Test.xml";	
		
		Debug.Log("Path is "+_FileLocation);	
		
		LoadScores();
		LoadPlayer();
	}
 
	void Update() {
		
	}
 
	/// <summary>
	/// Ten levels with scores at zero. In locked, 1 means locked and 0 means open, so only the
	/// first level starts open.
	/// </summary>
	void ResetPlayer() {
		m_PlayerData.name = "Blank";
		m_PlayerData.scores = new int[10];
		m_PlayerData.locked = new int[10];
		
		for(int i=0;i<10;i++) {
			m_PlayerData.scores[i] = 0;
			m_PlayerData.locked[i] = 1;
		}
		
		// unlock 1st level
		m_PlayerData.locked[0] = 0;
	}
	
	/// <summary>
	/// Writes "Player 0" to "Player 9" with zero scores and saves at once. The arrays allocated in
	/// Start must already exist.
	/// </summary>
	void ResetScores() {
		for(int i=0;i<10;i++) {
			m_ScoresData.names[i] = "Player "+i;
			m_ScoresData.scores[i] = 0;
		}
		
		SaveScores();
	}
	
	void UnlockAll() {
		for(int i=0;i<10;i++) {
			m_PlayerData.locked[i] = 0;
		}		
		SavePlayer();
	}
	
	void RandomLock() {
		for(int i=0;i<10;i++) {
			// The integer Range excludes its upper bound, so each level gets 0 or 1.
			m_PlayerData.locked[i] = UnityEngine.Random.Range(0,2);
		}
		SavePlayer();
	}
	
	void OnGUI() {
		// The debug buttons draw only when m_ShowDebug is set, and Start and Init both clear it.
		// "Reset Locks" changes memory only and does not save.
		if(!m_ShowDebug) return;
		
		if( GUI.Button( new Rect(10, 80, 100, 20), "Load Scores")){
			LoadScores();
		}
		
		if( GUI.Button( new Rect(10, 100, 100, 20), "Save Scores")){
			SaveScores();
		}
		
		if( GUI.Button( new Rect(10, 120, 100, 20), "Reset Scores")){
			ResetScores();
		}
		
		if( GUI.Button( new Rect(10, 140, 100, 20), "Reset Locks")){
			ResetPlayer();
		}
		
		if( GUI.Button( new Rect(10, 160, 100, 20), "random Unlock")){
			RandomLock();
		}
		
		if( GUI.Button( new Rect(10, 180, 100, 20), "Unlock all")){
			UnlockAll();
		}
		
		if( GUI.Button( new Rect(10, 200, 100, 20), "Save Player")){
			SavePlayer();
		}
	}
	
	string UTF8ByteArrayToString(byte[] characters) {      
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		
		return (constructedString);
	}
 
	byte[] StringToUTF8ByteArray(string pXmlString) {
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		
		return byteArray;
	}
	
	/// <summary>
	/// Player data 
	/// </summary>
	public struct S_PlayerData {
		public string name;
		public int[] scores;
		public int[] locked;
	};
	
	/// <summary>
	/// The record takes the current player name before it is written, and the file is named after
	/// that player.
	/// </summary>
	public void SavePlayer() {
		m_PlayerData.name = m_CurrentPlayerName;
		
		MemoryStream stream = new MemoryStream();
		
		XmlSerializer serializer = new XmlSerializer(typeof(S_PlayerData));
		XmlTextWriter xmlWriter = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
		
		serializer.Serialize(xmlWriter, m_PlayerData);
		
		// This is what actually contains the XML.
		stream = (MemoryStream)xmlWriter.BaseStream;
		_data = UTF8ByteArrayToString(stream.ToArray());
		
		// save player to file	
		SaveXML(m_CurrentPlayerName+".xml");
		
		Debug.Log(_data);
	}
	
	/// <summary>
	/// If the player has no file, defaults are saved to create one. An empty file leaves
	/// m_PlayerData as it was.
	/// </summary>
	public void LoadPlayer() {
		// check if file exist 	
		if(m_IsMac) {
			if(!File.Exists(_FileLocation+"/"+m_CurrentPlayerName+".xml")) {
				ResetPlayer();
				SavePlayer();
				return;
			}
		} else {
			if(!File.Exists(_FileLocation+"\\"+m_CurrentPlayerName+".xml")) {
				ResetPlayer();
				SavePlayer();
				return;
			}
		}
		
		// read_file
		StreamReader r;
		if(m_IsMac) {
			r = File.OpenText(_FileLocation+"/"+m_CurrentPlayerName+".xml");
		} else {
			 r = File.OpenText(_FileLocation+"\\"+m_CurrentPlayerName+".xml");
		}
		
		 string _info = r.ReadToEnd();
		r.Close();
		
		_data = _info;
		if(_data.ToString() != string.Empty) {
			// create a place to receive the deserialized stream that will come from XML
			XmlSerializer serializer = new XmlSerializer(typeof(S_PlayerData));
			
			// create a memory stream that will represent our XML, putting the XML (_data) into a UTF8 byte array
			MemoryStream stream = new MemoryStream(StringToUTF8ByteArray(_data));
			
			XmlTextWriter xmlWriter = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
			
			// Finally deserialize the memory stream into the player data
			m_PlayerData = (S_PlayerData)serializer.Deserialize(XmlReader.Create(stream));
		}
		
	}
	
	
	/// <summary>
	/// Scores data
	/// </summary>
	
	public struct S_ScoresData {
		public int[] scores;
		public string[] names;
	};
	
	public void LoadScores() {
		// first launch: no scores yet, so make them
		if(!File.Exists(_FileLocation + (m_IsMac ? "/" : "\\") + "Scores.xml")) {
			ResetScores();
			return;
		}
		
		// read_file
		StreamReader r;
		if(m_IsMac) {
			r = File.OpenText(_FileLocation + "/" + "Scores.xml" );
		} else {
			 r = File.OpenText(_FileLocation + "\\" + "Scores.xml" );
		}
		
		 string _info = r.ReadToEnd();
		r.Close();
		
		_data = _info;
		if(_data.ToString() != string.Empty) {
			// create a place to receive the deserialized stream that will come from XML
			XmlSerializer serializer = new XmlSerializer(typeof(S_ScoresData));
			
			// create a memory stream that will represent our XML, putting the XML (_data) into a UTF8 byte array
			MemoryStream stream = new MemoryStream(StringToUTF8ByteArray(_data));
			XmlTextWriter xmlWriter = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
			
			// Finally deserialize the memory stream into the scores data
			m_ScoresData = (S_ScoresData)serializer.Deserialize(XmlReader.Create(stream));
		}
	}
	
	public void SaveScores() {
		MemoryStream stream = new MemoryStream();
		
		// serialize our score in C# code into XML which is outputted in memory into the XmlTextWriter
		XmlSerializer serializer = new XmlSerializer(typeof(S_ScoresData));
		XmlTextWriter xmlWriter = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
		
		serializer.Serialize(xmlWriter, m_ScoresData);
		
		// This is what actually contains the XML.  our XMLTextWriter turned our scores into XML (which is not a byte array)
		stream = (MemoryStream)xmlWriter.BaseStream;
		
		// convert UTF8 byte array to string; reassigning the XML specific string to _data variable so we can save it
		_data = UTF8ByteArrayToString(stream.ToArray());
		
		// save score to file	
		SaveXML("Scores.xml");
	}
	
	/// <summary>
	/// Writes whatever _data holds, so each caller sets _data just before calling. An existing file
	/// is deleted and recreated. The SaveFiles folder must already exist, because CreateText does
	/// not create directories.
	/// </summary>
	void SaveXML(string filename) {	
		StreamWriter writer;
		FileInfo t;
		if(m_IsMac) {
			t = new FileInfo(_FileLocation + "/" + filename );
		} else {
			 t = new FileInfo(_FileLocation + "\\" + filename );
		}
		
		
		if(!t.Exists) {
			writer = t.CreateText();
		}
		else {
			t.Delete();
			writer = t.CreateText();
		}
		
		writer.Write(_data);
		writer.Close();
	}
}
