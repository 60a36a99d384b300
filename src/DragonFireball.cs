/*
 * Fires a player-owned fireball from a muzzle. Shoot only triggers the attack animation, and the
 * projectile is created only when OnNormalAttack is invoked. isActive is toggled by
 * OnDiscoverDragon and OnMissDragon but not read in this class.
 */
using UnityEngine;

public class DragonFireball : MonoBehaviour
{

    public GameObject bullet;
    public Transform muzzle;
    public float bulletSpeed;
    public Animator anim;
    public bool isActive = false;

    public void Shoot()
    {
        anim.SetTrigger("attack");
    }

    public void OnNormalAttack()
    {
        SoundManager.Play("fireball");
        GameObject go = Instantiate(bullet, muzzle.position, Quaternion.identity);
        // Unlike DragonController, this sets no bulletDamage, so the spawned bullet keeps whatever
        // value its prefab carries.
        go.GetComponent<BulletController>().owner = "Player";
        go.transform.SetParent(this.gameObject.transform.parent, true);
        go.GetComponent<Rigidbody>().AddForce(transform.forward * bulletSpeed, ForceMode.Impulse);
    }

    public void OnEndNormalAttack()
    {

    }

    public void OnDiscoverDragon()
    {
        isActive = true;
    }

    public void OnMissDragon()
    {
        isActive = false;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
