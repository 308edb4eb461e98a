/*
 * Runs an orbit camera around a focus point on the ground: m_ViewAngle.x is yaw, m_ViewAngle.y is
 * pitch and m_CameraDistance sets how far back the camera sits. Each Update takes free input only
 * while m_ZoomTimer is -99; otherwise DoZoom moves the focus through a travel, hold and return
 * sequence begun by StartZoom or StartZoom2. A victory spin takes over input, fades out, saves
 * progress and loads the level-complete scene. The camera's position is rebuilt from focus, angles
 * and distance at the end of every frame.
 */
using UnityEngine;

public class C_Camera : MonoBehaviour {
	/// <summary>
	/// Set in Awake so other scripts can reach the camera.
	/// </summary>
	public static C_Camera m_Instance {get; private set; }
	public Camera m_pCamera;
	public Vector3 m_ViewAngle;
	public float m_CameraDistance;
	public Vector3 m_LastFocusPos;
	public Vector3 m_TargetFocusPos;
	public Vector3 m_LastMouse;
	public GameObject m_TargetObject;
	public bool m_Dragging;

	public Vector3 m_ZoomToPos;
	public Vector3 m_ZoomFromPos;
	/// <summary>
	/// -99 means idle; above 1 is travel, 0 to 1 is hold, -1 to 0 is return.
	/// </summary>
	public float m_ZoomTimer;
	public float m_ZoomTimerStep;
	public float m_ZoomTimerWaitStep;
	public float m_ZoomToDist;
	public float m_ZoomFromDist;
	public float m_ZoomToDistDivider;
	public float m_ZoomRotBefore;
	public bool m_ZoomReturn;
	
	public bool m_IsAuto;

	public float m_MaxZoom;
	public float m_MinZoom;
	
	//LOCK THE KEYS DUDE.
	public bool m_WASDLocked;
	public bool m_QELocked;
	public bool m_AllLocked;
	
	//Victory Spinning!
	public float m_VictorySpin;

	public GameObject m_pAudioListener;

	//Awake
	void Awake()
	{
		m_Instance = this;
	}
	
	void Start ()
	{
		Init ();	
	}

	void Init()
	{
		m_VictorySpin = 0;
		m_ZoomTimer = -99;
		m_ZoomToPos = new Vector3(0,0,0);
		m_pCamera = this.GetComponent<Camera>();
		m_CameraDistance = 5f;
		m_ViewAngle = new Vector3(4f, 27f, 0f);
		m_LastFocusPos = new Vector3(5f, 0f, 3f);
		m_LastMouse = Vector3.zero;
		m_TargetObject = null;
		m_Dragging = false;
		m_WASDLocked = false;
		m_QELocked = false;
		m_AllLocked = false;
		m_IsAuto = false;
	}

	/// <summary>
	/// Starting at 0.3 skips the travel phase, so the focus snaps to the target and holds for 0.3
	/// seconds before easing back.
	/// </summary>
	public void StartZoom(Vector3 target, bool gobackafter)
	{
		m_ZoomToDist = 5f;
		m_ZoomTimer = 0.3f;
		m_ZoomToPos = target;
		m_ZoomTimerStep = 1;
		m_ZoomTimerWaitStep = 1;
		m_ZoomRotBefore = m_ViewAngle.x;

		m_IsAuto = true;
		if(gobackafter)
		{
			m_ZoomFromPos = m_LastFocusPos;
			m_ZoomFromDist = m_CameraDistance;
			m_ZoomReturn = true;
		}
		else
		{
			// With no return, the first hold frame sets the timer to -99, so the zoom ends after a
			// single frame at the target.
			m_ZoomFromPos = m_ZoomToPos;
			m_ZoomFromDist = m_CameraDistance;
			m_TargetObject = null;
			m_ZoomReturn = false;
		}
	}
	
	public void StartZoom2(Vector3 target, bool gobackafter, float distance, float time)
	{
		StartZoom2(target, gobackafter, distance, time, 1);
	}
	
