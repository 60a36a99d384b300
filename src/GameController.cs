/*
 * Runs one round of an augmented-reality dragon game: it sets the round up in Start, spawns
 * enemies on a timer, and scores each kill. Kills also charge a super attack that unlocks after
 * ten kills. Enemies and the chosen dragon are paused by flipping their isPaused flags, and the
 * round ends on the end screen. Start reads the DragonSpecs object left by the menu to pick the
 * dragon, the view (first or third person) and the terrain, so that object must exist when this
 * scene loads. The UI calls the public On* methods to move, attack, pause, share the score and
 * change scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Vuforia;
using UnityStandardAssets.ImageEffects;

public class GameController : MonoBehaviour
{
	public GameObject firstFire, firstWater, firstAir, firstEarth;
	public GameObject thirdFire, thirdWater, thirdAir, thirdEarth;
	public GameObject fireTerrain, waterTerrain, airTerrain, earthTerrain;

	public bool respMonster = true;

	public LayerMask layerMask;
	public bool isFirstPerson;
	public GameObject fireball;
	public Image telaQuebrada;
	public GameObject[] firstPersonHideControllers;
	public Sprite miraoff, miraon;
	public Image mira;

	public string Link;

	private String FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	private string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";


	public String Picture = "https://images.example/splashscreen.png";
	public String Name = "Minha pontuação!";
	public String Caption = "I just got +99 score friends! Can you beat it?";
	public String Description = "Acha que consegue me vencer? Venha jogar também!";


	private int _points;

	/// <summary>
	/// Setting the score also rewrites both score labels, so pontuacao and pontuacaoFinal must be
	/// assigned before any points are added.
	/// </summary>
	public int points
	{
		get{
			return this._points;
		}
		set{
			this._points = value;
			this.pontuacao.text = value.ToString();
			this.pontuacaoFinal.text = value.ToString();
		}
	}
	public Text pontuacao;
	public Text pontuacaoFinal;

	public Transform parentToCreate;
	public GameObject[] enemies;
	public Transform[] placeToSpawn;

	public bool isRealPaused;
	public Text timerUi;
	public int totalTimerInSeconds;
	private float _currentTime;
	/// <summary>
	/// The setter formats the time as mm:ss. Seconds are rounded, so a carry is needed: 119.6 gives
	/// mins 1 and secs round(59.6) = 60, which becomes 0 with mins 2, shown as "02:00".
	/// </summary>
	public float currentTime
	{
		get{
			return this._currentTime;
		}
		set{
			this._currentTime = value;
			int mins = Mathf.FloorToInt(_currentTime / 60);
			int secs = Mathf.RoundToInt(_currentTime - mins * 60);
			if(secs > 59){
				secs = 0;
				mins ++;
			}
			string minsS = (mins > 9)? mins.ToString() : "0" + mins.ToString();
			string secsS = (secs > 9)? secs.ToString() : "0" + secs.ToString();
			this.timerUi.text = minsS +":"+secsS;
		}
	}

	/// <summary>
	/// Tracks the live enemies for pausing, life-bar toggling and the spawn cap. OnEnemyDie and
	/// OnShowEndScreen remove entries from it.
	/// </summary>
	public List<BaseEnemy> allCreatedEnemies;
	public int maxEnemies = 15;

	public DragonController player;

	public bool joystickMode;

	private bool isPaused;

	public GameObject[] interfaceJoystick;

	public GameObject endScreen;
	public Image attack1;
	public Image attack2;
	public Image attack3;
	private DragonSpecs dragonSpec;

	public Image vencedor, perdedor;

	public Text plantaVerde, plantaAmarela, orcVerde, orcAzul;

	public BlurOptimized blur;
	private int pVerde, pAmarela, oVerde, oAzul;

	/// <summary>
	/// Skips spawning while the round is over or paused, or once maxEnemies are alive. Random.Range
	/// with ints excludes its upper bound, so every prefab index can be picked.
	/// </summary>
	public void OnCreateEnemy()
	{
		if(!gameIsOver && !isPaused && this.allCreatedEnemies.Count < this.maxEnemies)
		{
			int idEnemy = UnityEngine.Random.Range(0, this.enemies.Length);
			GameObject obj = Instantiate(this.enemies[idEnemy], Vector3.zero, Quaternion.identity);
			obj.transform.SetParent(this.parentToCreate);
			// Prefabs at index 0 and 1 appear at one of the placeToSpawn points. All others appear
			// at a random point in a local rectangle of ±0.485 by ±0.31, just above the parent's
			// surface.
			Vector3 spawnPlace = (idEnemy <= 1)?this.placeToSpawn[UnityEngine.Random.Range(0, this.placeToSpawn.Length)].localPosition :new Vector3(UnityEngine.Random.Range(-0.485f, 0.485f), 0.01f, UnityEngine.Random.Range(-0.31f, 0.31f));
			obj.transform.localPosition = spawnPlace; 
			obj.transform.localScale = new Vector3(0.03f,0.03f,0.03f);
			// The enemy needs this back-reference so it can report its death through OnEnemyDie.
			obj.GetComponent<BaseEnemy>().gameController = this;
			this.allCreatedEnemies.Add(obj.GetComponent<BaseEnemy>());
		}
	}
	public void ToggleLifes(bool show)
	{
		for(int i = 0; i < this.allCreatedEnemies.Count; i ++)
		{
			this.allCreatedEnemies[i].lifebar.gameObject.SetActive(show);
		}
	}
	/// <summary>
	/// Adds the enemy's points, counts its kind for the end screen, and advances the super-attack
	/// charge.
	/// </summary>
	public void OnEnemyDie(BaseEnemy be)
	{
		this.points += be.points;
		Destroy(be.lifebar.gameObject);
		this.allCreatedEnemies.Remove(be);

		switch (be.nome) {
		case "plantaVerde":
			pVerde++;
			break;
		case "plantaAmarela":
			pAmarela++;
			break;
		case "orcVerde":
			oVerde++;
			break;
		case "orcAzul":
			oAzul++;
			break;
		}

		// enemyKilled doubles as the super-attack charge. After 3 kills the label reads 7 and the
		// fill is (10-3)/10 = 0.7. From 10 kills on, the count is clamped to 10, so the fill stays
		// at 0 and the button is enabled.
		this.enemyKilled ++;
		int enemies = this.enemyKilled;
		if(this.enemyKilled < 10)
		{
			this.superAttackText.gameObject.SetActive(true);
			this.superAttackText.text =(10 - this.enemyKilled).ToString();
		}else{
			this.attack3.GetComponent<Button>().interactable = true;
			this.superAttackText.gameObject.SetActive(false);
			enemies = 10;
		}

		float newFill = (10f - enemies) / 10.0f;
		this.superAttackLoad.fillAmount = newFill;

		// An int range of 0 to 99 gives a 50 in 100 chance of an extra spawn per kill. This spawn
		// ignores respMonster but still obeys the checks in OnCreateEnemy.
		if(UnityEngine.Random.Range(0,100) < 50)
			this.OnCreateEnemy();
	}
	public bool gameIsOver;
	public GameObject pauseScreen;
	public GameObject[] objtsToRemoveForPause;

	/// <summary>
	/// A resume is refused while the real pause (OnRealPause) is active, so only OnRealPause(false)
	/// can lift that pause.
	/// </summary>
	public void OnPauseGame(bool pause)
	{
		if(!pause && this.isRealPaused) {
			return;
		}

		// The end screen still pauses, but nothing resumes behind it.
		if(pause || !isShowingEndScreen){
			for(int i = 0; i < this.allCreatedEnemies.Count; i ++)
			{
				this.allCreatedEnemies[i].isPaused = pause;
			}
			this.currentDragon.isPaused = pause;
			this.isPaused = pause;
		}
	}
	private bool isShowingEndScreen;
	/// <summary>
	/// Ends the round. It clears enemies and bullets, saves a new best score under "pontuacao" in
	/// PlayerPrefs, fills in the kill tallies, and hides the controls. Setting isShowingEndScreen
	/// before OnPauseGame(true) keeps everything frozen from then on.
	/// </summary>
	public void OnShowEndScreen()
	{
		SoundManager.Stop("dragon_fly");
		SoundManager.Play ("dragon_die");
		blur.enabled = true;
		isShowingEndScreen = true;
		for(int i = 0; i < this.allCreatedEnemies.Count; i ++)
			Destroy(this.allCreatedEnemies[i].gameObject);
		this.allCreatedEnemies.Clear();

		GameObject[] obj = GameObject.FindGameObjectsWithTag("Bullet");

		for(int i = 0; i < obj.Length; i++)
		{
			Destroy(obj[i]);
		}

		if(this.points > PlayerPrefs.GetInt("pontuacao", 0))
		{
			PlayerPrefs.SetInt("pontuacao", this.points);
		}

		plantaVerde.text = "x"+pVerde.ToString();
		plantaAmarela.text = "x"+pAmarela.ToString();
		orcAzul.text = "x"+oAzul.ToString();
		orcVerde.text = "x"+oVerde.ToString();

		// Reaching zero on the timer counts as a win, and any other ending shows the losing image.
		// In first person Update never lowers currentTime, so it keeps its starting value.
		if(this.currentTime <= 0){
			this.vencedor.gameObject.SetActive(true);
			this.perdedor.gameObject.SetActive(false);
		}
		else{
			this.vencedor.gameObject.SetActive(false);
			this.perdedor.gameObject.SetActive(true);
		}
		for(int i = 0; i < interfaceJoystick.Length; i ++)
		{
			this.interfaceJoystick[i].SetActive(false);
		}
		this.superAttackButton.SetActive(false);
		this.specialAttackButton.SetActive(false);
		endScreen.SetActive(true);
		this.OnPauseGame(true);
		this.gameIsOver = true;
	}
	/// <summary>
	/// OnRealPause may have left timeScale at 0, so it is restored before loading, or the next
	/// scene would start frozen.
	/// </summary>
	public void OnChangeScene(string sceneName)
	{
		if(Time.timeScale == 0)
			Time.timeScale = 1;

		if(sceneName == "Menu")
		{
			// Destroys the DragonSpecs object found in Start before returning to the menu scene.
			Destroy(this.dragonSpec.gameObject);
		}
		SoundManager.Play("button");
		SceneManager.LoadScene(sceneName);
	}
	public void OnShareScore()
	{
		SoundManager.Play("button");
		this.Caption = "Acabei de fazer "+ points.ToString() +" jogando Valdavik Dragons Game!";
		this.ShareToFacebook (this.Link, "Valdavik Dragon Game", this.Caption, this.Description, this.Picture, "https://facebook.com/");
	}
	/// <summary>
	/// Builds a Facebook feed-dialog URL with each parameter URL-escaped, logs it, and opens it
	/// through Application.OpenURL.
	/// </summary>
	void ShareToFacebook(string linkParameter, string nameParameter, string captionParameter, string descriptionParameter, string pictureParameter, string redirectParameter){
		string textToLoad = FACEBOOK_URL + "?app_id=" + FACEBOOK_APP_ID + "&link=" + WWW.EscapeURL(linkParameter) + "&name=" + WWW.EscapeURL(nameParameter) + "&caption=" + WWW.EscapeURL(captionParameter) + "&description=" + WWW.EscapeURL(descriptionParameter) + "&picture=" + WWW.EscapeURL(pictureParameter) + "&redirect_uri=" + WWW.EscapeURL(redirectParameter);
		Debug.Log (textToLoad);
		Application.OpenURL(textToLoad);
	}
	string ReplaceSpace(string val){
		return val.Replace (" ", "%20");
	}

	public void OnToggleJoystick(bool show)
	{
		for(int i = 0; i < interfaceJoystick.Length; i ++)
		{
			this.interfaceJoystick[i].SetActive(show);
		}
		this.joystickMode = show;
	}
	public GameObject currentTerrain;
	/// <summary>
	/// Freezes physics and scaled time with timeScale 0 as well as the game's own pause flags. It
	/// shows the pause screen and hides the objects listed in objtsToRemoveForPause.
	/// </summary>
	public void OnRealPause(bool p)
	{
		this.isRealPaused = p;
		this.OnPauseGame(p);
		this.pauseScreen.SetActive(p);
		Time.timeScale = (p)? 0 : 1;


		for(int i = 0; i < objtsToRemoveForPause.Length; i ++)
		{
			objtsToRemoveForPause[i].SetActive(!p);
		}
	}
	public bool isShowingTelaQuebrada;
	/// <summary>
	/// Vibrates on every call, but starts a new overlay only when none is showing. The overlay is
	/// fully opaque for 3 seconds and then fades out over 1 second. WaitForSeconds uses scaled
	/// time, so these waits stall while timeScale is 0.
	/// </summary>
	public IEnumerator ShowBrokenScreen()
	{
		Handheld.Vibrate ();
		if(!isShowingTelaQuebrada)
		{
			isShowingTelaQuebrada = true;
			Color c = telaQuebrada.color;
			c.a = 1f;
			telaQuebrada.color = c;
			yield return new WaitForSeconds(3f);
			StartCoroutine(this.FadeImg(telaQuebrada, 0f, 1f));
			yield return new WaitForSeconds(1f);
			isShowingTelaQuebrada = false;
		}
	}
	/// <summary>
	/// Changes alpha linearly at a rate fixed from the starting alpha. From 1 to 0 over 1 second,
	/// each frame subtracts deltaTime. The final assignment snaps to the target, removing any
	/// overshoot from the last frame.
	/// </summary>
	private IEnumerator FadeImg(Image img, float target, float duration)
	{
		float totalChange = (target - img.color.a);
		float changePerSecond = totalChange / duration;

		float totalTime = 0;

		while (totalTime < duration) {
			totalTime += Time.deltaTime;
			float increment = Time.deltaTime * changePerSecond;
			img.color = new Color(img.color.r, img.color.g, img.color.b, img.color.a + increment);         
			yield return new WaitForEndOfFrame();
		}
		img.color = new Color(img.color.r, img.color.g, img.color.b, target);
		yield break;
	}
	void Start ()
	{
		// Update does nothing until something calls OnPauseGame(false) or OnRealPause(false).
		this.isPaused = true;
		this.blur.enabled = false;
		this.endScreen.SetActive(false);

		// Assigning through the property also draws the starting time on timerUi.
		this.currentTime = this.totalTimerInSeconds;

		this.attack3.GetComponent<Button>().interactable = false;
		if(telaQuebrada){
			Color c = telaQuebrada.color;
			c.a = 0;
			telaQuebrada.color = c;
		}
		mira.sprite = miraoff;
		this.isRealPaused = false;
		pauseScreen.SetActive(false);
		// Every first- and third-person variant starts hidden, so that only the one chosen below
		// is active.
		if(firstAir)
			firstAir.SetActive(false);
		if(firstEarth)
			firstEarth.SetActive(false);
		if(firstFire)
			firstFire.SetActive(false);
		if(firstWater)
			firstWater.SetActive(false);
		if(thirdWater)
			thirdWater.SetActive(false);
		if(thirdAir)
			thirdAir.SetActive(false);
		if(thirdEarth)
			thirdEarth.SetActive(false);
		if(thirdFire)
			thirdFire.SetActive(false);

		this.dragonSpec = FindObjectOfType<DragonSpecs>();
		// The attack buttons show the sprites the menu picked for this dragon and mode.
		this.attack1.sprite = this.dragonSpec.attack1;
		this.attack2.sprite = this.dragonSpec.attack2;
		this.attack3.sprite = this.dragonSpec.attack3;


		// Matches the dragon name to one of four controllers and shows its first- or third-person
		// variant. The super-attack counter label is taken from inside that variant.
		switch(this.dragonSpec.nome)
		{
		case "azul":
			this.currentDragon = this.water;
			if(!isFirstPerson){
				thirdWater.SetActive(true);
				this.superAttackText = thirdWater.GetComponentInChildren<Text>();
			}else{					
				firstWater.SetActive(true);
				this.superAttackText = firstWater.GetComponentInChildren<Text>();
			}
			break;
		case  "cinza":
			this.currentDragon = this.air;
			if(!isFirstPerson){				
				this.superAttackText = thirdAir.GetComponentInChildren<Text>();
				thirdAir.SetActive(true);
			}else{					
				this.superAttackText = firstAir.GetComponentInChildren<Text>();
				firstAir.SetActive(true);
			}


			break;
		case "vermelho":
			this.currentDragon = this.fire;
			if(!isFirstPerson){					
				this.superAttackText = thirdFire.GetComponentInChildren<Text>();
				thirdFire.SetActive(true);
			}else{					
				this.superAttackText = firstFire.GetComponentInChildren<Text>();						
				firstFire.SetActive(true);
			}
			break;
		case "verde":
			this.currentDragon = this.earth;
			if(!isFirstPerson){					
				thirdEarth.SetActive(true);
				this.superAttackText = thirdEarth.GetComponentInChildren<Text>();				
			}else{					
				firstEarth.SetActive(true);
				this.superAttackText = firstEarth.GetComponentInChildren<Text>();
			}

			break;
		}

		// The fill image is expected to be the first child of the counter label's parent.
		this.superAttackLoad = this.superAttackText.transform.parent.GetChild(0).GetComponent<Image>();


		this.enemyKilled = 0;
		this.superAttackLoad.fillAmount = 1;
		this.superAttackText.text =(10 - this.enemyKilled).ToString();
		if(!isFirstPerson)
		{
			this.air.gameObject.SetActive(false);
			this.fire.gameObject.SetActive(false);
			this.earth.gameObject.SetActive(false);
			this.water.gameObject.SetActive(false);
		}
		this.currentDragon.gameObject.SetActive(true);
		this.currentDragon.InitDragon();
		// These six calls turn off collisions between the listed pairs of layers for the whole
		// physics scene.
		UnityEngine.Physics.IgnoreLayerCollision(9, 10, true);
		UnityEngine.Physics.IgnoreLayerCollision(9, 9, true);
		UnityEngine.Physics.IgnoreLayerCollision(10, 10, true);
		UnityEngine.Physics.IgnoreLayerCollision(8, 9, true);
		UnityEngine.Physics.IgnoreLayerCollision(11, 12, true);
		UnityEngine.Physics.IgnoreLayerCollision(11, 11, true);
		this.OnToggleJoystick(this.dragonSpec.joystickMode);
		// Spawning runs at half the rate in first person.
		if(this.isFirstPerson)
			this.timeToCreateMonster = this.timeToCreateMonster * 2;
		this.currentTimeToCreateMonster = this.timeToCreateMonster;
		if(this.isFirstPerson){
			for(int i = 0; i < this.firstPersonHideControllers.Length; i ++)
			{
				this.firstPersonHideControllers[i].SetActive(false);
			}
		}

		// Continuous autofocus is set once Vuforia starts and set again on every resume.
		VuforiaBehaviour.Instance.RegisterVuforiaStartedCallback(OnVuforiaStarted);
		VuforiaBehaviour.Instance.RegisterOnPauseCallback(OnVuforiaPaused);

		// All four terrains are hidden and listed. The stage's terrain is then taken out of the
		// list and kept as currentTerrain, which also stays inactive here.
		terrainsToHide.Add (fireTerrain);
		fireTerrain.SetActive (false);

		terrainsToHide.Add (waterTerrain);
		waterTerrain.SetActive (false);

		terrainsToHide.Add (earthTerrain);
		earthTerrain.SetActive (false);

		terrainsToHide.Add (airTerrain);
		airTerrain.SetActive (false);


		switch (this.dragonSpec.stage) {
		case "azul":
			this.currentTerrain = waterTerrain;
			this.terrainsToHide.Remove (waterTerrain);
			break;
		case "vermelho":
			this.currentTerrain = fireTerrain;
			this.terrainsToHide.Remove (fireTerrain);
			break;
		case "verde":
			this.currentTerrain = earthTerrain;
			this.terrainsToHide.Remove (earthTerrain);
			break;
		case "cinza":
			this.currentTerrain = airTerrain;
			this.terrainsToHide.Remove (airTerrain);
			break;
		}
	} 


	void OnVuforiaStarted()
	{
		CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
	}
	private void OnVuforiaPaused(bool paused)
	{
		if (!paused)
		{
			CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
		}
	}
	public List<GameObject> terrainsToHide = new List<GameObject>();

	public void OnStartDragonMove()
	{
		this.currentDragon.OnMoveStart();
	}
	public void OnStartDragonMove(Vector2 dir)
	{
		this.currentDragon.OnMove(dir);
	}
	public void OnEndDragonMove()
	{
		this.currentDragon.OnMoveEnd();
	}

	public void OnStartNormalAttack()
	{
		if(!this.isFirstPerson)
			this.currentDragon.OnStartNormalAttack();
		else
			this.FirstPersonAttack(this.currentDragon.bullet, this.currentDragon.bulletDamage);
	}
	/// <summary>
	/// Casts a ray through the screen centre against layer 0 only, and fires only when it hits
	/// something. The bullet starts 30 units behind the camera along world z and gets an impulse
	/// toward the hit point, scaled by the dragon's bulletSpeed.
	/// </summary>
	public void FirstPersonAttack(GameObject obj, int damage)
	{
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, Mathf.Infinity, 1)) {			
			Vector3 _pos = Camera.main.transform.position;
			_pos.z = _pos.z - 30;
			GameObject bullet = Instantiate (obj, _pos, Quaternion.identity);
			SoundManager.Play("fireball");
			bullet.GetComponent<BulletController> ().owner = "Player";
			bullet.GetComponent<BulletController> ().bulletDamage = damage;
			// Passing true keeps the world position while the bullet joins the dragon's parent.
			bullet.transform.SetParent (this.currentDragon.transform.parent, true);

			Vector3 force = (hit.point - _pos).normalized * this.currentDragon.bulletSpeed;
			Debug.Log (force);
			bullet.GetComponent<Rigidbody>().AddForce (force, ForceMode.Impulse);
		}
	}
	public void OnSpecialAttack()
	{
		if(!this.isFirstPerson)
			this.currentDragon.OnStartSpecialAttack();
		else
			this.FirstPersonAttack(this.fireball, this.currentDragon.bulletDamage * 2);
	}
	/// <summary>
	/// Works only with a full charge of 10 kills. In first person it deals 1000 damage to every
	/// BaseEnemy in the scene at once.
	/// </summary>
	public void OnSuperAttack()
	{
		if(this.enemyKilled >= 10)
		{
			StartCoroutine(ResetSuperAttack());
			if(!isFirstPerson)
				this.currentDragon.OnSuperAttack();
			else{
				StartCoroutine(SuperAttackEffect());
				BaseEnemy[] all = FindObjectsOfType<BaseEnemy>();
				for(int i = 0; i < all.Length; i ++)
				{
					all[i].OnReceiveDamage(1000);
				}
			}
		}
	}
	/// <summary>
	/// Resets the charge one second after the super attack, so that the attack's kills do not
	/// recharge it.
	/// </summary>
	private IEnumerator ResetSuperAttack()
	{
		yield return new WaitForSeconds(1f);
		this.enemyKilled = 0;
		this.superAttackLoad.fillAmount = 1;
		this.superAttackText.gameObject.SetActive(true);
		this.superAttackText.text =(10 - this.enemyKilled).ToString();
		this.attack3.GetComponent<Button>().interactable = false;
	}

	/// <summary>
	/// Tints the dragon's super-attack particles and plays them for half a second.
	/// </summary>
	public IEnumerator SuperAttackEffect()
	{
		this.currentDragon.superAttack.GetComponent<ParticleSystem>().startColor = this.currentDragon.superAttackColor;
		this.currentDragon.superAttack.GetComponent<ParticleSystem>().Play();
		yield return new WaitForSeconds(0.5f);
		this.currentDragon.superAttack.GetComponent<ParticleSystem>().Stop();

	}
	public float timeToCreateMonster;
	private float currentTimeToCreateMonster;

	public DragonController air, fire, earth, water;

	private int enemyKilled;
	public Image superAttackLoad;
	public Text superAttackText;

	public DragonController currentDragon;
	public GameObject superAttackButton;
	public GameObject specialAttackButton;
	void Update()
	{
		if(!this.isPaused && !this.gameIsOver)
		{
			if(!this.isFirstPerson)
			{
				this.currentTime -= Time.deltaTime;
				if(this.currentTime <= 0)
				{
					this.OnShowEndScreen();
					this.OnPauseGame(true);
				}
			}		
			if(this.respMonster){
				// Spawns one enemy each time the accumulated time reaches timeToCreateMonster,
				// then starts counting from zero again.
				this.currentTimeToCreateMonster += Time.deltaTime;
				if(this.currentTimeToCreateMonster >= this.timeToCreateMonster)
				{
					this.OnCreateEnemy();
					this.currentTimeToCreateMonster = 0;
				}
			}
			// Every frame a ray through the screen centre sets the crosshair sprite and turns the
			// dragon toward the point it hits. Zeroing y keeps this to a turn around the vertical
			// axis.
			Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, this.layerMask)) {
				if(hit.transform.tag == "Enemy"){
					mira.sprite = miraon;
				}else{
					mira.sprite = miraoff;
				}
				Vector3 lookHit = hit.point - this.currentDragon.transform.position;
				lookHit.y = 0;
				Quaternion rot = Quaternion.LookRotation (lookHit);
				this.currentDragon.transform.rotation = rot;				
			}

		}
	}
}
