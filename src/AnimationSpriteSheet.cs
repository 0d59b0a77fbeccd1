/*
 * Animates a sprite sheet by shifting the main texture's offset across a uvX by uvY grid of frames
 * while enabled.
 */
using UnityEngine;

public class AnimationSpriteSheet : MonoBehaviour
{
	public int uvX;

	public int uvY;

	public float fps;

	public bool m_bEnable;

	private void Update()
	{
		if (this.m_bEnable)
		{
			int frame = (int)(Time.time * this.fps);
			frame %= this.uvX * this.uvY;
			Vector2 size = new Vector2(1f / this.uvX, 1f / this.uvY);
			int column = frame % this.uvX;
			int row = frame / this.uvX;
			// Rows count down from the top: with uvY of 2, row 0 gets a y offset of 0.5 and row 1
			// gets 0.
			Vector2 offset = new Vector2(column * size.x, 1f - size.y - row * size.y);
			base.renderer.material.SetTextureOffset("_MainTex", offset);
			base.renderer.material.SetTextureScale("_MainTex", size);
		}
	}

	public void SetEnable(bool b)
	{
		this.m_bEnable = b;
		base.gameObject.renderer.enabled = b;
	}
}
