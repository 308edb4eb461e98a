/*
 * Toggles a pause menu on the Escape key: showing it nearly freezes game time, and Resume restores
 * normal speed.
 */
using UnityEngine;

public class C_GUI_EscapeOption : MonoBehaviour
{
	public GameObject	m_pEscMenu;
	public bool			m_Active;

	public static C_GUI_EscapeOption m_Instance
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
		m_pEscMenu = GameObject.Find("Options_Panel").gameObject;
		
		m_pEscMenu.SetActiveRecursively(false);
		
		m_Active = false;
	}
	
	void Update()
	{
		if( Input.GetKeyDown("escape") )
		{
			if( !m_Active )
			{
				ShowOptions();
			}
			else if( m_Active )
			{
				Resume();
			}
		}
	}
	
	private void ShowOptions()
	{
		m_Active = true;
		m_pEscMenu.SetActiveRecursively(true);
		// A tiny scale rather than zero slows the game almost to a stop.
		Time.timeScale = 0.0001f;
	}

	public void Resume()
	{
		m_Active = false;
		m_pEscMenu.SetActiveRecursively(false);
		
		Time.timeScale = 1.0f;
	}
	
	public void Quit()
	{
		// Time.timeScale carries over into the loaded scene, so normal speed is restored first.
		Time.timeScale = 1.0f;
		Application.LoadLevel("Scene_Menu");
	}
}