	public void StartZoom2(Vector3 target, bool gobackafter, float distance)
	{
		StartZoom2(target, gobackafter, distance, 1, 1);
	}
	/// <summary>
	/// Travel and return each take 1/time seconds and the hold takes 1/waittime, e.g. time 2 gives
	/// half-second moves.
	/// </summary>
	public void StartZoom2(Vector3 target, bool gobackafter, float distance, float time, float waittime)
	{
		m_ZoomToDist = distance;
		m_ZoomTimer = 2f;
		m_ZoomToPos = target;
		m_ZoomTimerStep = time;
		m_ZoomTimerWaitStep = waittime;
		m_ZoomRotBefore = m_ViewAngle.x;
		
		m_IsAuto = true;
		if(gobackafter)
		{
			m_ZoomFromPos = m_LastFocusPos;
			m_ZoomFromDist = m_CameraDistance;
			m_ZoomReturn = true;
		}
		else
		{
			m_ZoomFromPos = m_LastFocusPos;
			m_ZoomFromDist = m_CameraDistance;
			m_TargetObject = null;
			m_ZoomReturn = false;
		}
		m_ZoomToDistDivider = Vector3.Distance(target, m_ZoomFromPos);
		m_ZoomToDistDivider *= 10;
	}
	
	/// <summary>
	/// While the escape menu is active the zoom freezes at its current point.
	/// </summary>
	public void DoZoom()
	{
		if(C_GUI_EscapeOption.m_Instance.m_Active)
		{
			return;
		}
		
		// Blend factor timer-1 runs from 1 to 0, moving focus, distance and yaw from the start
		// values toward the target at yaw 0.
		if(m_ZoomTimer > 1)
		{
			m_ZoomTimer -= m_ZoomTimerStep * Time.deltaTime;
			m_LastFocusPos = Vector3.Lerp(m_ZoomToPos, m_ZoomFromPos, m_ZoomTimer - 1);
			m_CameraDistance = Mathf.Lerp(m_ZoomToDist, m_ZoomFromDist, m_ZoomTimer - 1);
			m_ViewAngle.x = Mathf.LerpAngle(0, m_ZoomRotBefore, m_ZoomTimer-1);
		}
		else if(m_ZoomTimer > 0)
		{
			// During the hold the camera sits at the target facing yaw 0.
			m_ZoomTimer -= m_ZoomTimerWaitStep * Time.deltaTime;
			m_LastFocusPos = m_ZoomToPos;
			m_CameraDistance = m_ZoomToDist;
			m_ViewAngle.x = 0;
			if(!m_ZoomReturn)
			{
				m_ZoomTimer = -99;
			}
		}
		else if(m_ZoomTimer > -1)
		{
			// Blend factor -timer runs from 0 to 1, easing from the target back to the stored
			// start.
			m_ZoomTimer -= m_ZoomTimerStep * Time.deltaTime;
			m_LastFocusPos = Vector3.Lerp(m_ZoomToPos, m_ZoomFromPos, m_ZoomTimer * -1);
			m_CameraDistance = Mathf.Lerp(m_ZoomToDist, m_ZoomFromDist, m_ZoomTimer * -1);
			m_ViewAngle.x = Mathf.LerpAngle(0, m_ZoomRotBefore, m_ZoomTimer * -1);
		}
		else if(m_ZoomTimer <= -1)
		{
			m_LastFocusPos = m_ZoomFromPos;
			m_ZoomTimer = -99;
			m_CameraDistance = m_ZoomFromDist;
		}
		if(m_ZoomTimer == -99)
		{
			m_IsAuto = false;
		}
	}
	
	/// <summary>
	/// Calls while a spin is running are ignored; otherwise the focus moves and distance becomes 8.
	/// </summary>
	public void StartVictorySpin(Vector3 focus)
	{
		if(m_VictorySpin > 0)
		{
			return;
		}
		if(m_VictorySpin == 0)
		{
			m_VictorySpin = 100;
		}
		m_LastFocusPos = focus;
		m_CameraDistance = 8;
	}
	
