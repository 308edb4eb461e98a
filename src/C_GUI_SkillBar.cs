/*
 * Mirrors the skills of whichever Angry the player focuses onto fixed toggle widgets: a portrait,
 * three skill buttons, three state indicators and an attention meter. Start finds the widgets by
 * scene name. Each Update re-reads the player's focus, derives a status code per slot, then pushes
 * portrait, buttons, states and meter in turn. The static instance lets skill buttons route taps
 * and rollovers here.
 */
using UnityEngine;

public class C_GUI_SkillBar : MonoBehaviour
{
  public static C_GUI_SkillBar m_Instance	{ get; private set; }
	
	public GameObject			m_Parent;			//The Angry currently feeding info to our controls
	public C_AngryActions  m_pC_Angry;		//Panel's current target C_AngryActions script
  public C_Player             m_pC_Player;     //Player script
  public UIStateToggleBtn     m_pPortrait;
	public UIStateToggleBtn   	m_pSkill1;
	public UIStateToggleBtn   	m_pSkill2;
	public UIStateToggleBtn   	m_pSkill3;
	public UIStateToggleBtn   	m_pState1;
	public UIStateToggleBtn   	m_pState2;
	public UIStateToggleBtn		m_pState3;
	public UIStateToggleBtn		m_pAttnMeter;
	public int					      m_NumSkills = 3; 	//Total skills available

	public int					      m_Rollover;			//The button rolled over
	public int[] 				      m_Skills;			  //The current skills
	public int					      m_ActiveSkillSlot = -1;//What skill (see above) is in which skill slot (1-3)
	public int[] 				      m_SkillStatus;	//And the status of that skill
	
	void Awake()
	{
		// Set in Awake so it exists before any button's input delegate reaches for it.
		m_Instance = this;
	}

	public bool			      m_Locked; //Tutorial locks

  // Use this for initialization
  void Start()
  {
    m_Locked = false;

    m_Rollover = -1;
    // Both arrays are sized by m_NumSkills, but slots 0-2 are indexed directly below and in
    // SetButtons and SetStates, so m_NumSkills must be at least 3.
    m_Skills = new int[m_NumSkills];
    m_SkillStatus = new int[m_NumSkills];

    m_Skills[0] = 0;
    m_Skills[1] = 0;
    m_Skills[2] = 0;

    ResetSkillStatus();

    m_Parent = null;
    m_ActiveSkillSlot = -1;

    m_pC_Player = C_Player.m_Instance.GetComponent<C_Player>();

    // Each named widget must exist in the scene when Start runs; if one is missing, Find returns
    // null and this line throws.
    GameObject temp = GameObject.Find("SkillBar-Portrait").gameObject;
    m_pPortrait = temp.GetComponent<UIStateToggleBtn>();
    m_pPortrait.controlIsEnabled = false;

    temp = GameObject.Find("SkillBar-Button1").gameObject;
    m_pSkill1 = temp.GetComponent<UIStateToggleBtn>();

    temp = GameObject.Find("SkillBar-Button2").gameObject;
    m_pSkill2 = temp.GetComponent<UIStateToggleBtn>();

    temp = GameObject.Find("SkillBar-Button3").gameObject;
    m_pSkill3 = temp.GetComponent<UIStateToggleBtn>();

    temp = GameObject.Find("SkillBar-State1").gameObject;
    m_pState1 = temp.GetComponent<UIStateToggleBtn>();

    temp = GameObject.Find("SkillBar-State2").gameObject;
    m_pState2 = temp.GetComponent<UIStateToggleBtn>();

    temp = GameObject.Find("SkillBar-State3").gameObject;
    m_pState3 = temp.GetComponent<UIStateToggleBtn>();

    temp = GameObject.Find("SkillBar-Meter").gameObject;
    m_pAttnMeter = temp.GetComponent<UIStateToggleBtn>();
  }

  public void RolloverButton(int whichbutton)
  {
    m_Rollover = whichbutton;
  }

  public void ResetSkillStatus()
  {
    for (int i = 0; i < m_NumSkills; i++)
    {
      m_SkillStatus[i] = 0;
    }

    m_ActiveSkillSlot = -1;
  }

