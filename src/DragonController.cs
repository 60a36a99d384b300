/*
 * Runs the player dragon: health split into hearts, mouse or joystick movement, and three attacks.
 * In mouse mode, Update raycasts each held click and attacks an unpaused enemy near the hit point,
 * or otherwise walks toward it. Joystick input arrives through OnMove and its start and end calls.
 * isAttacking blocks walking and new attacks until the matching OnEnd method clears it. Damage
 * drains m_currentLife, and the currentHeart setter refills it and redraws the hearts, so
 * InitDragon must run first to seed both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DragonController : MonoBehaviour
{

    public Animator anim;
    public Rigidbody rigidbody;

    /// <summary>
    /// Health per heart. m_currentLife counts down from it and is reset to it whenever currentHeart
    /// is assigned.
    /// </summary>
    public float life;
    private float m_currentLife;
    private int _currentHeart;

    public Image lifebar;
    public Image life1, life2, life3, life4, life5;


    public Transform muzzle;
    public GameObject bullet;
    public int bulletDamage;
    public GameObject specialAttackEffect;
    public GameObject superAttack;
    public Color superAttackColor;
    public GameController gameController;
    
    public bool isAttacking = false;
    public bool isSpecialAttacking = false;
    public bool isPaused = false;

    bool needToWalk = false;
    Vector3 posToGo;
    public float movimentSpeed = 300f;
    public float rotationSpeed = 5f;
    public float bulletSpeed = 100f;


    public int currentHeart
    {
        get
        {

            return _currentHeart;
        }

        // Every assignment, even of the same value, refills the current heart, cancels attacks and
        // redraws the icons. life1 to life5 stay visible up to value, so 3 hides life5 and life4.
        // Values above 5 show all five, and 0 or below hides all of them and shows the end screen.
        set
        {
            m_currentLife = life;
            lifebar.fillAmount = 1;
            _currentHeart = value;
            life1.gameObject.SetActive(true);
            life2.gameObject.SetActive(true);
            life3.gameObject.SetActive(true);
            life4.gameObject.SetActive(true);
            life5.gameObject.SetActive(true);
            isAttacking = false;
            isSpecialAttacking = false;
            if (value <= 4)
            {
                life5.gameObject.SetActive(false);
            }
            if (value <= 3)
            {
                life4.gameObject.SetActive(false);
            }
            if (value <= 2)
            {
                life3.gameObject.SetActive(false);
            }
            if (value <= 1)
            {
                life2.gameObject.SetActive(false);
            }
            if (value <= 0)
            {
                ShowGameOver();
                life1.gameObject.SetActive(false);
            }
        }
    }

    public void ShowGameOver()
    {
        gameController.OnShowEndScreen();
    }
    // Use this for initialization
    void Start()
    {

    }

    public void InitDragon()
    {
            SoundManager.Play("dragon_fly");
            // Seeds three hearts, which also fills m_currentLife, since Start sets nothing.
            currentHeart = 3;
            specialAttackEffect.SetActive(false);
            superAttack.GetComponent<ParticleSystem>().startColor = superAttackColor;
            superAttack.GetComponent<ParticleSystem>().Stop();
    }
    // Update is called once per frame
    void Update()
    {
        if (!isPaused){
            if (isSpecialAttacking)
            {
                // Damage is applied on every frame the flag holds, so each Enemy-tagged collider
                // within 400 units takes 2 per frame until OnEndSpecialAttack.
                Collider[] cols = Physics.OverlapSphere(transform.position, 400);

                for (int i = 0; i < cols.Length; i++)
                {
                    if (cols[i].transform.tag == "Enemy")
                    {
                        cols[i].transform.GetComponent<BaseEnemy>().OnReceiveDamage(2);
                    }
                }
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                OnSuperAttack();
            }

            if (!gameController.joystickMode)
            {

                if (Input.GetMouseButton(0))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        // Enemies within 50 units of the clicked point count as a hit. When
                        // several match, the last one in the array is the one targeted.
                        Collider[] cols = Physics.OverlapSphere(hit.point, 50);
                        bool isNotEnemy = true;
                        Vector3 tPos = Vector3.zero;
                        BaseEnemy bEnemy = null;
                        for (int i = 0; i < cols.Length; i++)
                        {
                            if (cols[i].transform.tag == "Enemy")
                            {
                                isNotEnemy = false;
                                tPos = cols[i].transform.position;
                                bEnemy = cols[i].transform.GetComponent<BaseEnemy>();
                            }
                        }

                        // A paused enemy, such as a plant still counting down, is treated as
                        // ground, so the click becomes a walk order.
                        if (bEnemy != null)
                        {
                            if (bEnemy.isPaused)
                            {
                                isNotEnemy = true;
                            }
                        }

                        if (isNotEnemy)
                        {
                            // A walk order is ignored during an attack, and starting an attack
                            // clears needToWalk.
                            if (!isAttacking)
                            {
                                needToWalk = true;
                                posToGo = hit.point;
                            }
                        }
                        else
                        {
                            transform.LookAt(tPos);
                            OnStartNormalAttack();
                        }
                    }



                }

                if (needToWalk)
                {

                    Vector3 dir = posToGo - transform.position;
                    // Zeroing y keeps the turn horizontal, and copying the dragon's height into
                    // posToGo keeps MoveTowards on that plane. Arrival counts within 1 unit.
                    dir.y = 0;
                    Quaternion quat = Quaternion.LookRotation(dir);
                    transform.rotation=quat;
                    posToGo = new Vector3(posToGo.x, transform.position.y, posToGo.z);
                    transform.position = Vector3.MoveTowards(transform.position, posToGo, movimentSpeed * Time.deltaTime);
                    if (Vector3.Distance(posToGo, transform.position) <= 1)
                    {
                        needToWalk = false;
                    }
                }
            }
        }
    }

    public void OnReceiveDamage(int dmg)
    {
        m_currentLife -= dmg;
        // For example, life 10 after 4 damage leaves 6, a fill of 0.6. Reaching 0 costs a heart
        // through the setter, which refills the pool, so excess damage does not carry over to the
        // next heart.
        lifebar.fillAmount = m_currentLife / life;
        if (m_currentLife <= 0)
        {
            
            currentHeart -= 1;
        }
        if (gameController.isFirstPerson)
        {
            StartCoroutine(gameController.ShowBrokenScreen());
        }
        else
        {
            // No hit animation is triggered while either attack flag is set.
            if (!isAttacking && !isSpecialAttacking)
            {
                
                anim.SetTrigger("takedamage");
            }
        }
    }

    public void OnStartSpecialAttack()
    {
        // Refused while another attack runs. Otherwise it stops any walk and shows the effect
        // until OnEndSpecialAttack hides it.
        if (!isAttacking)
        {
            anim.SetTrigger("specialattack");
            isAttacking = true;
            isSpecialAttacking = true;
            needToWalk = false;
            specialAttackEffect.SetActive(true);
        }
    }

    public void OnEndSpecialAttack()
    {
        isAttacking = false;
        isSpecialAttacking = false;
        specialAttackEffect.SetActive(false);
    }

    public void OnStartNormalAttack()
    {
        if (!isAttacking)
        {
            anim.SetTrigger("attack");
            isAttacking = true;
            needToWalk = false;
        }
    }

    public void OnEndNormalAttack()
    {
        isAttacking = false;
    }

    public void OnNormalAttack()
    {
        SoundManager.Play("fireball");
        // The player-owned fireball is parented under the dragon's parent, keeping its world
        // position, then pushed along the dragon's forward with an impulse of bulletSpeed.
        GameObject go = Instantiate(bullet, muzzle.position, Quaternion.identity);
        go.GetComponent<BulletController>().owner = "Player";
        go.GetComponent<BulletController>().bulletDamage = bulletDamage;
        go.transform.SetParent(this.gameObject.transform.parent, true);
        go.GetComponent<Rigidbody>().AddForce(transform.forward * bulletSpeed, ForceMode.Impulse);
    }

    public void OnSuperAttack()
    {
        SoundManager.Play("dragon_breath");
        StartCoroutine(SuperAttackEffect());
        // Hits every BaseEnemy in the scene with 1000 damage regardless of distance, while the
        // particle effect plays for half a second.
        BaseEnemy[] enemies = FindObjectsOfType<BaseEnemy>();
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].OnReceiveDamage(1000);
        }
    }

    public IEnumerator SuperAttackEffect()
    {
        superAttack.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(.5f);
        superAttack.GetComponent<ParticleSystem>().Stop();
    }



    public void OnMoveStart()
    {
        if (!isPaused && !isAttacking)
            anim.SetBool("iswalking", true);
    }

    public void OnMoveEnd()
    {
        if (!isPaused && !isAttacking)
            anim.SetBool("iswalking", false);

    }

    public void OnMove(Vector2 dir)
    {
        if (!isPaused && !isAttacking)
        {
            // The stick's y becomes world z and vertical velocity is set to 0, so speed scales
            // with how far the stick is pushed.
            rigidbody.velocity = movimentSpeed * new Vector3(dir.x, 0, dir.y);
        }
    }

    /// <summary>
    /// Returns the vector's angle clockwise from +y in degrees, from 0 up to 360. (1,0) gives 90,
    /// and (-1,0) gives an Atan2 of -90, flipped to 90, then 360 - 90 = 270.
    /// </summary>
    public float AngleV2(Vector2 p_vector2)
    {
        if (p_vector2.x < 0)
        {
            return 360 - (Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg * -1);
        }
        else
        {
            return Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg;
        }
    }
}
