/*
 * Wraps the legacy Animation on the cat's child model CatFix1. Start finds that model and sets
 * every clip to half speed except CatWalk, which gets 1.2. Play cross-fades over 0.2 seconds and
 * stops other clips, unless the requested clip is already running. While the model is missing,
 * Play and PlayIfFree do nothing and IsPlaying returns false.
 */
using UnityEngine;

public class C_AngryCatAnim : MonoBehaviour 
{
    public GameObject	m_pModel;

    public string 		m_CurrentAnim;


	// Use this for initialization
	void Start () 
    {
        m_CurrentAnim =  string.Empty;
        GetModelReference();
	}

    //-----------------------------------------------------------------------------

    void GetModelReference()
    {
        Transform pModelTransform = transform.Find("CatFix1");
        if( pModelTransform == null )
        {
            return;
        }
        m_pModel = pModelTransform.gameObject;

        foreach( AnimationState State in m_pModel.animation )
        {
            State.speed = 0.5f;
        }
        // Set after the loop so it overrides the 0.5 given to every clip.
        m_pModel.animation["CatWalk"].speed = 1.2f;
    }

    //-----------------------------------------------------------------------------

    // Update is called once per frame
    void Update () 
    {
	}

    //-----------------------------------------------------------------------------
   
	public void Play( string which ) 
    {
        if( m_pModel == null )
        {
            return;
        }

        // Skipping a clip that is already playing lets the cat logic call Play every frame without
        // restarting the fade.
        if( m_pModel.animation.IsPlaying(which) ) { return; }
        m_pModel.animation.CrossFade( which, 0.2f, PlayMode.StopAll );

    }
    //-----------------------------------------------------------------------------

    public bool IsPlaying( string which ) 
    {
        if( m_pModel == null )
        {
            return false;
        }
        if( m_pModel.animation.IsPlaying(which) )
            return true;
     
        return false;
    }
    //-----------------------------------------------------------------------------

    public void PlayIfFree( string which ) 
    {
        if( m_pModel == null )
        {
            return;
        }
        // Plays only when no clip at all is running on the model.
        if( m_pModel.animation.isPlaying == false )
        {
            Play( which );
        }
    }
    //-----------------------------------------------------------------------------

    public void Stop( string which )
    {
        m_pModel.animation.Stop(which);
        m_CurrentAnim =  string.Empty;
    }
    //-----------------------------------------------------------------------------
}
