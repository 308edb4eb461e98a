/*
 * Draws a full-screen overlay in the current colour on top of the GUI. StartFade sets a target
 * colour and a duration, and Update blends linearly from the colour at the time of the call toward
 * the target.
 */
using UnityEngine;

public class C_Fade : MonoBehaviour
{
	public Texture2D m_Texture;
	public Color m_Color = new Color(0, 0, 0, 0);
	
	Color m_FromColor;
	Color m_ToColor;
	float m_FadeTime;
	float m_FadeTimer;
	bool m_Fading;
	
	void Awake()
	{
		if (m_Texture == null)
		{
			m_Texture = new Texture2D(1, 1);
			m_Texture.SetPixel(0, 0, new Color(1, 1, 1, 1));
			m_Texture.Apply();
		}
	}
	
	public void StartFade(Color color, float seconds)
	{
		// A repeat call for the colour already targeted is ignored, even after that fade has
		// finished, because m_Fading stays set.
		if (m_Fading && color.r == m_ToColor.r && color.g == m_ToColor.g
			&& color.b == m_ToColor.b && color.a == m_ToColor.a)
		{
			return;
		}
		
		m_FromColor = m_Color;
		m_ToColor = color;
		m_FadeTime = seconds;
		m_FadeTimer = 0.0f;
		m_Fading = true;
		
		// Zero or negative seconds apply the colour at once; Update then uses t = 1.
		if (seconds <= 0.0f)
		{
			m_Color = color;
		}
	}
	
	void Update()
	{
		if (!m_Fading)
		{
			return;
		}
		
		m_FadeTimer += Time.deltaTime;
		float t = 1.0f;
		if (m_FadeTime > 0.0f)
		{
			t = m_FadeTimer / m_FadeTime;
		}
		if (t > 1.0f)
		{
			t = 1.0f;
		}
		
		m_Color = new Color(Mathf.Lerp(m_FromColor.r, m_ToColor.r, t), Mathf.Lerp(m_FromColor.g, m_ToColor.g, t),
							Mathf.Lerp(m_FromColor.b, m_ToColor.b, t), Mathf.Lerp(m_FromColor.a, m_ToColor.a, t));
	}
	
	void OnGUI()
	{
		if (m_Color.a <= 0.0f || m_Texture == null)
		{
			return;
		}
		
		GUI.depth = -1000;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
		Color oldColor = GUI.color;
		GUI.color = m_Color;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_Texture);
		GUI.color = oldColor;
	}
}
