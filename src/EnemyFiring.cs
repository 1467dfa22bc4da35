/// <summary>
// EnemyFiring class of FPS Game. Enemy can fire on player, using this class
/// </summary>
using UnityEngine;

public class EnemyFiring : MonoBehaviour
{
		private GameObject prefab_timer;
		/// <summary>
		/// Counts the wait before each burst. Enemy starts it; its first duration is StartBeginTime
		/// and later ones are StartTimeDelay.
		/// </summary>
		public Timer enemyFireTime;
		public float StartBeginTime = 2f;
		public float StartTimeDelay = 10f;
		public float FireTimeDelay = 1f;
		/// <summary>
		/// Ticks once per shot during a burst.
		/// </summary>
		public Timer FiringTime;
		public int totalBulletToFire = 10;
		public int toggleCount;
    	public GameObject prefab_fireEffect;
        public GameObject rightFireMuzzel;
        public GameObject leftFireMuzzel;
		public GameObject fireAudio;
		private Enemy enemyScript;
		private int selectedBullet;
		private FPS healthDec;

		/// <summary>
		/// Use this for Initialization
		/// </summary>
		void Start ()
		{
				prefab_fireEffect.SetActive(false);
				prefab_timer = GameObject.FindGameObjectWithTag("fireTimer");
			    enemyScript = transform.GetComponent<Enemy>();
			    enemyFireTime = CreateTimer(StartBeginTime);
			    FiringTime = CreateTimer(FireTimeDelay);
		}

		void Update ()
		{
				// An enemy that is hit or blasted stops both timers and hides the muzzle effect
				// every frame.
				if(enemyScript.isHit || enemyScript.killByBlast)
				{
						enemyFireTime.Stop();
						FiringTime.Stop();
                        prefab_fireEffect.SetActive(false);
						return;
				}
                // Hidden every frame, so the effect shows only on frames where a shot is taken.
                prefab_fireEffect.SetActive(false);
				if(enemyFireTime.Toggle())
				{
						enemyFireTime.Stop();
						FiringTime.StartTimer();
				}
				if(FiringTime.Toggle())
				{
                        prefab_fireEffect.transform.LookAt(enemyScript.target_fps);
                        prefab_fireEffect.SetActive(true);
						fireAudio.GetComponent<AudioSource>().Play();

						// With totalBulletToFire at 10, toggles at counts 0 to 9 fire and count
						// up. The eleventh toggle shows the effect once more and ends the burst.
						if(toggleCount >= totalBulletToFire)
						{
								FiringTime.Stop();
								// Random.Range on ints excludes the maximum, so this yields 3 to
								// 7. Damage follows for 5, 6 or 7, which is three chances in five
								// per burst.
								selectedBullet = Random.Range(3, 8);
								if(selectedBullet > 4)
								{
										healthDec = GameObject.Find(GameConstants.SelectedWeaponName).GetComponent<FPS>();
                                        if (GameConstants.isFireEnabled)
                                        {
                                            healthDec.DoDamage();
                                        }
								}
								enemyFireTime.StartTimer();
								// Later waits use StartTimeDelay instead of StartBeginTime.
								enemyFireTime.SetTimeDuration(StartTimeDelay);
								toggleCount = 0;
						}
						else
						{
								toggleCount++;
						}
				}
		}

		/// <summary>
		/// Creates the timer. send time delay as param
		/// </summary>
		/// <returns>
		/// The timer.
		/// </returns>
		/// <param name='delay_'>
		/// Delay_.
		/// </param>
		private Timer CreateTimer(float delay_)
		{
				GameObject timer_gameObj = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
				// Kept under this enemy, so the timer is destroyed with it.
				timer_gameObj.transform.parent = transform;
				Timer timer = (Timer)timer_gameObj.GetComponent("Timer");
				timer.SetTimeDuration(delay_);

				return timer;
		}
		
		
}
