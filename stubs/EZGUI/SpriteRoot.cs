/*
 * Stands in for EZ GUI's SpriteRoot, the base of every drawn sprite and control. Nothing is drawn
 * here: it keeps the state the game sets and reads (colour, size, UV rectangle, hidden flag), so
 * a host can read what would be on screen.
 */
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public float width;
	public float height;

	/// <summary>True once the sprite is being destroyed; controls then ignore input.</summary>
	protected bool deleted;
	protected bool m_hidden;
	protected Rect m_uvs;

	public Color Color { get { return color; } }

	public void SetColor(Color c) { color = c; }

	public void Hide(bool tf) { m_hidden = tf; }
	public bool IsHidden() { return m_hidden; }

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public Rect GetUVs() { return m_uvs; }
	public void SetUVs(Rect uv) { m_uvs = uv; }

	/// <summary>Takes the look of another sprite.</summary>
	public virtual void Copy(SpriteRoot s)
	{
		color = s.color;
		width = s.width;
		height = s.height;
		m_uvs = s.m_uvs;
		m_hidden = s.m_hidden;
	}

	protected virtual void OnDestroy() { deleted = true; }
}
