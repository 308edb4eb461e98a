using UnityEngine;

public class C_AngryHulkDrink : MonoBehaviour 
{	
	//------------------------------------------------------------------------------
	// Use this for initialization
	void Start () 
	{	
	}
	//------------------------------------------------------------------------------
	// Update is called once per frame
	void Update () 
	{
	}
	//------------------------------------------------------------------------------
	public void GetCup()
	{
		//call the hulkanim script to get the cup and put it in his hand
		C_AngryHulkAnim pAnim = (C_AngryHulkAnim)transform.parent.GetComponent(typeof(C_AngryHulkAnim));
		// Needs a parent with C_AngryHulkAnim; puts the cup prop on the hulk's model.
		pAnim.PropCup();
	}
}
