// Stand-in for the waypoint-mover plug-in (hoMove, iMove, PathManager), which is not in the
// repository: only the members that the scripts call, walking the waypoints in straight lines.
using UnityEngine;

/// <summary>
/// Holds a path's waypoints, set in the scene.
/// </summary>
public class PathManager : MonoBehaviour
{
	public Transform[] waypoints;
}

/// <summary>
/// Walks pathContainer's waypoints in order at speed units a second; goNone is set at the end.
/// </summary>
public abstract class PathMover : MonoBehaviour
{
	public PathManager pathContainer;
	public float speed = 5f;
	public bool goNone;
	protected int next = -1;
	protected bool paused;

	protected void Update()
	{
		if (next < 0 || paused)
		{
			return;
		}
		Vector3 point = pathContainer.waypoints[next].position;
		Vector3 position = Vector3.MoveTowards(transform.position, point, speed * Time.deltaTime);
		transform.position = position;
		if (Vector3.Distance(position, point) == 0 && ++next == pathContainer.waypoints.Length)
		{
			AtEnd();
		}
	}

	protected virtual void AtEnd()
	{
		next = -1;
		goNone = true;
	}
}

public class hoMove : PathMover
{
	/// <summary>
	/// Walks from where the object stands to the first waypoint, then on along the path.
	/// </summary>
	public void StartMove()
	{
		goNone = false;
		paused = false;
		next = 0;
	}

	public void Stop()
	{
		next = -1;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}
}

public class iMove : PathMover
{
	public enum LoopType
	{
		loop,
		none
	}

	public bool moveToPath;
	public LoopType looptype;

	/// <summary>
	/// Starts along path: from where the object stands with moveToPath, else from the first waypoint.
	/// </summary>
	public void SetPath(PathManager path)
	{
		pathContainer = path;
		goNone = false;
		next = 0;
		if (!moveToPath)
		{
			transform.position = path.waypoints[0].position;
		}
	}

	public void ChangeSpeed(float value)
	{
		speed = value;
	}

	protected override void AtEnd()
	{
		if (looptype == LoopType.none)
		{
			base.AtEnd();
		}
		else
		{
			next = 0;
		}
	}
}
