using UnityEngine;
using System.Collections;
using System.Timers;

public class DeerMovementScript : MonoBehaviour
{

		public Transform[] deers;
		public Vector3[] movePos;
		public Transform[] fleePoint;
		public bool doAlert;

		// Use this for initialization
		void Start ()
		{
				// Zero delay still waits one frame, since WaitForSeconds always yields at least
				// once.
				StartCoroutine (this.startMoving (0.0f));				
		}

		private IEnumerator startMoving (float delay)
		{
				yield return new WaitForSeconds (delay);

				// movePos must have at least as many entries as deers, or indexing throws.
				for (int i=0; i<deers.Length; i++) {

						Transform deer = deers [i];
						deer.GetChild (0).animation.Stop ();
						Vector3 pos = movePos [i];
						// Distance is taken from each deer to its point, so every deer moves at the
						// same speed.
						float dist = Vector3.Distance (deer.position, pos);
						float speed = 2f;
						// At 2 units per second, a point 10 units away gives a 5 second linear
						// move.
						float myTime = dist / speed;

						iTween.MoveTo (deer.gameObject, iTween.Hash ("position", pos, "time", myTime, "easetype", iTween.EaseType.linear));
				}				
		}

		private void startDeerRunning ()
		{				
				doAlert = false;
		}

		private void gameOver(){
		}			
}
