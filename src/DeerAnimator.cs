using UnityEngine;

public class DeerAnimator : MonoBehaviour {


	// Use this for initialization
	void Start () {
	// Needs a Rigidbody on this object; kinematic keeps physics from moving the deer while it is
	// animated.
	gameObject.rigidbody.isKinematic=true;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
