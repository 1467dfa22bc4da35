// Stand-in for the iTween plug-in, which is not in the repository: only the MoveTo that the herd
// calls, in a straight line at an even pace (linear is the one ease type here).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	private Vector3 position;
	private float speed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// Carries target from where it stands to "position" in "time" seconds, then stops there.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.position = (Vector3)args["position"];
		tween.speed = Vector3.Distance(target.transform.position, tween.position) / (float)args["time"];
	}

	void Update()
	{
		transform.position = Vector3.MoveTowards(transform.position, position, speed * Time.deltaTime);
	}
}