  // Update is called once per frame
  void Update()
  {
    // The target is re-read every frame, so a focus change on the player retargets the bar with no
    // extra call.
    if (m_pC_Player.m_FocusAngry != null)
    {
      m_Parent = m_pC_Player.m_FocusAngry;
      m_pC_Angry = m_Parent.GetComponent<C_AngryActions>();
    }
    else
    {
      m_Parent = null;
      m_pC_Angry = null;
    }

    if (m_Parent == null)
    {
      ResetSkillStatus();
      ShowNothing();
      return;
    }

    // An Angry not using any skill reports no active slot, even if its own m_ActiveSkillSlot still
    // holds a value.
    if (m_pC_Angry.m_UsingSkill == -1)
      m_ActiveSkillSlot = -1;
    else
      m_ActiveSkillSlot = m_pC_Angry.m_ActiveSkillSlot;
    
    // Arrays are references, so this shares the Angry's skill array rather than copying it.
    m_Skills = m_pC_Angry.m_Skills;

    for (int i = 0; i < m_NumSkills; i++)
    {
      m_SkillStatus[i] = 0;
      // Codes: 0 idle, 1 active with no target or at target with no duration left, 2 heading to
      // target, 3 at target with duration running. For example, a target set, m_AtTargetLocation 1
      // and m_SkillDuration 0.5 give 3.
      if (m_ActiveSkillSlot == i)
      {
        m_SkillStatus[i] = 1;
        if (m_pC_Angry.m_TargetPosition == Vector3.zero)
        {
          m_SkillStatus[i] = 1;
        }
        else if (m_pC_Angry.m_AtTargetLocation == 0)
        {
          m_SkillStatus[i] = 2;
        }
        else if (m_pC_Angry.m_SkillDuration > 0)
        {
          m_SkillStatus[i] = 3;
        }
      }
    }





    SetPortrait();
    SetButtons();
    SetStates();
    SetMeter();


  }

  public void ShowNothing()
  {
    // 18 lies above every portrait index SetPortrait can produce, which is at most 5 + 12 = 17.
    m_pPortrait.SetState(18);
    m_pSkill1.SetState(0);
    m_pSkill2.SetState(0);
    m_pSkill3.SetState(0);
    m_pAttnMeter.gameObject.transform.localScale = new Vector3(0, 1.5f, 1);
  }

	public void HitButton(int whichbutton)
	{
		// Taps are ignored while tutorial-locked or with no focused Angry, and the click sound
		// plays only when the activation is forwarded.
		if (m_Locked || m_pC_Angry == null) { return; }
		m_pC_Angry.SkillActivate(whichbutton);

		C_GlobalSoundManager.m_Instance.Play(4);	//Button click GLOBAL SOUND
	}

	private  void SetMeter()
	{
		float theMeter = 0;
		theMeter = m_pC_Angry.m_AttentionSpan;
		// Attention span scales the meter width linearly, so 10 gives an x scale of 26.
		theMeter = theMeter * 2.6f;
    m_pAttnMeter.gameObject.transform.localScale = new Vector3(theMeter, 1.1f, 1);
	}

	private void SetButtons()
	{
		int theStatus = m_Skills[0];
		if (theStatus < 0){ theStatus = 0; }
    m_pSkill1.SetState(theStatus);
    
    theStatus = m_Skills[1];
    if (theStatus < 0){
        theStatus = 0;
    }
    m_pSkill2.SetState(theStatus);
    
    theStatus = m_Skills[2];
    if (theStatus < 0){
        theStatus = 0;
    }
    m_pSkill3.SetState(theStatus);
	}

	private void SetStates()
	{
    // Status 3 shares indicator state 2 with status 2; any other value leaves the indicator
    // unchanged.
    int theStatus = m_SkillStatus[0];
    if (theStatus == 0){
        m_pState1.SetState(0);
    }else if (theStatus == 1){
        m_pState1.SetState(1);
    }else if (theStatus == 2){
        m_pState1.SetState(2);
    }else if (theStatus == 3){
        m_pState1.SetState(2);
    }

    theStatus = m_SkillStatus[1];
    if (theStatus == 0){
        m_pState2.SetState(0);
    }else if (theStatus == 1){
        m_pState2.SetState(1);
    }else if (theStatus == 2){
        m_pState2.SetState(2);
    }else if (theStatus == 3){
        m_pState2.SetState(2);
    }

    theStatus = m_SkillStatus[2];
    if (theStatus == 0){
        m_pState3.SetState(0);
    }else if (theStatus == 1){
        m_pState3.SetState(1);
    }else if (theStatus == 2){
        m_pState3.SetState(2);
    }else if (theStatus == 3){
        m_pState3.SetState(2);
    }
	}
	
	//Show current angry's state
	private void SetPortrait()
	{
		int theState = 0;

		if (m_pC_Angry.m_HappinessLevel == 1) { theState = 0; }
		if (m_pC_Angry.m_HappinessLevel == 2) { theState = 1; }
		if (m_pC_Angry.m_HappinessLevel == 3) { theState = 2; }
		if (m_pC_Angry.m_HappinessLevel == 4) { theState = 3; }
		// Because of this order, sleep overrides fugue and either overrides happiness; a happiness
		// outside 1-4 stays at 0.
		if (m_pC_Angry.m_FugueState) { theState = 5; }
		if (m_pC_Angry.m_Asleep) { theState = 4; }

    // Each archetype selects a block of six portrait states. Asleep with archetype 2 gives 4 + 6 =
    // 10, and happiness 3 with archetype 3 gives 2 + 12 = 14.
    if (m_pC_Angry.m_Archetype == 2)
        theState += 6;
    if (m_pC_Angry.m_Archetype == 3)
        theState += 12;

    m_pPortrait.SetState(theState);
  }
  
}
