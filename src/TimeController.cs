/*
 * Runs the level's win, lose and time rules from static kill counters that Shooter and other
 * scripts raise. Start resets every static and loads the time limit for the current build index.
 * Update then refreshes the kill labels and checks the per-level kill thresholds. It spawns one
 * reinforcement wave where a level has one and counts down the time limit. Success and failure go
 * through coroutines that hide the HUD, wait, freeze time and open a GameDialogs dialog.
 */
using UnityEngine;
using System.Collections;

public class TimeController : MonoBehaviour
{
	public TextMesh   timeTM;
	public TextMesh   policeTime;
	public RectTransform EnemyKilled;
	public RectTransform AnimalKilled;
	public float      timeToCompleteLevel;
	/// <summary>
	/// Statics survive a scene load, which is why Start resets them all.
	/// </summary>
	public static bool isTimeOver;
	public static bool isGamePaused;
	public static bool gunIsSelected ;
	public static bool isCar;
	public static bool isSniper ;
	public static bool activeEnemies;
	public static bool heliIsCrashed;
	public static int enemyCounter;
	public static int policeCounter;
	public static int animalCounter;
	public static int gunSelected;
	private GameObject gameManager;
	public Camera cam;
	RaycastHit hit = new RaycastHit();
	Ray ray;
	public GameObject maincamera;
	bool waveSpawned = false,failStarted = false,successStarted = false;
	// failStarted, successStarted and heliFailStarted let each dialog start once a level.
	bool heliFailStarted;

	/// <summary>
	/// Indexed by Application.loadedLevel, so the build index must be below the table's 22 entries.
	/// </summary>
	int[] timeToCompleteLevels = {180,180,100,500000,500000,500000,500000,500000,500000,500000,500000,
					    500000,500000,500000,500000,500000,500000,500000,15000,1000,1000,1000};

	void Start(){
		gameManager = GameObject.Find ("GameManager");
		enemyCounter = 0;
		animalCounter = 0;
		policeCounter = 0;
		carLife = 5;
		isCar = false;
		isSniper = false;
		heliIsCrashed = false;
		activeEnemies = false;
		gunSelected = 0;
		gunIsSelected = false;
		timeToCompleteLevel = timeToCompleteLevels [Application.loadedLevel];
		isTimeOver = false;
		isGamePaused = false;
		waveSpawned = false;
		failStarted = false;
		successStarted = false;
	}
	/// <summary>
	/// Started every frame while heliIsCrashed holds. After the guard, the failure dialog opens 1
	/// second later with no message.
	/// </summary>
	IEnumerator Gardezo_Fail(){
		if (heliFailStarted) yield break;
		heliFailStarted = true;
		print ("it is called......");
		yield return new WaitForSeconds (1);
		(GameObject.FindWithTag ("MainCamera").GetComponent <GameDialogs> ()).Dia_Failed(string.Empty);
	}

