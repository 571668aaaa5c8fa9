/*
 * Drives a NavMesh unit that walks up to a tagged target or castle in range and drains its health
 * over time, and that manages its own health bar and death. Each Update first refreshes the castle
 * (player helpers skip this), then the target, then checks for death, then updates the health bar,
 * then runs the attack or castle movement. Damage to another unit goes straight into that unit's
 * Shooter.lives. Damage to the castle goes into PlayerHealthSystem.Life on the GameManager. On
 * death the unit reports targetName to ScoreMeter and raises the TimeController kill counters that
 * decide level completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shooter : MonoBehaviour {

	public GameObject dieEffect;

	[HideInInspector]
	public string targetName;

	// target stuff
	public  string attackTag;

	public string attackCastleTag;

	/// <summary>
	/// Refilled from the scene on every call to findCurrentTarget.
	/// </summary>
	private GameObject[] Targets;

	/// <summary>
	/// A target at or beyond this distance is ignored, and the unit falls through to the castle
	/// logic.
	/// </summary>
	public float minAttackDistance;

	public float castleStoppingDistance;

	// gun stuff
	public float damage;

	/// <summary>
	/// Start copies this value as the maximum. Other Shooters subtract from it, and once it drops
	/// below 1 the unit dies.
	/// </summary>
	public float lives;

	// helper stuff

	[Space(10)]
	public bool isMayPlayerisTank;

	/// <summary>
	/// Helpers skip the castle refresh, scoring and kill counters. With no target in range they run
	/// no movement at all.
	/// </summary>
	public bool amIPlayerHelper;

	private GameObject castle;

	/// <summary>
	/// Police deaths count toward policeCounter instead of enemyCounter, and police never take a
	/// castle named "wolfboysimple".
	/// </summary>
	public bool amIPolice;

	[HideInInspector]
	public bool isPlayerHitted;

	[Space(10)]
	float startLives;

	GameObject health;
	GameObject healthbar;

	private GameObject gameManager;

	NavMeshAgent agent;
	Animator[] animators;

	[HideInInspector] public Transform currentTarget;
	[HideInInspector] public Transform castleAttackPosition;

	/// <summary>
	/// Needs a child "Health" holding a child "Healthbar" with a Slider. The slider maximum is set
	/// to the starting lives, so the bar reads full until the unit is first damaged.
	/// </summary>
	void Start () {
		agent = gameObject.GetComponent<NavMeshAgent>();

		animators = gameObject.GetComponentsInChildren<Animator>();

		health = transform.Find("Health").gameObject;

		healthbar = health.transform.Find("Healthbar").gameObject;

		health.SetActive(false);

		healthbar.GetComponent<Slider>().maxValue = lives;

		startLives = lives;

		findClosestCastle();
		gameManager = GameObject.Find("GameManager");

		targetName = null;

		isPlayerHitted = false;

	}
	
	// Update is called once per frame
	void Update () {

		if(!amIPlayerHelper){
			findClosestCastle();
		}

		findCurrentTarget(); 

		// Dying 
		if(lives < 1){

			isPlayerHitted = false;

			if(!amIPlayerHelper){
				gameManager.GetComponent<ScoreMeter>().addScore(targetName);

				if(amIPolice){
					
					TimeController.policeCounter++;

				}else{

					TimeController.enemyCounter++;
				}
			}

			if(isMayPlayerisTank){

				// add offset 

				Vector3 offsetPos = new Vector3(this.transform.position.x, this.transform.position.y + 2, this.transform.position.z);

				GameObject g;

				g = Instantiate(dieEffect, offsetPos, this.transform.rotation) as GameObject; 
				g.transform.parent = GameObject.Find("GameManager").transform;

				// Update keeps running to the end of this frame after this call, so the health and
				// attack code below still execute once.
				Destroy(gameObject);

			}else {

				Vector3 offsetPos = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);

				GameObject g;

				g = Instantiate(dieEffect, offsetPos, this.transform.rotation) as GameObject; 

				g.transform.parent = GameObject.Find("GameManager").transform;

				Destroy(gameObject);

			}
		}

		// HealthBar 

		if (lives != startLives)
		{
			health.SetActive (true);

			// Aims the bar at the point mirrored from the camera through the unit, so it faces
			// away from the camera and reads the right way round.
			health.transform.LookAt (2 * transform.position - Camera.main.transform.position);

			healthbar.GetComponent<Slider>().value = lives;

		}

		// attacking
		if(currentTarget != null && Vector3.Distance(this.transform.position, currentTarget.transform.position) < minAttackDistance){
			// Movement is only ordered while lives is above 1.
			if(lives > 1){
				agent.SetDestination(currentTarget.position);
			}
			if(Vector3.Distance(currentTarget.position, transform.position) <= agent.stoppingDistance){
				Vector3 rot = new Vector3(currentTarget.position.x, this.transform.position.y, currentTarget.position.z);
				transform.LookAt(rot);

				foreach(Animator a in animators){
					targetName = currentTarget.name;
					a.SetBool("Attacking", true);
				}
				// Scaling by deltaTime turns damage into a per-second rate: damage 10 removes 10
				// lives per second, about 0.33 per frame at 30 fps.
				currentTarget.gameObject.GetComponent<Shooter>().lives -= (damage * Time.deltaTime);
			}
			if (Vector3.Distance (currentTarget.position, transform.position) > agent.stoppingDistance)
			{
				foreach (Animator a in animators) {
					a.SetBool("canidle",false);
					a.SetBool ("Attacking", false);
				}
			}

		}else {
			// No target in range: non-helpers fall back to the nearest castle.
			if(!amIPlayerHelper){

				if(!amIPolice){

					if (castleAttackPosition != null && Vector3.Distance (this.transform.position, castleAttackPosition.transform.position) < castleStoppingDistance) {

						if (lives > 1) {
							agent.SetDestination (castleAttackPosition.position);
						}

						if (Vector3.Distance (castleAttackPosition.position, transform.position) <= agent.stoppingDistance && castleAttackPosition.gameObject.activeSelf) {

							Vector3 rot = new Vector3 (castleAttackPosition.position.x, this.transform.position.y, castleAttackPosition.position.z);
							transform.LookAt (rot);

							isPlayerHitted = true;

							foreach (Animator a in animators) {
								a.SetBool ("Attacking", true);
							}

							if (!FireController.behiendTheHouse) {
								// The castle drains player Life at damage × 0.005 per second, so
								// damage 20 costs 0.1 Life per second. Nothing is drained while
								// FireController.behiendTheHouse is set.
								gameManager.GetComponent<PlayerHealthSystem> ().Life -= (Time.deltaTime * (damage * 0.005f));
							}

						} else if (castleAttackPosition.gameObject.activeSelf == false) {

							if (lives > 1) {
								agent.SetDestination (this.transform.position);
							}

							isPlayerHitted = false;

							foreach (Animator a in animators) {
								a.SetBool ("canidle", true);
								a.SetBool ("Attacking", false);
							}
						} else if (Vector3.Distance (castleAttackPosition.position, transform.position) > agent.stoppingDistance) {

							isPlayerHitted = false;

							foreach (Animator a in animators) {
								a.SetBool ("canidle", false);
								a.SetBool ("Attacking", false);
							}
						}


					} else {

						if (lives > 1) {
							agent.SetDestination (this.transform.position);
						}

						foreach (Animator a in animators) {
							a.SetBool ("canidle", true);
							a.SetBool ("Attacking", false);
						}

					}
				}else {

					// Same as the non-police branch, except a castle named "wolfboysimple" is
					// treated as out of range.
					if (castleAttackPosition != null && Vector3.Distance (this.transform.position, castleAttackPosition.transform.position) < castleStoppingDistance && castleAttackPosition.name != "wolfboysimple") {

						if (lives > 1) {
							agent.SetDestination (castleAttackPosition.position);
						}

						if (Vector3.Distance (castleAttackPosition.position, transform.position) <= agent.stoppingDistance && castleAttackPosition.gameObject.activeSelf) {

							Vector3 rot = new Vector3 (castleAttackPosition.position.x, this.transform.position.y, castleAttackPosition.position.z);
							transform.LookAt (rot);

							isPlayerHitted = true;

							foreach (Animator a in animators) {
								a.SetBool ("Attacking", true);
							}

							if (!FireController.behiendTheHouse) {
								gameManager.GetComponent<PlayerHealthSystem> ().Life -= (Time.deltaTime * (damage * 0.005f));
							}

						} else if (castleAttackPosition.gameObject.activeSelf == false) {

							if (lives > 1) {
								agent.SetDestination (this.transform.position);
							}

							isPlayerHitted = false;

							foreach (Animator a in animators) {
								a.SetBool ("canidle", true);
								a.SetBool ("Attacking", false);
							}
						} else if (Vector3.Distance (castleAttackPosition.position, transform.position) > agent.stoppingDistance) {

							isPlayerHitted = false;

							foreach (Animator a in animators) {
								a.SetBool ("canidle", false);
								a.SetBool ("Attacking", false);
							}
						}


					} else {

						if (lives > 1) {
							agent.SetDestination (this.transform.position);
						}

						foreach (Animator a in animators) {
							a.SetBool ("canidle", true);
							a.SetBool ("Attacking", false);
						}

					}
				}
			}
		}
	}

	// find close Target
	private void findCurrentTarget(){
		// Loops over candidates in scene order, tracking the smallest distance seen so far. It
		// switches target only if there was none or the old one is over 52 units away. For
		// example, a target 30 away is kept even when another stands at 5. Police clones lower
		// minDist but are never chosen.
		Targets = GameObject.FindGameObjectsWithTag(attackTag);
		float minDist = Mathf.Infinity;
		Transform previousTarget = currentTarget;
		foreach(GameObject t in Targets){
			if(Vector3.Distance(this.transform.position, t.transform.position) < minDist && t != null){
				minDist = Vector3.Distance(this.transform.position, t.transform.position);
				if(!previousTarget || (previousTarget && Vector3.Distance(this.transform.position, previousTarget.position) > 52)){

				if(t.name != "Police(Clone)" && t.name != "Police1(Clone)" && t.name != "Police2(Clone)"){
					currentTarget = t.transform;
				}
				}
			}
		}
	}

	/// <summary>
	/// Uses the same 52-unit rule as findCurrentTarget, measured against the castle field. Whenever
	/// castle is set, it overrides the scan result.
	/// </summary>
	private void findClosestCastle(){

		GameObject[] castleArray = GameObject.FindGameObjectsWithTag(attackCastleTag);
		float minDist = Mathf.Infinity;
		foreach(GameObject c in castleArray){
			if(Vector3.Distance(this.transform.position, c.transform.position) < minDist && c != null){
				minDist = Vector3.Distance(this.transform.position, c.transform.position);
				if(!castle || (castle && Vector3.Distance(this.transform.position, castle.transform.position) > 52)){
				castleAttackPosition = c.transform;
				}
			}
		}

		if(castle != null){
			castleAttackPosition = castle.transform;
		}

	}

	/// <summary>
	/// Requires castleAttackPosition to be set. The kill is then credited to that castle's name in
	/// ScoreMeter.
	/// </summary>
	public void ApplyDamage(float dam){

		lives -= dam;
		targetName = castleAttackPosition.name;

	}
}
