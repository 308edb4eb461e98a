/*
 * Drives a character's legacy Animation clips and keeps one matching hand-held prop attached
 * during work loops. Awake finds the model as the child P_CharacterModel, and every frame Update
 * copies a global speed from C_MCP onto the walk clip. Play cross-fades to a named clip and
 * destroys the current prop. For each prop-carrying loop, it then instantiates a prefab as a child
 * of the model and restarts that prop's own clip. At most one prop exists at a time, referenced by
 * m_pProp.
 */
using UnityEngine;

public class C_AngryAnim : MonoBehaviour 
{
    public GameObject	m_pModel;
    public string 		m_CurrentAnim;

    /// <summary>
    /// Prefabs the Prop methods instantiate, by number: 1 brush, 2 yoyo, 3 guitar, 4 spanner, 5
    /// floor sweep, 6 wall, 7 cup, 8 trimmer, 9 paint brush.
    /// </summary>
    public GameObject m_pPropPrefab1;
    public GameObject m_pPropPrefab2;
    public GameObject m_pPropPrefab3;
    public GameObject m_pPropPrefab4;
    public GameObject m_pPropPrefab5;
    public GameObject m_pPropPrefab6;
    public GameObject m_pPropPrefab7;
    public GameObject m_pPropPrefab8;
    public GameObject m_pPropPrefab9;
    /// <summary>
    /// The one prop currently attached to the model. Play destroys it and sets it to null before
    /// any new prop is made, so switching clips never leaves two props on the character.
    /// </summary>
    public GameObject m_pProp;

	// Use this for initialization
	void Awake () 
    {
        m_CurrentAnim =  string.Empty;
        // Done in Awake so m_pModel is set before any other script's Start can call Play.
        GetModelReference();
        m_pProp = null;
	}

    //-----------------------------------------------------------------------------

    // Use this for initialization
    void Start()
    {

    }

    //-----------------------------------------------------------------------------

    void GetModelReference()
    {
        // Looks up the direct child named P_CharacterModel; all clip control in this class goes
        // through that object's Animation component.
        m_pModel = transform.Find("P_CharacterModel").gameObject;
        if( m_pModel == null )
        {
            return;
        }
    }

    //-----------------------------------------------------------------------------

    // Update is called once per frame
    void Update () 
    {
        // Copied every frame so a change to the global speed takes effect at once on the walk
        // clip; the model must have a clip named walk.
        m_pModel.animation["walk"].speed = C_MCP.m_Instance.m_AngryAnimSpeed;
	}

    //-----------------------------------------------------------------------------

    void PropBrush()
    {
        // Spawned at the model's position, then parented so it follows the model as it moves.
        m_pProp = Instantiate( m_pPropPrefab1,
                            m_pModel.transform.position,
                            Quaternion.identity) as GameObject;
        m_pProp.transform.parent = m_pModel.transform;
        m_pProp.name = "P_Brush";
        // This world position is overwritten on the next line; only the local offset (0.09, 0,
        // 0.1) from the model remains.
        m_pProp.transform.position = Vector3.zero;
        m_pProp.transform.localPosition = new Vector3(0.09f, 0.0f, 0.1f);
    }
    //-----------------------------------------------------------------------------

