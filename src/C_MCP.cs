/*
 * Holds game-wide tuning values on one component: movement speeds, happiness and attention rates,
 * area-of-effect power and range, build integrity thresholds and camera zoom limits. Awake
 * publishes the component through m_Instance so other scripts can read the values without a
 * reference.
 */
using UnityEngine;

public class C_MCP : MonoBehaviour
{
	public static C_MCP m_Instance {get; private set;}
	
	public int[] m_LevelCompleteReq = new int[] {138, 242, -1};
	
	public float m_PathingHeight = 0.5f;
	
	public float m_HappyUpSpeed = 0.2f;
	public float m_HappyDownSpeed = 0.05f;
	public float m_AttentionSpanRegenerationRate = 0.02f;
	
	public float m_NormalAngrySpeed = 1.5f;
	public float m_HulkWalkSpeed = 1.0f;
	public float m_CatSpeed = 1.2f;
	public float m_AngryAnimSpeed = 1.0f;
	
	public float m_HulkDistractionTime = 10.0f;
	
	public float m_Aoe1Power = 0.8f;
	public int m_Aoe1Range = 3;
	public float m_Aoe2Power = 1.0f;
	public int m_Aoe2Range = 5;
	
	public float m_RequiredIntegrityRoad = 0.05f;
	public float m_RequiredIntegrity1x1 = 0.1f;
	public float m_RequiredIntegrity2x2 = 0.2f;
	public float m_RequiredIntegrity3x3 = 0.3f;
	
	public float m_MaxZoom = 15.0f;
	public float m_MinZoom = 3.0f;
	
	void Awake()
	{
		m_Instance = this;
	}
}
