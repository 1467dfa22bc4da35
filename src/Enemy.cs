/// <summary>
// Enemy class of FPS Game. All enemy running etc functionalties are written here
//and controls the movement of the enemy
/// </summary>
using UnityEngine;
using System.Collections;
using System;
[System.Serializable]
public class Enemy : MonoBehaviour
{
    #region Enemy Variables

    /// <summary>
    /// Update picks the behaviour from this. Once the player fires, RunAndFire starts GhoulEnemy,
    /// StandAndFire starts UndeadEnemy and RunFireRun starts MummyEnemy. Stand starts SkeletonEnemy
    /// when otherSwatMember is set, and Update skips Firing and none. Firing instead starts
    /// enabledFiring from Start. RunFireRun moves with iMove, the others with hoMove.
    /// </summary>
    public enum EnemyType
    {
        StandAndFire,
        RunAndFire,
        RunFireRun,
        Stand,
        Helicopter,
        Boat,
        Firing,
        none

    }
    public float fireRate = 0.1f;
    public float StartBeginTime = 2f;
    /// <summary>
    /// Starting health; Start copies it into enemyCurrentHealth, which decreaseHealth then lowers.
    /// </summary>
    public float enemyTotalHealth = 6f;
    protected Component[] components;
    protected Component[] colliders;
    public GameObject allEnemies;
    public GameObject myFPS;
    public Transform target_fps;
    private float localScaleX = 1f;
    public float speed = 0.0015f;
    public bool killByBlast = false;

    /// <summary>
    /// Update runs the per-type behaviour only while this is Walk or Idle; this class reads it and
    /// never assigns it.
    /// </summary>
    public enum CurrentAnimation
    {
        Walk,
        Idle,
        Death1,
        Death2,
        Hit,
        firEffect
    }
    public GameObject playerFiringPoint;
    public FPS player;
    public GameObject weapon;
    public GameObject PathToMove;
    public GameObject Blast_Prefeb;
    public bool isHit = false;
    public bool isHitInHead;
    public bool isHitInBody;
    public GameObject blastAudio;
    public AudioClip GhoulCrawlingAudioClip;
    public AudioClip UndeadCralingAudioClip;
    public AudioClip WalkingAudio1;
    public AudioClip WalkingAudio2;
    public AudioClip walkersDeath;
    protected float nextFire;
    protected GameObject prefab_timer;
    protected Timer shootingTimer;
    private int pointCount = 6;
    private float pathLength = 20f;
    private float pointDeviation = 3f;
    private int runAndFireDelay = 5;
    private bool wasPaused = false;
    private int walkingCount = 1;
    public GameObject enemyHealthBar;
    public float enemyCurrentHealth;
    public float enemyLife;
    /// <summary>
    /// Set by HitMe; from then on Update moves the model back to deadEnemyPos at the end of every
    /// frame, even while paused.
    /// </summary>
    private bool isBulletHit;
    /// <summary>
    /// Static, so every Enemy shares one value, and each Start overwrites it with its own first
    /// child.
    /// </summary>
    private static Transform deer;
    private Vector3 deerPos;
    private Vector3 deadEnemyPos;
    /// <summary>
    /// Lets a Stand enemy start SkeletonEnemy once, however many frames otherSwatMember stays true.
    /// </summary>
    private bool isFirstTime = true;
    /// <summary>
    /// For the types Update handles, this marks that the behaviour coroutine has started, so it is
    /// not started again on the next frame.
    /// </summary>
    public bool firing = false;
    public EnemyType enemyType;
    public CurrentAnimation currentAnimation_;
    public string animationName;
    /// <summary>
    /// False while the GetHit reaction plays; it stops Update from cross-fading to an attack clip
    /// until GetHitWait sets it back.
    /// </summary>
    private bool gettingHurt = true;
    private RaycastHit hit;
    private Vector3 targetPosition;

    public GameObject headText;
    Vector3[] path;
    public GameObject[] AllPathContainer;

    private Vector3 rootPosition;
    private GameObject particle;
    float currentEnemySpeed;
    #endregion
    #region Enemy Functions