    void PropYoYo()
    {
        m_pProp = Instantiate( m_pPropPrefab2,
                            m_pModel.transform.position,
                            Quaternion.identity) as GameObject;
        m_pProp.transform.parent = m_pModel.transform;
        // The prop was spawned with identity world rotation; zeroing its local angles after
        // parenting makes it take on the model's rotation instead.
        m_pProp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f); 
        m_pProp.name = "P_YoYo";
    }
    //-----------------------------------------------------------------------------
   
    void PropGuitar()
    {
        m_pProp = Instantiate( m_pPropPrefab3,
                            m_pModel.transform.position,
                            Quaternion.identity) as GameObject;
        m_pProp.transform.parent = m_pModel.transform;
        m_pProp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f); 
        m_pProp.name = "P_Guitar";
    }
    //-----------------------------------------------------------------------------

    void PropSpanner()
    {
        m_pProp = Instantiate( m_pPropPrefab4,
                            m_pModel.transform.position,
                            Quaternion.identity) as GameObject;
        m_pProp.transform.parent = m_pModel.transform;
        m_pProp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f); 
        m_pProp.name = "P_Spanner";
    }
    //-----------------------------------------------------------------------------
    
    void PropSweep()
    {
        m_pProp = Instantiate( m_pPropPrefab5,
                            m_pModel.transform.position,
                            Quaternion.identity) as GameObject;
        m_pProp.transform.parent = m_pModel.transform;
        m_pProp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f); 
        m_pProp.name = "P_Sweep";
    }
    //-----------------------------------------------------------------------------
    
    void PropWall()
    {
        m_pProp = Instantiate( m_pPropPrefab6,
                            m_pModel.transform.position,
                            Quaternion.identity) as GameObject;
        m_pProp.transform.parent = m_pModel.transform;
        m_pProp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f); 
        m_pProp.name = "P_Wall";
    }
    //-----------------------------------------------------------------------------

    void PropCup()
    {
        m_pProp = Instantiate( m_pPropPrefab7,
                            m_pModel.transform.position,
                            Quaternion.identity) as GameObject;
        m_pProp.transform.parent = m_pModel.transform;
        m_pProp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f); 
        m_pProp.name = "P_Cup";
    }
    //-----------------------------------------------------------------------------

    void PropTrimmer()
    {
        m_pProp = Instantiate( m_pPropPrefab8,
                            m_pModel.transform.position,
                            Quaternion.identity) as GameObject;
        m_pProp.transform.parent = m_pModel.transform;
        m_pProp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f); 
        m_pProp.name = "P_Trimmer";
    }
    //-----------------------------------------------------------------------------

    void PropPaintBrush()
    {
        m_pProp = Instantiate( m_pPropPrefab9,
                            m_pModel.transform.position,
                            Quaternion.identity) as GameObject;
        m_pProp.transform.parent = m_pModel.transform;
        m_pProp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f); 
        m_pProp.name = "P_PaintBrush";
    }
    //-----------------------------------------------------------------------------
   
	public void Play( string which ) 
    {
        if( m_pModel == null )
        {
            return;
        }

        // blend
        if( which == "paintloop" )
        {
            // A request for paintloop is played as sweepwallloop, so it shows the wall clip with
            // the wall prop.
            which = "sweepwallloop";
        }

        // Returning while the clip is already playing means that calling Play every frame with the
        // same name neither restarts the cross-fade nor respawns the prop.
        if( m_pModel.animation.IsPlaying(which) ) { return; }
        // Fades in over 0.2 seconds and stops every other clip on the model, so only one clip
        // drives it.
        m_pModel.animation.CrossFade( which, 0.2f, PlayMode.StopAll );    
        // The old prop is removed before any branch below runs, so each prop check finds m_pProp
        // null and builds a fresh one.
        Destroy(m_pProp);
        m_pProp = null;

        if( which == "paintloop" )
        {
            if( m_pProp == null ) { PropBrush(); }
            // Stopping first makes Play restart the prop's clip from the beginning, in step with
            // the character's new clip.
            m_pProp.animation.Stop();
            m_pProp.animation.Play("loop");
        }

        if( which == "yoyoloop" )
        {
            if( m_pProp == null ) { PropYoYo(); }
            m_pProp.animation.Stop();
            m_pProp.animation.Play("loop");
        }

        if( which == "guitarloop" )
        {
            if( m_pProp == null ) { PropGuitar(); }
            m_pProp.animation.Stop();
            m_pProp.animation.Play("loop");
        }

        if( which == "spannerloop" )
        {
            if( m_pProp == null ) { PropSpanner(); }
            m_pProp.animation.Stop();
            m_pProp.animation.Play("loop");
        }

        if( which == "sweepfloorloop" )
        {
            if( m_pProp == null ) { PropSweep(); }
            m_pProp.animation.Stop();
            m_pProp.animation.Play("loop");
        }

        if( which == "sweepwallloop" )
        {
            if( m_pProp == null ) { PropWall(); }
            m_pProp.animation.Stop();
            m_pProp.animation.Play("loop");
        }

        if( which == "teapour" )
        {
            if( m_pProp == null ) { PropCup(); }
            m_pProp.animation.Stop();
            // The cup plays its own angrydrink clip rather than loop.
            m_pProp.animation.Play("angrydrink");
        }

        if( which == "trimmerloop" )
        {
            if( m_pProp == null ) { PropTrimmer(); }
            m_pProp.animation.Stop();
            m_pProp.animation.Play("loop");                 // not angrypaint
        }

        // Clips outside this list carry no prop, and m_pProp stays null after them.
        if( which != "paintloop" &&
            which != "yoyoloop" &&
            which != "guitarloop" &&
            which != "spannerloop" &&
            which != "sweepfloorloop" &&
            which != "sweepwallloop" &&
            which != "teapour" &&
            which != "trimmerloop" )
        {
            Destroy(m_pProp);
            m_pProp = null;
        }
    }
    //-----------------------------------------------------------------------------

    public bool IsPlaying( string which ) 
    {
        if( m_pModel.animation.IsPlaying(which) )
            return true;
     
        return false;
    }
    //-----------------------------------------------------------------------------

    public void PlayIfFree( string which ) 
    {
        // Plays only when no clip at all is running on the model, so it never interrupts a loop or
        // a one-shot in progress.
        if( m_pModel.animation.isPlaying == false )
        {
            Play( which );
        }
    }
    //-----------------------------------------------------------------------------

    public void Stop( string which )
    {
        // Stops just the named clip; this class only ever clears m_CurrentAnim and never sets it
        // to a clip name.
        m_pModel.animation.Stop(which);
        m_CurrentAnim =  string.Empty;
    }
    //-----------------------------------------------------------------------------
}
