/*
 * Turns mouse and focus-key input into selection and orders: it tracks one focused angry and one
 * focused building, casts a ray from each click into the scene and, by the hit object's tag,
 * refocuses, selects or hands a target to the focused angry. A click that changes angry focus
 * clears the camera's m_TargetObject, and StartFollowing sets it again, so the view follows the
 * new angry only after the Focus button or FindStarterAngry. Awake publishes the instance; Start
 * then looks up the map and camera by object name and builds the ray mask.
 */
using UnityEngine;

public class C_Player : MonoBehaviour {
	
	public GameObject m_FocusAngry;
	public GameObject m_FocusBuilding;
	
	public C_Map m_pMap;
	public C_Camera m_pC_Camera;
	
	public static C_Player m_Instance { get; private set;}
	
	public bool m_Frozen;
	
	public bool m_LMBLocked;
	public bool m_RMBLocked;
	
	public LayerMask m_LayerToIgnore;
	public LayerMask m_LayerMask;

	
	void Awake () {	
		// Set in Awake so other scripts can reach m_Instance during their own Start.
		m_Instance = this;	
	}
	
	// Use this for initialization
	void Start () {
		Init();
		
		// Inverting the ignored layers gives a mask that hits every layer except those; it is
		// built after Init and before the first Update raycast.
		m_LayerMask = ~m_LayerToIgnore.value;
	}
	
	void Init() {
		m_LMBLocked = false;
		m_RMBLocked = false;
		m_Frozen = false;
		
		// Lookups go by scene object name, so P_Map and P_Camera are expected to exist when Start
		// runs.
		GameObject d = GameObject.Find("P_Map").gameObject;
		m_pMap = d.GetComponent<C_Map>();	
		
		d = GameObject.Find("P_Camera").gameObject;
		m_pC_Camera = d.GetComponent<C_Camera>();
	}
	
	
	public void FindStarterAngry(GameObject target) {
		if(target == null) return;
		
		m_FocusAngry = target;
		m_FocusAngry.SendMessage("SetFocus");
		
		// Clearing the target first and then calling StartFollowing leaves the camera on the new
		// angry.
		m_pC_Camera.m_TargetObject = null;
		
		StartFollowing();
	}
	
