/*
 * Stands in for EZ GUI's SpriteText, a line of drawn text. It keeps the text, its colour and the
 * hidden flag; nothing is drawn, a host reads them.
 */
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	protected bool m_hidden;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public void SetColor(Color c) { color = c; }

	public void Hide(bool tf) { m_hidden = tf; }
	public bool IsHidden() { return m_hidden; }
}
