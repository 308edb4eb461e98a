/*
 * Draws a texture as a line of a given width between two GUI points by rotating the GUI matrix
 * about the start; a zero-length line draws nothing.
 */
using UnityEngine;

public class C_GuiHelper
{
	public static void DrawLineStretched(Vector2 from, Vector2 to, Texture2D tex, float width)
	{
		float dx = to.x - from.x;
		float dy = to.y - from.y;
		float length = (float)System.Math.Sqrt(dx * dx + dy * dy);
		if (length <= 0.0f)
		{
			return;
		}
		
		float angle = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
		
		Matrix4x4 saved = GUI.matrix;
		GUI.matrix = saved * Matrix4x4.TRS(new Vector3(from.x, from.y, 0), Quaternion.Euler(0, 0, angle), new Vector3(1, 1, 1));
		GUI.DrawTexture(new Rect(0, -width / 2, length, width), tex);
		GUI.matrix = saved;
	}
}