	public void VictorySpin()
	{
		m_AllLocked = true;
		C_Player.m_Instance.m_Frozen = true;
		C_Player.m_Instance.m_LMBLocked = true;
		C_Player.m_Instance.m_RMBLocked = true;
		// From 100 at 4.5 per second, the fade begins after about 8.9 seconds and the scene loads
		// after 20.
		m_VictorySpin -= 4.5f * Time.deltaTime;

		m_ViewAngle.x -= 25.0f * Time.deltaTime;
		if(m_ViewAngle.x < -360.0f)
		{
			m_ViewAngle.x += 360.0f;
		}
		if(m_ViewAngle.x > 360.0f)
		{
			m_ViewAngle.x -= 360.0f;
		}
		
		if(m_VictorySpin < 60)
		{
			m_Instance.GetComponent<C_Fade>().StartFade(new Color(0.0f, 0.0f, 0.0f, 1.0f), 3.0f);
		}
		if(m_VictorySpin < 10)
		{
			C_Persist p = C_Persist.m_Instance;
			if(p != null)
			{
				int level = C_Map.m_Instance.m_MapNumber;
				p.m_PlayerData.scores[level] = p.m_PercentComplete;
				// The next level is unlocked only if its completion requirement is above 0.
				if(C_MCP.m_Instance.m_LevelCompleteReq[level+1] > 0) p.m_PlayerData.locked[level+1] = 0;
				p.SavePlayer();
			}
			Application.LoadLevel("Scene_LevelComplete");
		}
	}
	
