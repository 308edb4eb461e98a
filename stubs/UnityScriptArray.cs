// Stand-in for UnityScript's Array (UnityScript.Lang.Array): a list of objects.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array
	{
		ArrayList m_List = new ArrayList();
		public int length { get { return m_List.Count; } }
		public void Add(object o) { m_List.Add(o); }
		public void Clear() { m_List.Clear(); }
		public object this[int i] { get { return m_List[i]; } set { m_List[i] = value; } }
	}
}
