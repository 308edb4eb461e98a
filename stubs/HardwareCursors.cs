// Stand-in for the HardwareCursors plug-in: keeps which cursor is set; there is no screen cursor here.
public static class HardwareCursors
{
	public static string[] m_Files = new string[8];
	public static int m_Current = -1;
	public static void InitializeCursor(int which, string file) { m_Files[which] = file; }
	public static void SetCurrentCursor(int which) { m_Current = which; }
}
