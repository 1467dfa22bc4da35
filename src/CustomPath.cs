/*
 * Copies the world positions of pathObject's children into paths once at start, then each frame
 * sets this object's position from Spline.MoveOnPath, which advances the shared progress t by
 * reference.
 */
using UnityEngine;

public class CustomPath : MonoBehaviour
{
	public Vector3[] paths;
	private float t;
	public GameObject pathObject;
	// Use this for initialization
	void Start ()
	{
			paths = new Vector3[pathObject.transform.childCount];
			for(int i=0;i<pathObject.transform.childCount;i++){
					Debug.Log(pathObject.transform.GetChild(i).position);
					paths[i] = pathObject.transform.GetChild(i).position;
			}
	}

	// Update is called once per frame
	void Update ()
	{
			transform.position=Spline.MoveOnPath(paths, transform.position, ref t,40f, 100f,EasingType.Linear);
	}
}
