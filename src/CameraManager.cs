/*
 * Moves the game camera between child anchor transforms with iTween. Awake collects MainCamera,
 * Position0 to Position3 and the children of a Positions group used as demo anchors. A ready
 * animation leads into the play anchor chosen by SettingData.CameraType, and SetGame(false) moves
 * the camera back to Position0. Demo mode wanders among random demo anchors. Update applies a
 * horizontal shake started by SetVib. Awake must run before any move or shake, because every
 * method reads the transforms it caches.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
	private static CameraManager m_instance;

	private GameObject objCamara;

	private GameObject objPosition0;

	private GameObject objPosition1;

	private GameObject objPosition2;

	private GameObject objPosition3;

	public ImageAnimator Ready;

	private bool m_bIngame;

	private Transform[] demoPositions;

	private float m_VibTime;

	private float m_VibTimeMax;

	private float m_VibStrong;

	public static CameraManager instance
	{
		get
		{
			if (!CameraManager.m_instance)
			{
				CameraManager.m_instance = UnityEngine.Object.FindObjectOfType<CameraManager>();
			}
			return CameraManager.m_instance;
		}
	}

	private void Awake()
	{
		// FindChild returns null for a missing child, so each of these lookups throws if the named
		// child is absent.
		Transform positions = base.transform.FindChild("Positions");
		this.demoPositions = new Transform[positions.childCount];
		for (int i = 0; i < positions.childCount; i++)
		{
			this.demoPositions[i] = positions.GetChild(i);
		}
		this.objCamara = base.transform.FindChild("MainCamera").gameObject;
		this.objPosition0 = base.transform.FindChild("Position0").gameObject;
		this.objPosition1 = base.transform.FindChild("Position1").gameObject;
		this.objPosition2 = base.transform.FindChild("Position2").gameObject;
		this.objPosition3 = base.transform.FindChild("Position3").gameObject;
	}

	public void MoveStart(float time)
	{
		// A CameraType other than 1, 2 or 3 leaves the camera where it is.
		switch (SettingData.CameraType)
		{
		case 1:
			iTween.MoveTo(this.objCamara, this.objPosition1.transform.position, time);
			iTween.RotateTo(this.objCamara, this.objPosition1.transform.eulerAngles, time);
			break;
		case 2:
			iTween.MoveTo(this.objCamara, this.objPosition2.transform.position, time);
			iTween.RotateTo(this.objCamara, this.objPosition2.transform.eulerAngles, time);
			break;
		case 3:
			iTween.MoveTo(this.objCamara, this.objPosition3.transform.position, time);
			iTween.RotateTo(this.objCamara, this.objPosition3.transform.eulerAngles, time);
			break;
		}
	}

	public void MoveReset(float time)
	{
		iTween.MoveTo(this.objCamara, this.objPosition0.transform.position, time);
		iTween.RotateTo(this.objCamara, this.objPosition0.transform.eulerAngles, time);
	}

	internal void ResetAnimation()
	{
		this.MoveReset(1f);
	}

	internal void StartReadyAnimation()
	{
		GameUIManager.instance.SetReadyCounter(false);
		base.StartCoroutine(this.Animaition());
	}

	private IEnumerator Animaition()
	{
		// The ready animation gets three seconds before the two-second move to the play anchor
		// starts.
		this.Ready.StartAnimation(0.5f, 2f, 0.25f);
		yield return new WaitForSeconds(3f);
		this.MoveStart(2f);
		yield break;
	}

	/// <summary>
	/// Passing true only records the flag; only false moves the camera.
	/// </summary>
	internal void SetGame(bool b)
	{
		this.m_bIngame = b;
		if (b)
		{
		}
		else
		{
			this.ResetAnimation();
		}
	}

	internal void StartDemo()
	{
		if (GD.g_GameType == E_GAME_TYPE.DEMO)
		{
			base.StartCoroutine(this.DemoAnimaition());
		}
	}

	private IEnumerator DemoAnimaition()
	{
		while (GD.g_GameType == E_GAME_TYPE.DEMO)
		{
			// A new random anchor is picked every four seconds while the game type stays DEMO, and
			// the same anchor can come up twice in a row.
			int r = UnityEngine.Random.Range(0, this.demoPositions.Length);
			iTween.MoveTo(this.objCamara, this.demoPositions[r].position, 5f);
			iTween.RotateTo(this.objCamara, this.demoPositions[r].eulerAngles, 5f);
			yield return new WaitForSeconds(4f);
		}
		yield break;
	}

	private void Update()
	{
		// While m_VibTime counts down, the camera sits at the current play anchor plus an x
		// offset. Once it drops below zero, the camera snaps back to that anchor and the shake
		// ends.
		if (this.m_VibTime > 0f)
		{
			this.m_VibTime -= Time.deltaTime;
			if (this.m_VibTime < 0f)
			{
				this.m_VibTime = 0f;
				switch (SettingData.CameraType)
				{
				case 1:
					this.objCamara.transform.position = this.objPosition1.transform.position;
					break;
				case 2:
					this.objCamara.transform.position = this.objPosition2.transform.position;
					break;
				case 3:
					this.objCamara.transform.position = this.objPosition3.transform.position;
					break;
				}
			}
			else
			{
				// With any other CameraType the base stays at the origin.
				Vector3 a = new Vector3(0f, 0f, 0f);
				switch (SettingData.CameraType)
				{
				case 1:
					a = this.objPosition1.transform.position;
					break;
				case 2:
					a = this.objPosition2.transform.position;
					break;
				case 3:
					a = this.objPosition3.transform.position;
					break;
				}
				Vector3 b = new Vector3(0f, 0f, 0f);
				// The split point is 2 divided by the starting duration. For example, SetVib(0.5,
				// 4) gives a split at 0.5 s: with 3 s left, x = 3 / 0.5 × 0.5 = 3, and with 0.25 s
				// left, x = 3.75 / 0.5 × 0.5 = 3.75.
				if (this.m_VibTime > 2f / this.m_VibTimeMax)
				{
					b.x = this.m_VibTime / (2f / this.m_VibTimeMax) * 1f * this.m_VibStrong;
				}
				else
				{
					b.x = (this.m_VibTimeMax - this.m_VibTime) / (2f / this.m_VibTimeMax) * 1f * this.m_VibStrong;
				}
				this.objCamara.transform.position = a + b;
			}
		}
	}

	/// <summary>
	/// Restarts the shake. m_VibTimeMax keeps the starting duration for the offset formula in
	/// Update, and a time of 0 or less produces no shake.
	/// </summary>
	internal void SetVib(float strong, float time)
	{
		this.m_VibStrong = strong;
		this.m_VibTime = time;
		this.m_VibTimeMax = time;
	}
}
