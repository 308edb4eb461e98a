/*
 * Keeps an attention bar facing the camera and hides it while its parent character sleeps; Start
 * finds the parent's C_AngryActions.
 */
using UnityEngine;



public class C_AngryBar : MonoBehaviour 
{
    public C_AngryActions    m_pC_Angry;


	// Use this for initialization
	void Start () 
    {
        m_pC_Angry = transform.parent.GetComponent<C_AngryActions>();
	}

    //-----------------------------------------------------------------------------

	// Update is called once per frame
	void Update () 
    {
        FaceCamera();

        // The offset is half the missing attention: a span of 1 gives 0, and a span of 0.25 gives
        // 0.375.
        float fPercent = 1.0f - m_pC_Angry.m_AttentionSpan;
        fPercent /= 2.0f;
        renderer.material.SetTextureOffset("_MainTex", new Vector2(fPercent, 0.0f));

        if( m_pC_Angry.m_Asleep == true )
        {
            renderer.enabled = false;
        }
        else
        {
            renderer.enabled = true;
        }
	}

    //-----------------------------------------------------------------------------

    void FaceCamera()
    {
        // The camera is looked up by name every frame, so an object named P_Camera must exist.
        GameObject pCam = GameObject.Find("P_Camera").gameObject;
        transform.LookAt( pCam.transform.position );
        transform.Rotate( 90, 0, 0);
       
    }
    //-----------------------------------------------------------------------------

}
