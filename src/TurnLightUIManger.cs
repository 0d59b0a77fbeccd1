/*
 * Drives one seat's light: while it is that seat's turn, Update blinks the Light child's renderer,
 * faster once NumberPannel's time is 5 or less; call and pass show a steady blue or pass texture.
 */
using UnityEngine;

public class TurnLightUIManger : MonoBehaviour {

	Transform Light;
	public Texture Yellow;
	public Texture Blue;
	public Texture Pass;

	private bool m_bTurn;

	void Awake()
	{
		Light = transform.FindChild("Light");

	}

	void Update()
	{
		if( m_bTurn )
		{
			float n = 0;
			if( NumberPannel.instance.m_Time > 5.0f )
			{
				n = Time.time*2.0f;
			}else{
				n = Time.time*3.0f;
			}
			// Blink worked example: above 5 seconds, n = Time.time*2 flips every 0.5 s; at 5 or
			// less, every 1/3 s. Time.time 1.2 gives n 2.4, integer 2, even, so the light is on.
			if( (int)n%2 == 0 )
			{
				Light.renderer.enabled = true;
			}else{
				Light.renderer.enabled = false;
			}
		}
	}

	internal void SetTurn(bool b)
	{
		if( b ){
			m_bTurn = true;
			Light.renderer.material.SetTexture(0, Yellow);
		}else{
			// Turning the turn off stops blinking but leaves the renderer in its last on or off
			// state.
			m_bTurn = false;
		}
	}

	internal void SetCall()
	{
		m_bTurn = false;
		Light.renderer.material.SetTexture(0, Blue);
		Light.renderer.enabled = true;
	}

	internal void SetPass()
	{
		m_bTurn = false;
		Light.renderer.material.SetTexture(0, Pass);
		Light.renderer.enabled = true;
	}

	internal void ResetLight()
	{
		m_bTurn = false;
		Light.renderer.enabled = false;
	}

}