	public void StartFollowing() {
		if(m_FocusAngry != null) { 
			m_pC_Camera.m_TargetObject = m_FocusAngry;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// While the escape menu is open or the player is frozen, no focus or click input is read.
		if(C_GUI_EscapeOption.m_Instance.m_Active) return;
		if(m_Frozen) return;

		// Checked as held, not pressed, so the camera is re-targeted on every frame the button is
		// down.
		if(Input.GetButton("Focus")) {
			StartFollowing();
		}
		
		if(!m_LMBLocked && Input.GetButtonDown("Fire1")) {
			// Button index 0 is a left-click selection and 1 is a right-click order.
			TrySelect(Input.mousePosition.x, Input.mousePosition.y, 0);
		}
		
		if(!m_RMBLocked && Input.GetButtonDown("Fire2")) {
			TrySelect(Input.mousePosition.x, Input.mousePosition.y, 1);
		}
		
	}
	
	public void DropAngrySelection() {
		if(m_FocusAngry != null) { 
			m_FocusAngry.SendMessage("DropFocus");
		}
		m_FocusAngry = null;		
	}
	
	public void SelectNewBuilding(GameObject gob) { 
		if(m_FocusBuilding != null) { 
			// The previous building loses its focus flag before the new one gets it, so at most
			// one building set through here is flagged. The object passed in must carry
			// C_BuildingInfo.
			m_FocusBuilding.GetComponent<C_BuildingInfo>().m_IsFocus = false;
		}
		
		m_FocusBuilding = gob;
		m_FocusBuilding.GetComponent<C_BuildingInfo>().m_IsFocus = true;
	}
	
	void TrySelect(float fx, float fy, int button) {
		GameObject d = GameObject.Find("P_GUIManager2").gameObject;
		UIManager _UIManager = d.GetComponent<UIManager>();
		// Clicks over the UI are ignored so that panel buttons do not also select scene objects.
		if(_UIManager.DidAnyPointerHitUI()) {
			return;
		}

		Vector3 tc;
		
		// store previous selection for selection change sfx functionality
		GameObject oldselection = m_FocusBuilding;
		
		// The ray stops at 600 units and skips the layers removed from m_LayerMask.
		Ray _RayPick = m_pC_Camera.m_pCamera.ScreenPointToRay(new Vector3(fx,fy,0.0f));
		RaycastHit _RaycastPick;
		if(Physics.Raycast(_RayPick,out _RaycastPick, 600.0f, m_LayerMask))
		{
			tc = _RaycastPick.point;
			// The hit point is flattened to a fixed height before it is handed on as an order
			// target.
			tc.y = 0.5f;
			
			d = _RaycastPick.transform.gameObject;
				
			// Each tag test is independent, but a hit object has one tag, so only its branch runs.
			if(d.tag == "AngryTag" && button == 0) {
				C_GlobalSoundManager.m_Instance.Play(0);
				
				if(m_FocusAngry != null) { 
					m_FocusAngry.SendMessage("DropFocus");
				}
				
				m_FocusAngry = d;
				m_FocusAngry.SendMessage("SetFocus");
				
				m_pC_Camera.m_TargetObject = null;
			}
			
			if(d.tag == "AngryTag" && button == 1) {
				C_GlobalSoundManager.m_Instance.Play(0);
				
				// Orders go only to a focused object that is still tagged as an angry.
				if(m_FocusAngry != null && m_FocusAngry.tag == "AngryTag") {	
					m_FocusAngry.GetComponent<C_AngryActions>().NewTargetAngry(d, tc);
				}
			}
			
			if(d.tag == "HulkTag" && button == 1) {				
				C_GlobalSoundManager.m_Instance.Play(0);
			
				if(m_FocusAngry != null && m_FocusAngry.tag == "AngryTag") {	
					m_FocusAngry.GetComponent<C_AngryActions>().NewTargetHulk(d, tc);					
				}
			}
			
			if(d.tag == "BuildingTag" && button == 0) {				
				SelectNewBuilding(d);
			}
			
			if(d.tag == "BuildingTag" && button == 1) {				
				// The building is selected first so that m_FocusBuilding is the clicked one when
				// it is passed as the target.
				SelectNewBuilding(d);
				
				if(m_FocusAngry != null && m_FocusAngry.tag == "AngryTag") {	
					m_FocusAngry.GetComponent<C_AngryActions>().NewTargetBuilding(m_FocusBuilding, tc);
				}
			}
			
			if(d.tag == "NeedStaffTag" && button == 0) {				
				SelectNewBuilding(d);
			}
			
			if(d.tag == "NeedStaffTag" && button == 1) {				
				SelectNewBuilding(d);
				
				if(m_FocusAngry != null) {	
					// Sound 3 plays for any focused object, but the order message goes only to one
					// tagged AngryTag.
					if(m_FocusAngry.tag == "AngryTag") m_FocusAngry.SendMessage("NewTargetStaffBuilding", m_FocusBuilding);
					C_GlobalSoundManager.m_Instance.Play(3);
				}
			}
			
			// skill pickup spawn points
			if(d.tag == "SkillTag") {
				if(button == 1 || button == 0) {
					if(m_FocusAngry != null) {
						// Left and right clicks both send the pickup to the focused angry; with
						// nothing focused the click does nothing.
						m_FocusAngry.SendMessage("SkillPickup", d);
						C_GlobalSoundManager.m_Instance.Play(3);
					}
				}
			}
			
			// hat pickup spawn points
			if(d.tag == "PropTag") {
				if(button == 1 || button == 0) {
					if(m_FocusAngry != null) {
						m_FocusAngry.SendMessage("PropPickup", d);
						C_GlobalSoundManager.m_Instance.Play(3);
					}
				}
			}
			
			// play sound for building selection
			if(oldselection != m_FocusBuilding) C_GlobalSoundManager.m_Instance.Play(0);
		}
	}
}
