/*
 * Wraps the Animation component on the child P_CharacterModel for the hulk. Play cross-fades to a
 * clip unless it is already running and removes any held prop. PropCup attaches a cup prop to the
 * model and starts its drink animation. C_AngryHulk calls Play and IsPlaying each frame, so any
 * clip change clears the cup.
 */
using UnityEngine;

public class C_AngryHulkAnim : MonoBehaviour 
{
	public GameObject		m_pModel;
	
	public string			m_CurrentAnim;
	
	public GameObject		m_pPropPrefab1;
	/// <summary>
	/// The spawned cup, owned here and destroyed by Play.
	/// </summary>
	public GameObject		m_pProp;
	//------------------------------------------------------------------------------
	// Use this for initialization
	void Start () 
	{	
		m_CurrentAnim = string.Empty;
		
		GetModelReference();
		
		m_pProp = null;
	}
	//------------------------------------------------------------------------------
	void GetModelReference()
	{
		m_pModel = transform.Find("P_CharacterModel").gameObject;
	
		if(m_pModel == null)
		{
			return;
		}
	}
	//------------------------------------------------------------------------------
	// Update is called once per frame
	void Update () 
	{
	}
	//------------------------------------------------------------------------------
	public void PropCup()
	{
		// The cup is parented to the model with zero local rotation, so it follows the model's
		// movement and orientation.
		m_pProp = Instantiate(m_pPropPrefab1, m_pModel.transform.position, Quaternion.identity)as GameObject;
		m_pProp.transform.parent = m_pModel.transform;
		m_pProp.transform.localEulerAngles = new Vector3(0,0,0);
		m_pProp.name = "P_Cup";
		
		m_pProp.animation.Stop();
		m_pProp.animation.Play("hulkdrink");
	}
	//------------------------------------------------------------------------------
	public void Play(string which)
	{
		if(m_pModel == null)
		{
			return;
		}
		
		// Returning early here avoids restarting the clip and leaves the current prop in place.
		if (m_pModel.animation.IsPlaying(which))
		{
    		return;
		}
		
		// The fade takes 0.2 s, and StopAll fades out every other clip on the model.
		m_pModel.animation.CrossFade(which,0.2f,PlayMode.StopAll);
		
		Destroy(m_pProp);
		m_pProp = null;
	}
	//------------------------------------------------------------------------------
	public bool IsPlaying(string which)
	{
		if(m_pModel.animation.IsPlaying(which))
			return true;
		else
			return false;
	}
	//------------------------------------------------------------------------------
	public void PlayIfFree(string which)
	{
		// This plays only when no clip at all is running, not just when the named one is idle.
		if(!m_pModel.animation.isPlaying)
		{
			Play(which);
		}
	}
	//------------------------------------------------------------------------------
	public void Stop(string which)
	{
		m_pModel.animation.Stop(which);
		m_CurrentAnim = string.Empty;
	}
}
