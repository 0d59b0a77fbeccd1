/*
 * Describes one animation step for a piece: its kind, its duration and, depending on the
 * constructor, a target position, a target rotation or a path. Each constructor resets fade, sound
 * type and piece state to their first values, and the setters then add fade, sound, piece state,
 * shake and effect options. Fields no constructor or setter touches keep their defaults.
 */
using UnityEngine;
public class PieceAnimation
{
	public enum E_STATE
	{
        NORMAL = 0,//通常
		WAIT,//数秒待つだけ
		ROTATE,//回転するだけ
		MOVE,//動くだけ
		ROTATE_MOVE,// 数秒回転して動くだけ
        MOVE_PATH,
        LASTPAI_ROTATE,
	}
	public enum E_SOUND_TYPE
	{
        NONE = 0,
		START,
		END,
	}
    
	public enum E_FADE_STATE
	{
		NONE = 0,
		FADE_IN,
		FADE_OUT,
    } 
	public enum E_PIECE_STATE
	{
        NORMAL = 0,
        CHUCHUN,
        LAST_DROP,
        TUTORIAL_PAI,
        NO_CHANGE,
	}

    public E_STATE m_eState;    
	public E_FADE_STATE m_eFadeState;
	public float m_Time;
	public E_SOUND_TYPE m_eSoundType;
	public E_SOUND m_eSound;
	public E_PIECE_STATE m_ePieceState;

	public float m_VibTime;//揺れる時間
	public float m_VibStrong;//揺れる強さ
    public E_MUNI m_effectMuni = E_MUNI.NONE;

	/// <summary>
	/// 初期化(Path).
	/// </summary>
	public PieceAnimation(E_STATE e_STATE, Vector3[] path, float time)
	{
		m_eState = e_STATE;
		m_Path = path;
		m_Time = time;

		m_eFadeState = E_FADE_STATE.NONE;
		m_eSoundType = E_SOUND_TYPE.NONE;
		m_ePieceState = E_PIECE_STATE.NORMAL;
	}
	/// <summary>
	/// 初期化(回転または移動).
	/// </summary>
	public PieceAnimation(E_STATE e_STATE, Vector3 vector3, float time)
	{
		m_eState = e_STATE;

		// Only MOVE stores vector3 as a position and only ROTATE stores it as a rotation; any
		// other state drops vector3 and leaves both targets at Vector3.zero.
		if(m_eState == E_STATE.MOVE)
		{
			m_TargetPosition = vector3;
		}else if(m_eState == E_STATE.ROTATE)
		{
			m_TargerRotaton = vector3;
		}

		m_Time = time;

		m_eFadeState = E_FADE_STATE.NONE;
		m_eSoundType = E_SOUND_TYPE.NONE;
		m_ePieceState = E_PIECE_STATE.NORMAL;
	}
	/// <summary>
	/// 初期化.
	/// </summary>
	public PieceAnimation(E_STATE e_STATE,Vector3 vector3R,Vector3 vector3M, float time)
	{
		m_eState = e_STATE;
		m_TargetPosition = vector3M;
		m_TargerRotaton = vector3R;

		m_Time = time;

		m_eFadeState = E_FADE_STATE.NONE;
		m_eSoundType = E_SOUND_TYPE.NONE;
		m_ePieceState = E_PIECE_STATE.NORMAL;
	}
	/// <summary>
	/// Sets no target or path, so m_Path stays null.
	/// </summary>
	public PieceAnimation(E_STATE e_STATE,float time)
	{
		m_eState = e_STATE;
		m_Time = time;

		m_eFadeState = E_FADE_STATE.NONE;
		m_eSoundType = E_SOUND_TYPE.NONE;
		m_ePieceState = E_PIECE_STATE.NORMAL;
	}

    public void SetFade(E_FADE_STATE eFadeState)
    {
        m_eFadeState = eFadeState;
    }
    public void SetSound(E_SOUND eSound, E_SOUND_TYPE eSoundType)
    {
        m_eSoundType = eSoundType;
        m_eSound = eSound;
    }
    public void SetPiceState(E_PIECE_STATE PiceState)
    {
        m_ePieceState = PiceState;
    }

	/// <summary>
	/// Takes strength first and time second, the reverse of the field order.
	/// </summary>
	internal void SetVib(float strong,float time)
	{
		m_VibTime = time;
		m_VibStrong = strong;
	}

    internal void SetEffect(E_MUNI e_MUNI)
    {
        m_effectMuni = e_MUNI;
    }

    public Vector3 m_TargetPosition;
	public Vector3 m_TargerRotaton;
    /// <summary>
    /// Filled only by the path constructor.
    /// </summary>
    public Vector3[] m_Path;
}
