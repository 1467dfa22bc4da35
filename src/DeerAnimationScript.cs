/*
 * Relays an animation event to the parent Enemy, which destroys itself one second later.
 */
using UnityEngine;

public class DeerAnimationScript : MonoBehaviour {
    Enemy deer;

    // Use this for initialization
    void Start () {
        deer = transform.parent.GetComponent<Enemy>();
	}

    public void DeerAnimationEvent(int animIndex) {
        deer.destroyDeer();
    }
}
