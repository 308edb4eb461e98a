/*
 * Shows the level map from saved progress. SetMap writes the score of each of seven cut-outs and
 * shows or hides each one by its locked flag. Update then bobs the last unlocked cut-out's Area up
 * and down. m_Done is set only once SetMap has read C_Persist, so the map keeps retrying until
 * C_Persist exists.
 */
using UnityEngine;

public class C_GUI_LevelMap : MonoBehaviour
{
	public GameObject[]	m_CutOuts;
	public bool			m_Done;
	
	public GameObject	m_NextLevel;
	
	public static C_GUI_LevelMap m_Instance
	{
		get;
		private set;
	}
	
	void Awake() 
	{
		m_Instance = this;
	}
	
	void Start()
	{
		m_Done = false;
		m_NextLevel = null;
		
		SetMap();
	}
	
	void Update()
	{
		if( !m_Done )
		{
			SetMap();
		}
		
		if( m_Done )
		{
			Vector3 pos = m_NextLevel.transform.Find("Area").transform.position;
			// The sine step is added to the current position on each frame, so the Area moves by
			// accumulated steps rather than around a fixed point.
			float inc = 0.01f * Mathf.Sin( Time.time*6.0f );
			pos.y += inc;
			m_NextLevel.transform.Find("Area").transform.position = pos;
		}
		
		// Refresh the display of the map as we enable it,
		//   in case some other level has been completed
		if( transform.gameObject.active )
		{
			SetMap();
		}
	}
	
	public void SetMap()
	{
		if( C_Persist.m_Instance == null )
		{
			return;
		}
		
		// Covers indices 0 to 6 inclusive, so m_CutOuts and both saved arrays need at least seven
		// entries.
		for( int i=0; i<=6; ++i )
		{
			SpriteText st = m_CutOuts[i].transform.Find("score/SpriteText").GetComponent<SpriteText>();
			st.Text = C_Persist.m_Instance.m_PlayerData.scores[i] + " %";
			
			SetCutOut( i, C_Persist.m_Instance.m_PlayerData.locked[i] );
		}
		
		m_Done = true;
	}
	
	private void SetCutOut( int which, int locked )
	{
		// Any locked value above zero hides the cut-out, its button and its score.
		if( locked > 0 )
		{

			m_CutOuts[which].SetActiveRecursively(false);
			
			m_CutOuts[which].renderer.enabled = false;
			m_CutOuts[which].transform.Find("Area").renderer.enabled = false;
			m_CutOuts[which].transform.Find("Area").GetComponent<UIButton>().enabled = false;
			
			m_CutOuts[which].transform.Find("score").renderer.enabled = false;	
			m_CutOuts[which].transform.Find("score/SpriteText").renderer.enabled = false;	
		}
		else
		{
			m_CutOuts[which].SetActiveRecursively(true);
			
			m_CutOuts[which].renderer.enabled = true;
			m_CutOuts[which].transform.Find("Area").renderer.enabled = true;
			m_CutOuts[which].transform.Find("Area").GetComponent<UIButton>().enabled = true;
			
			m_CutOuts[which].transform.Find("score").renderer.enabled = true;	
			m_CutOuts[which].transform.Find("score/SpriteText").renderer.enabled = true;		
			
			// Later unlocked cut-outs overwrite this, so after SetMap it holds the unlocked
			// cut-out with the highest index.
			m_NextLevel = m_CutOuts[which];
		}
	}
}
