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
			// Frame index comes from global time, wrapped to the sheet. Example: a 4x2 sheet at 10
			// fps at time 1.25 gives 12 % 8 = 4, which is column 0, row 1.
			int num = (int)(Time.time * this.fps);
			num %= this.uvX * this.uvY;
			Vector2 vector = new Vector2(1f / (float)this.uvX, 1f / (float)this.uvY);
			int num2 = num % this.uvX;
			int num3 = num / this.uvX;
			// Rows count down from the top of the texture.
			Vector2 value = new Vector2((float)num2 * vector.x, 1f - vector.y - (float)num3 * vector.y);
			base.renderer.material.SetTextureOffset("_MainTex", value);
			base.renderer.material.SetTextureScale("_MainTex", vector);
		}
	}

	public void SetEnable(bool b)
	{
		this.m_bEnable = b;
		base.gameObject.renderer.enabled = b;
	}
}