	void Update ()
	{
		// Zoom limits are read from C_MCP every frame, so changes there apply at once.
		m_MaxZoom = C_MCP.m_Instance.m_MaxZoom;
		m_MinZoom = C_MCP.m_Instance.m_MinZoom;
			
		Quaternion rot;

		Vector2 mov;
		mov.x = mov.y = 0;
		
		float alpha = 0f;
		
		//NO NO NO NO no no no Camera take last controll.
		if(m_VictorySpin > 0)
		{
			VictorySpin();
		}
		//Make sure camera zooming isnt happening!
		if(m_ZoomTimer == -99)
		{
			//Rotate Camera.
			if(!m_QELocked && !m_AllLocked)
			{
				// Dragging rotates by the mouse's movement since the last frame; on the first
				// frame the stored position snaps to the cursor so the view does not jump.
				if((Input.GetButton("Fire3")) || (Input.GetButton("Shift")))
				{
					if(!m_Dragging)
					{
						m_Dragging= true;
						//Snap to mouse coord.
						m_LastMouse = Input.mousePosition;
					}

					//Leftright.
					float dx = m_LastMouse.x - Input.mousePosition.x;
					dx *= 4f * Time.deltaTime;
					m_ViewAngle.x -= dx;
					
					if(m_ViewAngle.x < 0.0f)
					{
						m_ViewAngle.x += 360.0f;
					}
					if(m_ViewAngle.x > 360.0f)
					{
						m_ViewAngle.x -= 360.0f;
					}
					
					//XAxis.
					float dy = m_LastMouse.y - Input.mousePosition.y;
					dy *= 4f * Time.deltaTime;
					m_ViewAngle.y += dy;
					// Pitch is held between 11 and 46 degrees.
					if(m_ViewAngle.y > 46)
					{
						m_ViewAngle.y = 46;
					}
					else if(m_ViewAngle.y < 11)
					{
						m_ViewAngle.y = 11;
					}
					if(m_ViewAngle.y < 0.0f)
					{
						m_ViewAngle.y += 360.0f;
					}
					if(m_ViewAngle.y > 360.0f)
					{
						m_ViewAngle.y -= 360.0f;
					}
					
					m_LastMouse.x = Input.mousePosition.x;
					m_LastMouse.y = Input.mousePosition.y;
				}
				else
				{
					m_Dragging = false;
				}
			
			//Now GP Buttons.
			}
			// Q and E turn the yaw at 60 degrees per second.
			if(!m_QELocked && !m_AllLocked)
			{
				//Rotate Camera.
				if(Input.GetButton("q"))
				{
					m_ViewAngle.x -= 60f * Time.deltaTime; 
					if(m_ViewAngle.x < 0.0f)
					{
						m_ViewAngle.x += 360.0f;
					}
				}
				
				if(Input.GetButton("e"))
				{
					m_ViewAngle.x += 60f * Time.deltaTime;
					if(m_ViewAngle.x > 360.0f)
					{
						m_ViewAngle.x -= 360.0f;
					}
				}
			}
		}
		
		//Zoom Camera.
		float a = Input.GetAxis("Mouse ScrollWheel");
		// Scroll input is scaled by 200 per second; the zoom buttons replace it with a fixed 10
		// per second.
		a *= 200f;
		a *= Time.deltaTime;
		
		if(Input.GetButton("zoom in"))
		{
			a = 10f * Time.deltaTime;
		}
		if(Input.GetButton("zoom out"))
		{
			a = -10f * Time.deltaTime;
		}
		
		//Zoom Camera.
		if(!m_AllLocked && m_ZoomTimer == -99)
		{
			m_CameraDistance -= a;
		}
		// The clamp runs before DoZoom, so during a zoom the distance DoZoom sets is used for that
		// frame.
		if(m_CameraDistance > m_MaxZoom)
		{
			m_CameraDistance = m_MaxZoom;
		}
		else if(m_CameraDistance < m_MinZoom)
		{
			m_CameraDistance = m_MinZoom;
		}
		
		float cameraup = 0;
		
		//Translate target point.
		//GET THE ANGLE OF THE CAMERA PLZ
		rot = Quaternion.Euler(0f, m_ViewAngle.x, 0f);
		// Panning uses a yaw-only rotation so movement stays flat on the ground, at 6 units per
		// second.
		alpha = 0;
		
		//Veritical / WS
		if(m_ZoomTimer == -99)
		{
			if(!m_WASDLocked && !m_AllLocked)
			{
				alpha = Input.GetAxis("Vertical") + mov.y;
			}
			alpha *= 6f;
			alpha *= Time.deltaTime;
			if(alpha != 0)
			{
				// Any pan input stops following m_TargetObject.
				m_TargetObject = null;
			}
			m_LastFocusPos = m_LastFocusPos + (rot * Vector3.forward * alpha);
			
			//Horozontal / WD
			if(!m_WASDLocked && !m_AllLocked)
			{
				alpha = Input.GetAxis("Horizontal") + mov.x;
			}
			alpha *= 6;
			alpha *= Time.deltaTime;
			if(alpha != 0)
			{
				m_TargetObject = null;
			}
			m_LastFocusPos = m_LastFocusPos + (rot * Vector3.right * alpha);
		}
		
		// The full rotation includes pitch and places the camera behind and above the focus.
		rot = Quaternion.Euler(m_ViewAngle.y, m_ViewAngle.x, 0f);
		
		//Follow Target?
		if(m_ZoomTimer == -99)
		{
			if(m_TargetObject != null)
			{
				FollowTarget();
			}
		}
		
		//Now just soft cap camera.
		if(m_LastFocusPos.x < 0)
		{
			// Focus is kept inside a 0 to 32 square on x and z, before DoZoom runs.
			m_LastFocusPos.x = 0;
		}
		else if(m_LastFocusPos.x > 32)
		{
			m_LastFocusPos.x = 32;
		}
		if(m_LastFocusPos.z < 0)
		{
			m_LastFocusPos.z = 0;
		}
		else if(m_LastFocusPos.z > 32)
		{
			m_LastFocusPos.z = 32;
		}
		
		if(m_ZoomTimer > -99)
		{
			DoZoom();
		}
		
		
		//Hardcode focus position.
		m_LastFocusPos.y = 0.3f;
		// The camera sits m_CameraDistance back along the view direction from a focus pinned at
		// height 0.3.
		Vector3 pos = m_LastFocusPos - (rot * Vector3.forward * m_CameraDistance + new Vector3(0, -cameraup, 0));
		m_LastFocusPos.y = 0.3f;
		
		//Move the camera.
		m_pCamera.transform.position = pos;
		m_pCamera.transform.LookAt(m_LastFocusPos);
	}
	
	public void StartOnAngry()
	{
		GameObject AngryManager = GameObject.Find("P_AngryManager").gameObject;
		C_AngryManager pC_Manager = AngryManager.GetComponent<C_AngryManager>();
		
		// Follows the first agent in the manager's list.
		m_TargetObject = pC_Manager.m_AngryList[0];
	}

	void FollowTarget()
	{
		if(m_TargetObject != null)
		{
			Vector3 target = m_TargetObject.transform.position;
			Vector3 camfocus = m_LastFocusPos;
			
			// Moves a tenth of the distance per frame: at 5 units away the focus goes halfway, and
			// at 10 or more it snaps onto the target.
			float dist = Vector3.Distance(target, camfocus);
			dist /= 10;
			camfocus = Vector3.Lerp(camfocus, target, dist);
			
			m_LastFocusPos = camfocus;
		}
	}
}
