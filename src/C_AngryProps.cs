/*
 * Switches four optional accessory meshes on one character (hat, glasses, backpack and gloves) by
 * index into mesh arrays set in the editor, and remembers the chosen index for each slot. Init
 * empties every slot.
 */
using UnityEngine;

public class C_AngryProps : MonoBehaviour {

	public Mesh[] m_HatMeshes;
	public Mesh[] m_GlassesMeshes;
	public Mesh[] m_GloveMeshes;
	public Mesh[] m_BackpackMeshes;
	
	public MeshFilter m_pHatMeshFilter;
	public MeshFilter m_pGlassesMeshFilter;
	public MeshFilter m_pBackpackMeshFilter;
	public MeshFilter m_pGloveMeshFilter;
	
	public int m_HatProp;
	public int m_GlassesProp;	
	public int m_BackpackProp;	
	public int m_GloveProp;	

	// Use this for initialization
	void Start () {
	
	}

	public void Init()
	{
		
		m_HatProp = m_GlassesProp = m_BackpackProp = m_GloveProp = -1;
		SetHatProp(-1);
		SetBackpackProp(-1);
		SetGlassesProp(-1);
		SetGloveProp(-1);
		
	}
	
	/// <summary>
	/// -1 clears the slot. An index at or past the array length is stored but leaves the current
	/// mesh showing, so m_HatProp can disagree with the visible hat. The other three setters follow
	/// the same rule.
	/// </summary>
	public void SetHatProp(int which)
	{
		m_HatProp = which;
		if(m_HatProp == -1) {
			m_pHatMeshFilter.mesh = null;
			return;
		} 
		if(m_HatProp >= m_HatMeshes.Length) return;
		m_pHatMeshFilter.mesh = m_HatMeshes[m_HatProp];
	}
	
	public void SetGlassesProp(int which)
	{
		m_GlassesProp = which;
		if(m_GlassesProp == -1) {
			m_pGlassesMeshFilter.mesh = null;
			return;
		} 
		if(m_GlassesProp >= m_GlassesMeshes.Length) return;
		m_pGlassesMeshFilter.mesh = m_GlassesMeshes[m_GlassesProp];
	}

	public void SetBackpackProp(int which)
	{
		m_BackpackProp= which;
		if(m_BackpackProp == -1) {
			m_pBackpackMeshFilter.mesh = null;
			return;
		}
		if(m_BackpackProp >= m_BackpackMeshes.Length) return;
		m_pBackpackMeshFilter.mesh = m_BackpackMeshes[m_BackpackProp];
	}

	public void SetGloveProp(int which)
	{
		m_GloveProp = which;
		if(m_GloveProp == -1) {
			m_pGloveMeshFilter.mesh = null;
			return;
		} 
		if(m_GloveProp >= m_GloveMeshes.Length) return;
		m_pGloveMeshFilter.mesh = m_GloveMeshes[m_GloveProp];
	}
	
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