	public static int carLife = 5;
	void Update ()
	{
		AnimalKilled.GetComponent<UnityEngine.UI.Text> ().text = animalCounter.ToString();
		// On level 11, killing police is the goal: policeCounter fills the enemy label and does
		// not cause a failure.
		if(Application.loadedLevel != 11){
			if (policeCounter >= 1) {
				// Coroutines are started every frame while the condition holds; only the first goes
				// on.
				StartCoroutine ("levelFail", "Do Not kill the Police Man!");
			} 
			EnemyKilled.GetComponent<UnityEngine.UI.Text> ().text = enemyCounter.ToString ();
		}else{
			EnemyKilled.GetComponent<UnityEngine.UI.Text> ().text = policeCounter.ToString ();
		}
	
		switch (Application.loadedLevel) {
		case 3:
			if (animalCounter >= 5) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 4:
			if (enemyCounter >= 5) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 5:
			if (enemyCounter >= 10) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 6:
			if (enemyCounter >= 13) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 7:
			if (enemyCounter >= 15) {
				StartCoroutine ("levelComplete");
			}
			break;
		// For example, on level 8 the eighth kill spawns six more enemies, and the fifteenth kill
		// completes the level.
		case 8:
			// waveSpawned makes each reinforcement wave spawn once per level.
			if (enemyCounter >= 8 && !waveSpawned) {
				waveSpawned = true;
				gameManager.GetComponent<EnemySpawner>().reSpawnEnemies(6);
			}
			if(enemyCounter >= 15) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 9:
			if (enemyCounter >= 9 && !waveSpawned) {
				waveSpawned = true;
				gameManager.GetComponent<EnemySpawner>().reSpawnEnemies(8);
			}
			if (enemyCounter >= 17) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 10:
			if (enemyCounter >= 10 && !waveSpawned) {
				waveSpawned = true;
				gameManager.GetComponent<EnemySpawner>().reSpawnEnemies(8);
			}
			if (enemyCounter >= 18) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 11:
			if (policeCounter >= 12) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 12:
			if (enemyCounter >= 10 && !waveSpawned) {
				waveSpawned = true;
				gameManager.GetComponent<EnemySpawner>().reSpawnEnemies(8);
			}
			if (enemyCounter >= 20) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 13:
			if (enemyCounter >= 13 && !waveSpawned) {
				waveSpawned = true;
				gameManager.GetComponent<EnemySpawner>().reSpawnEnemies(9);
			}
			if (enemyCounter >= 22) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 14:
			if (enemyCounter >= 13 && !waveSpawned) {
				waveSpawned = true;
				gameManager.GetComponent<EnemySpawner> ().reSpawnEnemies (9);
			}
			if(enemyCounter >= 22) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 15:
			if (enemyCounter >= 14 && !waveSpawned) {
				waveSpawned = true;
				gameManager.GetComponent<EnemySpawner> ().reSpawnEnemies (9);
			}
			if(enemyCounter >= 23) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 16:
			if (enemyCounter >= 14 && !waveSpawned) {
				waveSpawned = true;
				gameManager.GetComponent<EnemySpawner> ().reSpawnEnemies (10);
			}
			if(enemyCounter >= 24) {
				StartCoroutine ("levelComplete");
			}
			break;
		case 17:
			if (enemyCounter >= 15 && !waveSpawned) {
				waveSpawned = true;
				gameManager.GetComponent<EnemySpawner> ().reSpawnEnemies (10);
			}
			if(enemyCounter >= 25) {
				StartCoroutine ("levelComplete");
			}
			break;
		}

		if(heliIsCrashed){
			StartCoroutine("Gardezo_Fail");
		}

		if(playerControll.gunCanSelectable){
		} 
		// The Android back key leaves the level for build index 2.
		if (Input.GetKeyUp (KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
			Application.LoadLevel (2);

		ray = cam.ScreenPointToRay(Input.mousePosition) ;
		if (Input.GetMouseButtonDown(0))
		{
			if (Physics.Raycast(ray, out hit))
			{
			}
		}


		// The countdown stops while isGamePaused is set.
		if (timeToCompleteLevel >= 0 && !isGamePaused) {
			timeToCompleteLevel -= Time.deltaTime;
		}

		// Running out of time shows the success dialog, and isTimeOver keeps it from opening
		// again.
		if (timeToCompleteLevel < 0 && !isTimeOver) {
			maincamera.GetComponent<GameDialogs>().Dia_Success();
			isTimeOver = true;
		}
	}

	/// <summary>
	/// Shows the times-up dialog after t seconds of scaled time.
	/// </summary>
	IEnumerator Delay(float t){
		yield return new WaitForSeconds (t);
		(GameObject.FindWithTag ("MainCamera").GetComponent <GameDialogs> ()).Dia_TimesUp();
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the 2.5 s pass before the freeze. Setting timeScale to 0
	/// then halts scaled time until something restores it.
	/// </summary>
	IEnumerator levelComplete() {
		if (successStarted) yield break;
		successStarted = true;
		GetComponent<GameDialogs>().heathBar.SetActive(false);
		GetComponent<GameDialogs>().btn_Shoot.SetActive(false);
		yield return new WaitForSeconds(2.5f);
		Time.timeScale = 0;
		(GameObject.FindWithTag ("MainCamera").GetComponent <GameDialogs> ()).Dia_Success();
	}

	/// <summary>
	/// Same sequence as levelComplete, but it passes statement to the failure dialog.
	/// </summary>
	IEnumerator levelFail(string statement){
		if (failStarted) yield break;
		failStarted = true;
		GetComponent<GameDialogs>().heathBar.SetActive(false);
		GetComponent<GameDialogs>().btn_Shoot.SetActive(false);
		yield return new WaitForSeconds(2.5f);
		Time.timeScale = 0;
		(GameObject.FindWithTag ("MainCamera").GetComponent <GameDialogs> ()).Dia_Failed(statement);
	}
}
