/*
 * Stores a square grid of floats in one flat array and reads or writes it by cell, ignoring cells
 * outside the grid.
 */
using UnityEngine;

public class C_Array : MonoBehaviour {
	
	public float[] m_Array;
	public int m_ArrayWidth;
	public int m_ArrayLength;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Reads outside the grid return 0. Cells are laid out x-major: with width 4, (x=1, z=2) is
	/// index 6.
	/// </summary>
	public float Read(int x,int z)
	{
		int p;
		if(x < 0 || x >= m_ArrayWidth || z < 0 || z >= m_ArrayWidth)
		{	return 0;}		
		p = z + x * m_ArrayWidth;
		return m_Array[p];
	}
	
	public void Write(int x, int z, float v)
	{
		int p;

		if(x < 0 || x >= m_ArrayWidth || z < 0 || z >= m_ArrayWidth) { return;}
		p = z + x * m_ArrayWidth;
		
		m_Array[p] = v;
	}
	
	/// <summary>
	/// Must run before any other call; a width of 5 allocates 25 cells, all zero.
	/// </summary>
	public void Init(int arraysize)
	{
		m_ArrayWidth = arraysize;
		m_ArrayLength = m_ArrayWidth * m_ArrayWidth;
		m_Array = new float[m_ArrayLength];
	}
	
	public void Clear(float what)
	{
		int i;
		for(i=0;i<m_ArrayLength;i++)
		{
			m_Array[i] = what;
		}
	}
	
	public void RandomFill2()
	{
		int i;
		for(i=0;i<m_ArrayLength;i++)
		{
			m_Array[i] = 0;
		}
	}
	
	public void RandomFill()
	{
        int i;
		for(i=0;i<m_ArrayLength;i++)
		{
			m_Array[i] = 0;
		}	
	}
}
