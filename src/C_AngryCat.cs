/*
 * Makes a cat wander between random patrol points, alternating walking phases with idle phases.
 * While the wait timer is zero, the event timer counts down and the mover advances. When the event
 * timer runs out, a 5 to 15 second wait starts; when the wait ends, a new 5 to 10 second walk
 * begins. Arriving within 0.4 of the target picks a new reachable patrol point.
 * UpdateAnimationState plays CatWalk while walking and a random idle clip while waiting.
 */
using UnityEngine;



public class C_AngryCat : MonoBehaviour 
{
    public int m_NextSpot;
    public Vector3      m_TargetPosition;
    public float        m_EventTimer;
    public float        m_EventInterval;
    public float        m_WaitInterval;
    public float        m_WaitTimer;
    public C_AngryMover         m_pC_AngryMover;
    public C_AngryCatAnim       m_pC_AngryAnim;

	// Use this for initialization
	void Start () 
    {
        Init();
	}
    
    //--------------------------------------------------------------------------------

    public void Init()
    {
        m_pC_AngryMover = GetComponent<C_AngryMover>();
        m_pC_AngryMover.Init();
        m_pC_AngryAnim = GetComponent<C_AngryCatAnim>();

        //  EventTimer:
        m_EventInterval = Random.Range( 5.0f, 10.0f );
        // With this at zero, the first Update starts a wait at once, so the cat begins idle and
        // the intervals set here are replaced before they are used.
        m_EventTimer = 0.0f;
        m_WaitInterval = Random.Range( 5.0f, 10.0f );
        m_WaitTimer = 0.0f;

        m_NextSpot = 0;
        SetNewSpot();
    }
    //--------------------------------------------------------------------------------

    void UpdateAnimationState()
    {
        // The exact comparison works because Update clamps the wait timer to 0.0f when it expires.
        if( m_WaitTimer == 0.0f ) 
        {
            m_pC_AngryAnim.Play( "CatWalk" );
            return;
        }

        // A new idle clip is chosen only when none of the four is running, so an idle clip that is
        // still playing is never replaced.
        if( m_pC_AngryAnim.IsPlaying("CatSleep") == false &&
            m_pC_AngryAnim.IsPlaying("CatClean") == false &&
            m_pC_AngryAnim.IsPlaying("CatMeow") == false &&
            m_pC_AngryAnim.IsPlaying("CatSit") == false )
        {

            // else pick something
            int a = Random.Range( 0, 4 );
            if( a == 0 ) { m_pC_AngryAnim.Play( "CatSleep" ); }
            if( a == 1 ) { m_pC_AngryAnim.Play( "CatClean" ); }
            if( a == 2 ) { m_pC_AngryAnim.Play( "CatMeow" ); }
            if( a == 3 ) { m_pC_AngryAnim.Play( "CatSit" ); }
        }
    }
    //--------------------------------------------------------------------------------

	// Update is called once per frame
	void Update () 
    {
        // Copied each frame so the global cat speed applies live.
        m_pC_AngryMover.m_NormalAngrySpeed = C_MCP.m_Instance.m_CatSpeed;

        if( m_WaitTimer > 0.0f )
        {
            m_WaitTimer -= 1.0f * Time.deltaTime;
           
            if( m_WaitTimer < 0.0f ) 
            {
                m_WaitTimer = 0.0f;
                m_EventInterval = Random.Range( 5.0f, 10.0f );
                m_EventTimer = m_EventInterval;
            }
        }
        else
        {
        
            m_EventTimer -= 1.0f * Time.deltaTime;
            if( m_EventTimer < 0.0f )
            {
                m_EventTimer = 0.0f;

                m_WaitInterval = Random.Range( 5.0f, 15.0f );
                m_WaitTimer = m_WaitInterval;
            }
        

            // The mover is not advanced during a wait, so the cat stands still.
            m_pC_AngryMover.UpdateMover();
            CheckAtTargetLocation();
        }

        UpdateAnimationState();
	}
    //--------------------------------------------------------------------------------

    void SetNewSpot()
    {
        int LastNextSpot = -1;
        bool bFound = false;
        while( bFound == false )
        {
            // The loop ends only when FindNewPath succeeds, so at least one patrol point must be
            // reachable; m_TargetPosition is set before the check so it matches the path found.
            LastNextSpot = Random.Range(0, m_pC_AngryMover.m_NumPatrolPoints);
            m_TargetPosition = m_pC_AngryMover.m_PatrolPoints[LastNextSpot]; 
            bFound = m_pC_AngryMover.FindNewPath( m_pC_AngryMover.m_PatrolPoints[LastNextSpot] );
        }
    }
    //--------------------------------------------------------------------------------

    void CheckAtTargetLocation()
	{
        float fFinishRadius = 0.4f;

        Vector3 Me = transform.position;
        // Swapping in the pathing height means the cat's own vertical offset doesn't count against
        // the 0.4 radius.
        Me.y = C_MCP.m_Instance.m_PathingHeight;

        if( Vector3.Distance( m_TargetPosition, Me ) < fFinishRadius )
		{
            SetNewSpot();
		}
	}
    //--------------------------------------------------------------------------------
}
