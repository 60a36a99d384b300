/*
 * Runs an enemy as a state machine. Each unpaused frame, Update runs the action for currentState
 * unless an attack, a damage reaction or death is under way, then picks the next state from the
 * distance to the player or, in first-person mode, from isRangedEnemy. Actions start animations
 * and set busy flags. The On... methods are called from outside this class: they land the hit or
 * fire the bullet and clear those flags, so the state machine resumes. OnReceiveDamage lowers
 * life, updates the lifebar and queues takeDamage or die.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class BaseEnemy : MonoBehaviour
{
    public enum enemyState {
		idle,
		takeDamage,
		chasePlayer,
		roam,
		attack,
		rangedAttack,
		die
	}

    public string nome;
	public bool isRangedEnemy;
    public Animator anim;
	public Rigidbody rdby;
	/// <summary>
	/// Every name here is set false by SetAnimation before it sets the requested one, so only one
	/// listed bool stays true at a time.
	/// </summary>
	public string[] animationsParameters;
	public string[] attackAnimationsParameters;
	public string rangedAttackAnimationParameter;
	public Image lifebar;

	public float life;
	/// <summary>
	/// Starts equal to life. It can drop below zero, because OnReceiveDamage does not clamp it.
	/// </summary>
	float currentLife;

	public Transform muzzle;
	public GameObject bullet;
	public float bulletSpeed;
	public int bulletDamage;

	public string rangedAttackSound;
	public string attackSound;
	public string deathSound;
	public string takeDamageSound;

	public DragonController player;

	public GameController gameController;

	public bool isPaused;
	public int points;

    public float walkSpeed = 10f;
	public float runSpeed = 10f;
	public float maxHeadingChange = 30f;
	public int attackDamage = 20;
	public bool isWalkable = true;
	public float spheresize = 2f;


	public enemyState currentState;
	/// <summary>
	/// These three flags block the state switch in Update while set. Attack and damage are cleared
	/// only by OnFinishedAttacking and OnFinishedTakingDamage; dying is never cleared.
	/// </summary>
	bool m_isAttacking;
	bool m_isTakingDamage;
	bool m_isDying;

	float m_heading;
	Vector3 m_targetRotation;
	// Roam State Variables
	float m_roamMaxCounter;
	float m_roamCounter;
	bool m_isRoamWalking;

    public virtual void Start()
    {
		if(!gameController.isFirstPerson)
        {
        	// The player reference is looked up only outside first-person mode. Attack and
        	// ChasePlayer dereference it, which the third-person branch of Update relies on.
        	player = GameObject.FindWithTag("Player").GetComponent<DragonController>();
        }

		m_heading = UnityEngine.Random.Range(0, 360);

		m_roamMaxCounter = UnityEngine.Random.Range(2f, 7f);

		currentLife = life;

		lifebar.fillAmount = currentLife / life;
    }

	public virtual void Update(){

		if(!isPaused)
		{
			// Caught here as well as by the die state, so death starts even if a later state
			// choice overwrote die.
			if(currentLife <= 0 && !m_isDying)
        	{
            	Die();
        	}

			if(!m_isAttacking && !m_isTakingDamage && !m_isDying)
        	{
            	// This switch acts on the state chosen in the previous frame, or on one set by
            	// OnReceiveDamage since then. The block below then chooses the state for the next
            	// frame.
            	switch (currentState)
            	{
            	    case enemyState.idle:
            	        SetAnimation("idle");
						break;
					case enemyState.chasePlayer:
						ChasePlayer();
						break;
					case enemyState.attack:
						if(!m_isAttacking)
						{
							Attack();
						}
						break;
					case enemyState.rangedAttack:
						if(!m_isAttacking)
						{
							RangedAttack();
						}
						break;
					case enemyState.roam:
						Roam();
						break;
					case enemyState.takeDamage:
						TakeDamage();
						break;
					case enemyState.die:
						if(!m_isDying)
						{
							Die();
						}
						break;
            	    default:
            	        break;
            	}

				if(!gameController.isFirstPerson)
				{
					// Within 500 units, walkable enemies chase and the others shoot. The check at
					// 100 units then overrides both with a melee attack.
					if(Vector3.Distance(gameObject.transform.position, player.transform.position) < 500f)
					{
						if (isWalkable){
							currentState = enemyState.chasePlayer;
						}
						else
						{
							currentState = enemyState.rangedAttack;
						}
					}
					
					else
					{
						if(isWalkable)
						{
							currentState = enemyState.roam;
						}
						else
						{
							currentState = enemyState.idle;
						}
					}

					if(Vector3.Distance(gameObject.transform.position, player.transform.position) < 100f)
					{
						currentState = enemyState.attack;
					}
				}
				else
				{
				    // First-person mode ignores distance entirely.
				    if(isRangedEnemy)
					{
						currentState = enemyState.rangedAttack;
					}
					else
					{
						currentState = enemyState.roam;
					}
				}
        }
		}
		// Draws a debug ray every frame, even when paused, toward the main camera.
		Vector3 dirFromAtoB = (Camera.main.transform.position - transform.position).normalized;
		Debug.DrawLine(transform.position, transform.position + (dirFromAtoB * 100), Color.red, Mathf.Infinity );

	}

	void NewHeadingRoutine()
    {
		// Picks a heading within ±10 degrees of the current one, so it drifts as a random walk,
		// e.g. 90 may become anything from 80 to 100.
		m_heading = UnityEngine.Random.Range(m_heading-10f, m_heading+10);
		m_targetRotation = new Vector3(0, m_heading, 0);
	}

	public void Roam()
	{
		m_roamCounter += Time.deltaTime;
		// At 60 fps the counter gains about 0.017 per frame, so a 4-second limit flips after
		// roughly 240 frames.
		if(m_roamCounter >= m_roamMaxCounter)
		{
			m_isRoamWalking = !m_isRoamWalking;
			m_roamCounter = 0;
		}
		
		if(m_isRoamWalking)
		{
			// LerpAngle with t = deltaTime eases only part of the way toward the target each
			// frame, turning gradually rather than snapping.
			transform.eulerAngles = new Vector3(0, Mathf.LerpAngle(transform.eulerAngles.y, m_targetRotation.y, Time.deltaTime * 1f), 0);

            rdby.MovePosition(transform.position + transform.forward * walkSpeed * Time.deltaTime);

			SetAnimation("walk");

            NewHeadingRoutine();
		}
		else
		{
			// Rerolled every standing frame; the value drawn on the frame walking resumes sets how
			// long that walk lasts.
			m_roamMaxCounter = UnityEngine.Random.Range(2f, 7f);
			SetAnimation("idle");
			
		}
	}

	public void Die()
    {
		m_isDying = true;
		SoundManager.Play(deathSound);
		// Changing layer here affects what the dying body collides with before OnFinishedDying
		// destroys it.
		gameObject.layer = 10;
		SetAnimation("die");
		gameController.OnEnemyDie(this);
	}

	public void OnFinishedDying()
    {
		 Destroy(gameObject);
	}

	public void TakeDamage()
    {
		m_isTakingDamage = true;
		SoundManager.Play(takeDamageSound);
        // "take damage" is set true; later calls clear it only if it is listed in
        // animationsParameters.
        SetAnimation("take damage");
	}

	/// <summary>
	/// Clearing the flag lets Update's switch run again, starting from roam or idle.
	/// </summary>
	public void OnFinishedTakingDamage()
    {
		m_isTakingDamage = false;
        if (isWalkable)
		{
			currentState = enemyState.roam;
		}
		else
		{
			currentState = enemyState.idle;
		}
	}

	public void RangedAttack()
	{
        if(!isPaused)
        {
        	Vector3 targetPos = Vector3.zero;
			if (gameController.isFirstPerson)
			{
				targetPos = Camera.main.transform.position;
			}
			else
			{
				targetPos = player.transform.position;
			}

            Vector3 dir = targetPos - transform.position;
            // Zeroing y keeps the rotation level, so the enemy only turns around its vertical
            // axis.
            dir.y = 0;
            Quaternion rot = Quaternion.LookRotation(dir);
            transform.rotation = rot;

            SetAnimation(rangedAttackAnimationParameter);
            m_isAttacking = true;
        }
    }

	public void OnShootBullet()
    {
        if(!isPaused)
        {
        	SoundManager.Play(rangedAttackSound);

			// Spawned with identity rotation, so AddRelativeForce below pushes in world
			// directions.
			GameObject bul = Instantiate(bullet, muzzle.position, Quaternion.identity);
			bul.GetComponent<BulletController>().owner = "Enemy";
			bul.GetComponent<BulletController>().bulletDamage = bulletDamage;
			// Parents the bullet to the enemy's parent, keeping its world position, so it does not
			// follow the enemy.
			bul.transform.SetParent(gameObject.transform.parent, true);
			Vector3 dir = gameObject.transform.forward;
			if (gameController.isFirstPerson)
			{
				// Aims from the muzzle at the camera; otherwise the bullet flies along the enemy's
				// facing.
				dir = (Camera.main.transform.position - muzzle.position).normalized;
			}
			bul.GetComponent<Rigidbody>().AddRelativeForce(dir*bulletSpeed, ForceMode.Impulse);
		}
	}

	public void Attack()
    {
		Vector3 dir = player.transform.position - transform.position;
        dir.y = 0;
        Quaternion rot = Quaternion.LookRotation(dir);
        transform.rotation = rot;

		m_isAttacking = true;
		// Random.Range with int arguments excludes the upper bound, so any index from 0 to
		// Length-1 can be picked.
		SetAnimation(attackAnimationsParameters[UnityEngine.Random.Range(0, attackAnimationsParameters.Length)]);
	}

	public void OnFinishedAttacking()
    {
		m_isAttacking = false;
        if (isWalkable)
		{
			currentState = enemyState.roam;
		}
		else
		{
			currentState = enemyState.idle;
		}
	}

	public void OnSendAttack()
    {
		SoundManager.Play(attackSound);
		// Each collider tagged Player within 110 units gets attackDamage, so a player with several
		// such colliders is hit once per collider.
		Collider[] hitCollider = Physics.OverlapSphere(transform.position, 110);
       	for(int i = 0; i < hitCollider.Length; i++)
       	{
       	    if (hitCollider[i].transform.tag == "Player")
       	    {
       	        hitCollider[i].transform.GetComponent<DragonController>().OnReceiveDamage(attackDamage);
       	    }
       	}
	}

	public void ChasePlayer()
    {
        transform.LookAt (player.transform);
		rdby.MovePosition(transform.position + transform.forward * runSpeed * Time.deltaTime);
        SetAnimation("run");
	}
	
	public void SetAnimation(string animName)
    {
        for (int i = 0; i < animationsParameters.Length; i++)
        {
            anim.SetBool(animationsParameters[i], false);
        }

        // Idle is shown by leaving every listed bool false.
        if (animName != "idle")
        {
            anim.SetBool(animName, true);
        }
	}

	public void OnReceiveDamage(int damage)
    {
		currentState = enemyState.takeDamage;
        currentLife -= damage;
        // E.g. life 100 and 30 damage gives fillAmount 0.7.
        lifebar.fillAmount = currentLife / life;

		if(currentLife <= 0)
		{
			currentState = enemyState.die;
		}
	}

	public void OnCollisionEnter(Collision col)
	{
        if (col.transform.tag == "Wall")
        {
            // Mirrors the heading, e.g. 90 becomes -90. m_targetRotation only picks it up on the
            // next walking frame.
            m_heading = -m_heading;
		}

	}
}
