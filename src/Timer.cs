using UnityEngine;

/// <summary>
/// Counts game time once started; copied from the scene's timer objects, stopped when created.
/// </summary>
public class Timer : MonoBehaviour
{
	private float duration;
	private float startTime;
	private bool running;

	public void SetTimeDuration(float duration_)
	{
		duration = duration_;
	}

	public void StartTimer()
	{
		startTime = Time.time;
		running = true;
	}

	public void Stop()
	{
		running = false;
	}

	/// <summary>
	/// True once each time a full duration has passed, and then counts the next; false otherwise or
	/// when stopped. The duration is read here, so the one set last is in force.
	/// </summary>
	public bool Toggle()
	{
		if (running && Time.time - startTime >= duration)
		{
			startTime = Time.time;
			return true;
		}
		return false;
	}
}
