using UnityEngine;

/// <summary>
/// Places a skill book at this building's doorway and makes another one some time after the
/// previous book is gone.
/// </summary>
public class C_BuildingSkillManager : MonoBehaviour {
	
	public GameObject m_pSkillBookPrefab;
	public float m_RespawnCounter;
	public float m_RespawnTime;
	public bool m_IsBook;
	public GameObject m_pCheckPresence;
	
	/// <summary>
	/// The first book appears one second after start, and later ones five seconds after the
	/// previous book disappears.
	/// </summary>
	void Start()
	{
		// Set the respawn time
		m_RespawnTime = 5;
		
		// Set the book outside status to false
		m_IsBook = false;
		
		// Set the respawn counter to pre-spawn
		m_RespawnCounter = 1.0f;
		
		// Set the presence checker to null
		m_pCheckPresence = null;
	}
	void Update()
	{
		// A destroyed Unity object compares equal to null, so picking up the book clears the flag
		// here.
		if(m_pCheckPresence == null)
		{
			m_IsBook = false;
		}
		
		// Update the respawn counter...
		if(m_IsBook == false && m_RespawnCounter <= 0)
		{
			m_RespawnCounter = m_RespawnTime;
		}
		
		if(m_RespawnCounter > 0)
		{
			m_RespawnCounter -= 1.0f * Time.deltaTime;
			if(m_RespawnCounter <= 0)
			{
				// Spawn ze books
				Vector3 pos;
				
				// Needs a C_BuildingInfo on the same object, and its doorway offset must be set by
				// Init before the first spawn.
				C_BuildingInfo m_pC_BI = GetComponent<C_BuildingInfo>();
				
				pos = transform.position + m_pC_BI.m_DoorwayOffset;
				// Height is fixed at 0.8 whatever the doorway height.
				pos.y = 0.8f;
				
			    C_FXManager.m_Instance.AddFx(pos, 4, 1.0f);

			    C_GlobalSoundManager.m_Instance.PlayInSpace(sounds.SOUND_BUILDED, pos);

				GameObject newObj  = Instantiate(m_pSkillBookPrefab, pos, Quaternion.identity) as GameObject;
				// Requires an object named P_PickUps in the scene.
				newObj.transform.parent = GameObject.Find("P_PickUps").transform;
				
				m_pCheckPresence = newObj;
				
				m_IsBook = true;
			}
		}
	}
	


}
