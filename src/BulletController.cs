/*
 * Carries a bullet's damage and owner tag. On collision it blows up against the other side or the
 * scenery and applies damage to a BaseEnemy or DragonController it hit; enemy bullets that hit the
 * main camera deal triple damage to the current dragon.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{

	public GameObject bulletExplosion;
	public int bulletDamage;
	public string owner;
	

    void Awake() 
    {
        // A global physics setting: layer 9 objects stop colliding with each other.
        Physics.IgnoreLayerCollision(9, 9);
    }
    
	void Start()
	{

	}

	void Update()
	{
		
	}

	public void Explode(){
		if(owner == "Player")
		{
			GameObject expInst = Instantiate(bulletExplosion, gameObject.transform.position, Quaternion.identity);
			expInst.transform.SetParent(gameObject.transform.parent, true);
		}
		
		// Destroy takes effect at the end of the frame, so OnCollisionEnter still applies damage
		// after calling Explode.
		Destroy(gameObject);
	}

	void OnCollisionEnter(Collision col)
	{
		if(owner == "Enemy" && col.transform.tag == "MainCamera")
		{
			FindObjectOfType<GameController>().currentDragon.OnReceiveDamage(bulletDamage * 3);
			SoundManager.Play("Tela Quebrando");
			Explode();
			return;
		}
		else if((owner == "Player" && col.transform.tag != "Player") || (owner == "Enemy" && col.transform.tag != "Enemy"))
		{
			Explode();
		}
		
		if(owner == "Player" && col.transform.tag != "Player")
		{
			if(col.gameObject.GetComponent<BaseEnemy>())
			{
				col.gameObject.GetComponent<BaseEnemy>().OnReceiveDamage(bulletDamage);
			}
			
		}
		if(owner == "Enemy" && col.transform.tag != "Enemy")
		{
			if(col.gameObject.GetComponent<DragonController>())
			{
				col.gameObject.GetComponent<DragonController>().OnReceiveDamage(bulletDamage);
			}
		}
	}
}