    /// <summary>
    /// Initialize the Enemy
    /// </summary>
    void Start()
    {
        enemyCurrentHealth = enemyTotalHealth;
        deer = transform.GetChild(0);
        prefab_timer = GameObject.FindGameObjectWithTag("Timer");
        // The active weapon object is looked up by the name stored in GameConstants.
        weapon = GameObject.Find(GameConstants.SelectedWeaponName);
        headText = GameObject.Find("HeadshotText2").gameObject;
        // Every child Rigidbody is made kinematic so physics does not move the body parts while
        // the Animation component on child 0 drives the model.
        components = transform.GetComponentsInChildren<Rigidbody>();
        colliders = transform.GetComponentsInChildren<SphereCollider>();
        for (int i = 0; i < components.Length; i++)
        {
            components[i].rigidbody.isKinematic = true;
        }
        animationName = currentAnimation_.ToString();
        // Firing enemies do not wait for the player: enabledFiring begins their attack three
        // seconds after spawn.
        if (enemyType == EnemyType.Firing)
        {
            StartCoroutine(enabledFiring());
        }
    }

    public string GetAnimation()
    {
        // Animation.clip is the component's default clip, not the one last started by Play or
        // CrossFade, so HitMe's checks depend on how the model was set up.
        return transform.GetChild(0).animation.clip.name;
    }
    /// <summary>
    /// Place the Enemy on ground after calculatin the Downward distance
    /// </summary>
    private void PlaceCharacter()
    {
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(transform.GetChild(0).position, Vector3.down, out hit))
        {
        }
    }

    public void EnableEnemyCamera()
    {
        // The second child holds this enemy's camera; it stays off until this is called.
        transform.GetChild(1).gameObject.SetActive(true);
    }

    private IEnumerator DisableHeadShotText()
	{
		// Hides the headshot text one second after HitMe shows it.
		yield return new WaitForSeconds(1f);
		headText.transform.GetChild(0).gameObject.SetActive(false);		
	}

    /// <summary>
    /// Kill the current Enemy
    /// </summary>
    public void HitMe()
    {
        // isHit is set once, so a second call does nothing. The kill is counted once, and from
        // here on Update's behaviour and the coroutines' isHit checks stop.
        if (isHit == false)
        {
            isHit = true;
            // The new total is saved under the TotalKills key and shown through player, which must
            // have been set with SetPlayer before the first kill.
            GameConstants.totalKills = GameConstants.totalKills + 1;
            PlayerPrefs.SetInt("TotalKills", GameConstants.totalKills);
            PlayerPrefs.Save();
            player.SetTotalKills(GameConstants.totalKills);
            // A default clip of Run Loop or Jump marks a deer model; every other model takes the
            // humanoid branch below.
            if (GetAnimation() == "Run Loop" || GetAnimation() == "Jump")
            {
                GameConstants.isSlowMotionBullet = false;
                transform.GetChild(0).animation.Stop();
                // Negating the model's X scale mirrors it, for example 1 becomes -1, so run_death
                // plays facing the other way.
                transform.GetChild(0).localScale = new Vector3(-transform.GetChild(0).localScale.x, transform.GetChild(0).localScale.y, transform.GetChild(0).localScale.z);
                // No Destroy is called for a deer; removal is left to destroyDeer, which
                // DeerAnimationScript calls from an animation event.
                transform.GetChild(0).animation.Play("run_death");
                animationName = "run_death";
                Debug.Log("Animation Name1" + transform.GetChild(0).animation.clip.name);
                // Once set, Update pins the model to deadEnemyPos, where the deer fell, each frame.
                deadEnemyPos = transform.GetChild(0).position;
                isBulletHit = true;
                if (!GameConstants.wasHeadShot)
                {
                    // Only a non-headshot swaps the RedDeer mesh's texture for the wounded one
                    // loaded from Resources.
                    transform.GetChild(0).FindChild("RedDeer").renderer.material.mainTexture = (Texture)Resources.Load("Images/deerwounded", typeof(Texture));

                }
            }
            else
            {
                GameConstants.isSlowMotionBullet = false;
                isBulletHit = true;
                // Head, then body, then blast flags are checked in that order. Each branch stops
                // the mover, plays Death, clears its own flag and destroys the enemy after three
                // seconds.
                if (isHitInHead)
                {
                    Debug.Log("Hit On head in Enemy Script");
                    headText.transform.GetChild(0).gameObject.SetActive(true);
                    // RunFireRun enemies move with iMove, so they are halted by zeroing its speed
                    // instead of stopping hoMove.
                    if (enemyType == EnemyType.RunFireRun)
                    {
                        transform.GetComponent<iMove>().speed = 0f;
                    }
                    else
                    {
                        transform.GetComponent<hoMove>().Stop();
                    }
                    deadEnemyPos = transform.GetChild(0).position;
                    // Models whose name contains 03 play Death at 0.3 speed, so the clip takes
                    // about 3.3 times as long.
                    if (transform.GetChild(0).gameObject.name.Contains("03"))
                    {
                        transform.GetChild(0).animation["Death"].speed = 0.3f;
                    }
                    else
                    {
                        transform.GetChild(0).animation["Death"].speed = 1.0f;
                    }
                    transform.GetChild(0).animation.Play("Death");
                    audio.PlayOneShot(walkersDeath);
                    animationName = "Death";
                    isHitInHead = false;
                    StartCoroutine(DisableHeadShotText());
                    Destroy(gameObject, 3f);
                    // Reset so later calls to decreaseHealth on any enemy are not treated as
                    // headshots.
                    GameConstants.wasHeadShot = false;
                }
                else if (isHitInBody)
                {
                    // Stand enemies keep their hoMove running in a body shot. The null check lets
                    // enemies without hoMove die here too.
                    if (enemyType != EnemyType.Stand && transform.GetComponent<hoMove>() != null)
                        transform.GetComponent<hoMove>().Stop();
                    deadEnemyPos = transform.GetChild(0).position;
                    // In the body and blast branches, a model name matching neither 03 nor
                    // Rifle_Anims_Done keeps whatever speed Death already had.
                    if (transform.GetChild(0).gameObject.name.Contains("03"))
                    {
                        transform.GetChild(0).animation["Death"].speed = 0.3f;
                    }
                    if (transform.GetChild(0).gameObject.name.Contains("Rifle_Anims_Done"))
                    {
                        transform.GetChild(0).animation["Death"].speed = 1.0f;
                    }
                    transform.GetChild(0).animation.Play("Death");
                    audio.PlayOneShot(walkersDeath);
                    animationName = "Death";
                    isHitInBody = false;
                    Debug.Log("Hit On Body in enemy script");
                    Destroy(gameObject, 3f);
                }
                else if (killByBlast)
                {
                    if (transform.GetComponent<hoMove>() != null)
                        transform.GetComponent<hoMove>().Stop();
                    deadEnemyPos = transform.GetChild(0).position;
                    // The blast branch also hides the enemyhealth child, which must exist or Find
                    // returns null and this line throws.
                    transform.Find("enemyhealth").gameObject.SetActive(false);

                    if (transform.GetChild(0).gameObject.name.Contains("03"))
                    {
                        transform.GetChild(0).animation["Death"].speed = 0.3f;
                    }
                    if (transform.GetChild(0).gameObject.name.Contains("Rifle_Anims_Done"))
                    {
                        transform.GetChild(0).animation["Death"].speed = 1.0f;
                    }
                    transform.GetChild(0).animation.Play("Death");
                    animationName = "Death";
                    killByBlast = false;
                    Destroy(gameObject, 3f);
                }
            }
        }
    }
    /// <summary>
    /// After mydelay seconds, unless a death flag has been set meanwhile, this stops the enemy,
    /// turns it to target_fps and plays Firing. It then starts the EnemyFiring wait timer that
    /// leads to a burst.
    /// </summary>
    private IEnumerator fireIfRunning(int mydelay)
    {
        yield return new WaitForSeconds(mydelay);
        if (!isHitInHead && !isHitInBody && !killByBlast)
        {
            transform.GetComponent<hoMove>().Stop();
            transform.LookAt(target_fps);
            transform.GetChild(0).animation.Play("Firing");
            animationName = "Firing";
            firing = true;
            transform.GetComponent<EnemyFiring>().enemyFireTime.StartTimer();
            yield return true;

        }
    }

    /// <summary>
    /// Stops hoMove, faces target_fps, plays Firing and starts EnemyFiring's timer. The timer
    /// exists only after EnemyFiring.Start has run.
    /// </summary>
    private IEnumerator enabledFiring()
    {
        yield return new WaitForSeconds(3);
        transform.GetComponent<hoMove>().Stop();
        transform.LookAt(target_fps);
        transform.GetChild(0).animation.Play("Firing");
        transform.GetComponent<EnemyFiring>().enemyFireTime.StartTimer();
    }

    /// <summary>
    /// Rise, crawl and walk stages follow fixed waits, and each stage re-checks isHit so a killed
    /// enemy is not animated again. If the enemy stays alive, walking at hoMove speed 2 starts 2.2
    /// + 1 + 3.167 = 6.367 seconds after the coroutine begins.
    /// </summary>
    IEnumerator UndeadEnemy()
    {
        if (!isHit)
        {
            transform.GetChild(0).animation["FrontRecover"].wrapMode = WrapMode.Once;
            transform.GetChild(0).animation.CrossFade("FrontRecover", 0.1f);
        }
        
        yield return  new WaitForSeconds(2.2f);

        if (!isHit)
        {
            transform.GetChild(0).animation.CrossFade("Idle", 0.1f);
            transform.GetChild(0).animation.CrossFade("Crawling");
            yield return new WaitForSeconds(1f);
            audio.PlayOneShot(UndeadCralingAudioClip);
        }
        yield return new WaitForSeconds(3.167f);

        if (!isHit)
        {
            transform.GetChild(0).animation["Walk"].speed = 1.2f;
            transform.GetChild(0).animation.CrossFade("Walk");
            audio.PlayOneShot(WalkingAudio1);
            audio.loop = true;
            transform.GetComponent<hoMove>().speed = 2f;
            transform.GetComponent<hoMove>().StartMove();
        }
    }
    /// <summary>
    /// Crawls for 2.167 seconds, then runs along hoMove at speed 3.5 unless killed meanwhile.
    /// </summary>
    IEnumerator GhoulEnemy()
    {
        if (!isHit)
        {
            audio.PlayOneShot(GhoulCrawlingAudioClip);
            transform.GetChild(0).animation.CrossFade("Crawling");
        }
        yield return new WaitForSeconds(2.167f);

        if (!isHit)
        {
            transform.GetChild(0).animation.CrossFade("Run");
            transform.GetComponent<hoMove>().speed = 3.5f;
            transform.GetComponent<hoMove>().StartMove();
        }
    }
    IEnumerator MummyEnemy()
    {
        if (!isHit)
        {
            // Sets the iMove path from PathToMove's PathManager, then waits one frame before
            // setting its loop type to none.
            transform.GetComponent<iMove>().moveToPath = true;
            transform.GetComponent<iMove>().SetPath(PathToMove.GetComponent<PathManager>());
            yield return 0;
            transform.GetComponent<iMove>().looptype = iMove.LoopType.none;
        }
    }
    IEnumerator SkeletonEnemy()
    {
        if (!isHit)
        {
            // Walks along hoMove at its current speed unless already killed.
            transform.GetChild(0).animation.CrossFade("Walk");
            transform.GetComponent<hoMove>().StartMove();
        }
        yield return 0;
    }
    /// <summary>
    /// Function for the Behaviour of enemy on each frame update
    /// </summary>
    void Update()
    {
        // Behaviour runs only for a live enemy while the game is unpaused and not over, firing is
        // enabled and no objective is shown.
        if (!isHit && !GameConstants.isGamePaused && !GameConstants.isGameOver && GameConstants.isFireEnabled && !GameConstants.isShowingObjective)
        {
            if (currentAnimation_ == CurrentAnimation.Walk || currentAnimation_ == CurrentAnimation.Idle)
            {
                if (!(enemyType == EnemyType.Firing || enemyType == EnemyType.none))
                {
                    if (enemyType == EnemyType.Stand)
                    {
                        // When hoMove reports goNone and the enemy is not reacting to a hit, it
                        // faces the player and plays Attack1 at half speed on every such frame.
                        if (transform.GetComponent<hoMove>().goNone)
                        {
                            if (gettingHurt)
                            {
                                transform.LookAt(myFPS.transform);
                                transform.GetChild(0).animation["Attack1"].speed = 0.5f;
                                transform.GetChild(0).animation.CrossFade("Attack1");
                            }

                        }
                        // Stand enemies start walking when the player's firing point flags
                        // otherSwatMember, not when the player fires.
                        if (playerFiringPoint.GetComponent<ManSwitchingOnFiring>().otherSwatMember)
                        {
                            if (isFirstTime)
                            {
                                StartCoroutine(SkeletonEnemy());
                                isFirstTime = false;
                            }
                        }
                    }

                    // The other types need a player set through SetPlayer, and they react only
                    // once player.playerisfiring is true.
                    if (player != null)
                    {
                        if (player.playerisfiring)
                        {
                            if (enemyType == EnemyType.RunAndFire)
                            {
                                if (transform.GetComponent<hoMove>().goNone)
                                {
                                    if (gettingHurt)
                                    {
                                        transform.LookAt(myFPS.transform);
                                        transform.GetChild(0).animation.CrossFade("Attack2");
                                    }
                                }
                                // firing makes the behaviour coroutine start only once; nothing in
                                // this class clears it.
                                if (!firing)
                                {
                                    StartCoroutine(GhoulEnemy());
                                    firing = true;
                                }
                            }
                            if (enemyType == EnemyType.StandAndFire)
                            {
                                if (transform.GetComponent<hoMove>().goNone)
                                {
                                    if (gettingHurt)
                                    {
                                        transform.GetChild(0).animation.CrossFade("Attack1");
                                    }
                                }
                                if (!firing)
                                {
                                    StartCoroutine(UndeadEnemy());
                                    firing = true;
                                }
                            }
                            if (enemyType == EnemyType.RunFireRun)
                            {
                                if (transform.GetComponent<iMove>().goNone)
                                {
                                    if (gettingHurt)
                                    {
                                        transform.LookAt(myFPS.transform);
                                        transform.GetChild(0).animation.CrossFade("Attack1");
                                    }
                                }
                                if (!firing)
                                {
                                    StartCoroutine(MummyEnemy());
                                    firing = true;
                                }
                            }

                        }
                    }
                }
            }
            PlaceCharacter();
        }
        else if (!GameConstants.isShowingObjective && GameConstants.isFireEnabled && GameConstants.isGamePaused)
        {
            // While paused, every animation state is frozen at speed 0 except on levels 9 and 10.
            // wasPaused is set on every paused frame whatever the level.
            Animation anim = transform.GetChild(0).animation;
            if (!(GameConstants.levelNo == 9 || GameConstants.levelNo == 10))
            {
                foreach (AnimationState state in anim)
                {
                    state.speed = 0;
                }
            }
            wasPaused = true;
        }
        // On the first frame after a pause, alive or dying and in any state, animation speed
        // returns to 1 except on levels 9 and 10.
        if (wasPaused && !GameConstants.isGamePaused)
        {
            wasPaused = false;
            Animation anim = transform.GetChild(0).animation;
            if (!(GameConstants.levelNo == 9 || GameConstants.levelNo == 10))
            {
                foreach (AnimationState state in anim)
                {
                    state.speed = 1;
                }
            }
        }
        if (isBulletHit)
        {
            // Keeps the dying model at the spot recorded in HitMe, overriding any motion the death
            // animation or mover applied this frame.
            transform.GetChild(0).position = deadEnemyPos;
        }
    }

    /// <summary>
    /// Resume all the animations
    /// </summary>
    public static void resumeAnimations()
    {
        // Sets the animation states of every Enemy in the scene back to speed 1. There is no level
        // 9 or 10 exception, and no enemy's wasPaused is cleared.
        foreach (Enemy enemy in FindObjectsOfType(typeof(Enemy)))
        {
            foreach (AnimationState state in enemy.transform.GetChild(0).animation)
            {
                state.speed = 1;
            }
        }
    }

    /// <summary>
    /// Function for destroying the enemy gameobject
    /// </summary>
    public void destroyDeer()
    {
        // DeerAnimationScript calls this from an animation event; the object goes one second
        // later.
        Destroy(this.gameObject, 1);
    }
    /// <summary>
    /// Set the current FPS player
    /// </summary>
    /// <param name="p"></param>
    public void SetPlayer(FPS p)
    {
        player = p;
    }
    /// <summary>
    /// Get the current FPS player
    /// </summary>
    /// <returns></returns>
    public FPS GetPlayer()
    {
        return player;
    }
    /// <summary>
    /// Get the Enemy Health
    /// </summary>
    /// <returns></returns>
    public float GetHealth()
    {
        return enemyCurrentHealth;
    }
    /// <summary>
    /// Decrease the Enamey Health
    /// </summary>
    public void decreaseHealth()
    {
        // Each call subtracts the weapon's kill power, so 6 health with power 2 gives 4, 2, 0.
        // Nothing clamps it, so power 4 gives 2 then -2. A headshot instead sets health to 0, and
        // this method never calls HitMe.
        if (!isHit && !GameConstants.wasHeadShot)
        {
            enemyCurrentHealth -= GameConstants.SelectedWeaponKillPower;
            if (enemyType == EnemyType.RunFireRun)
            {
                gettingHurt = false;
                // The speed is recorded, then the enemy halts for the GetHit clip's length plus
                // 0.1 s; a 0.8 s clip gives a 0.9 s wait.
                currentEnemySpeed = transform.GetComponent<iMove>().speed;
                transform.GetComponent<iMove>().ChangeSpeed(0);
                transform.GetChild(0).animation.CrossFade("GetHit", 0.1f);
                StartCoroutine(GetHitWait(transform.GetChild(0).animation["GetHit"].clip.length + 0.1f));
            }
            else
            {
                gettingHurt = false;
                currentEnemySpeed = transform.GetComponent<hoMove>().speed;
                // Other types pause hoMove so GetHitWait can Resume it on the same path.
                transform.GetComponent<hoMove>().Pause();
                transform.GetChild(0).animation.CrossFade("GetHit", 0.1f);
                StartCoroutine(GetHitWait(transform.GetChild(0).animation["GetHit"].clip.length + 0.1f));
            }
        }
        else if (GameConstants.wasHeadShot)
        {
            enemyCurrentHealth = 0;
        }
    }

    private IEnumerator GetHitWait(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Motion restarts only if the enemy was not killed during the wait. RunFireRun comes back
        // at a fixed iMove speed of 2.
        if (!isHit)
        {
            if (enemyType == EnemyType.RunFireRun)
            {
                transform.GetComponent<iMove>().ChangeSpeed(2f);
                transform.GetChild(0).animation.CrossFade("Walk", 0.1f);
                gettingHurt = true;
            }
            else
            {
                transform.GetComponent<hoMove>().Resume();
                transform.GetChild(0).animation.CrossFade("Walk", 0.3f);
                gettingHurt = true;
            }
        }
    }

    /// <summary>
    /// Create a new Timer
    /// </summary>
    /// <param name="delay_"></param>
    /// <returns></returns>
    private Timer CreateTimer(int delay_)
    {
        // Clones the object tagged Timer at the origin, without a parent, and sets its duration in
        // whole seconds from the int parameter.
        GameObject timer_gameObj = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
        Timer timer = (Timer)timer_gameObj.GetComponent("Timer");
        timer.SetTimeDuration(delay_);

        return timer;
    }
    #endregion
}
