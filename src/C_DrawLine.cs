/*
 * Builds a flat ribbon mesh along a polyline: MakeLines turns each pair of consecutive points into
 * a quad of two triangles, and Start draws a fixed three-point test line.
 */
using UnityEngine;

public class C_DrawLine : MonoBehaviour {
	public Mesh m_MyMesh;
	public Material m_MyMat;
	
	public int m_NumQuads;
	public int m_Vcount;
	public int m_VcountMax;
	public Vector3 [] m_Vs;
	public int m_NumPoints;
	public float m_Thickness;

	// Use this for initialization
	void Start ()
	{
		m_MyMesh = this.GetComponent<MeshFilter>().mesh;
		
		Clear();
		
		m_Thickness = 1f;

		Vector3[] a = new Vector3[3];
		
		a[0] = new Vector3(0, 0, 0);
		a[1] = new Vector3(20, 0, 20);
		a[2] = new Vector3(10, 0, 10);

		MakeLines (a);
	}
	
	void Clear()
	{
		m_NumQuads = 0;
		m_MyMesh.Clear();
		m_Vcount = 0;
		m_NumPoints = 0;
		m_VcountMax = 0;
		
	}
	
	/// <summary>
	/// Offsets each end by m_Thickness on both sides, so the ribbon is twice m_Thickness wide; from
	/// (0,0,0) to (20,0,20) the start corners are about (-0.71,0,0.71) and (0.71,0,-0.71).
	/// </summary>
	public void MakeQuad(Vector3 s, Vector3 e)
	{	
		//3.14159/2.
		float a = 1.5707964f;
		// Adding pi/2 gives the perpendicular; each later step of pi flips to the other side.
		float b = Mathf.Atan2(e.z - s.z, e.x - s.x) + a;
		Vector3 v1 = new Vector3(s.x + m_Thickness * Mathf.Cos(b), s.y, s.z +  m_Thickness * Mathf.Sin(b));
		b += a + a;
		
		Vector3 v2 = new Vector3(s.x +  m_Thickness * Mathf.Cos(b), s.y, s.z +  m_Thickness * Mathf.Sin(b));
		b += a + a;
		
		Vector3 v4 = new Vector3(e.x +  m_Thickness * Mathf.Cos(b), e.y, e.z +  m_Thickness * Mathf.Sin(b));
		b += a + a;

		Vector3 v3 = new Vector3(e.x +  m_Thickness * Mathf.Cos(b), e.y, e.z +  m_Thickness * Mathf.Sin(b));
		
		m_Vs[m_Vcount] = v1;
		m_Vcount++;
		m_Vs[m_Vcount] = v2;
		m_Vcount++;
		m_Vs[m_Vcount] = v4;
		m_Vcount++;
		m_Vs[m_Vcount] = v2;
		m_Vcount++;
		m_Vs[m_Vcount] = v4;
		m_Vcount++;
		m_Vs[m_Vcount] = v3;
		m_Vcount++;
	}
	
	public void AddQuad(Vector3[] quad)
	{
		
	}
	
	public void MakeLines(Vector3 [] list)
	{
		Clear();
		// N points make N-1 segments of six vertices; fewer than two points leave an empty mesh.
		m_NumPoints = list.Length-1;

		m_VcountMax = m_NumPoints * 6;
		
		if(list.Length < 2)
		{
			return;
		}
		//Create points array.
		m_Vs = new Vector3[m_VcountMax];
		
		//Create triangles array.
		int[] triangles = new int[m_VcountMax];
		triangles[0] = 0;
		for(int i = 1; i <= m_NumPoints; i++)
		{
			MakeQuad(list[i-1], list[i]);
			
			// Each vertex is used once in order, so triangles share no vertices.
			for(int j = m_Vcount - 6; j < m_Vcount; j++) triangles[j] = j;
			
		}
		m_MyMesh.vertices = m_Vs;
		m_MyMesh.triangles = triangles;
		m_MyMesh.RecalculateBounds();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void Draw()
	{
	}
}
