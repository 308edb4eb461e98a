/*
 * Holds a prop's category and its index within that category.
 */
using UnityEngine;

public class C_FunProp : MonoBehaviour
{
	public int m_Proptype;
	public int m_PropNumber;
}
