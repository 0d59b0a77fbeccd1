/*
 * Sends queued Google Analytics hits and then starts a session, once, at Start.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	public GoogleAnalyticsV3 googleAnalytics;

	private void Start()
	{
		this.googleAnalytics.DispatchHits();
		this.googleAnalytics.StartSession();
	}

	private void Update()
	{
	}
}
