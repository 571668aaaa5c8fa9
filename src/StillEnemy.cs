/*
 * Moves an enemy toward the player until it is within farDist, facing them the whole way. Within
 * range it stands, plays "Fire_standing", the shooting sound and the spark. Every 3 seconds that
 * the player stays in range, it calls PlayerHealthScript.HealthReduce. Start caches the player by
 * the "Player" tag and the single PlayerHealthScript in the scene.
 */
using UnityEngine;
using System.Collections;

public class StillEnemy : MonoBehaviour
{
	public Transform Myself;
	public float Speed=3f;
	public float farDist;
	public string animationPlay;
	public AudioClip[] footstepSound;
	public Vector3 targetPosition;
	public int timethink=0;
	public Transform Target;
	public float distanceLimit ;
	RaycastHit hit;
	bool isHit;
	PlayerHealthScript PHS;
	public Transform fireSpark;
	public bool fireSparkCheck;
	public AudioClip enemyshootingSound;
	public AudioClip playerHitSound;
	public bool isPlayerStationary;

	int timeSpark;


	void Start ()
	{
		isHit = false;
		Target = GameObject.FindGameObjectWithTag ("Player").transform;
		PHS =FindObjectOfType (typeof(PlayerHealthScript)) as PlayerHealthScript;
		Myself.GetComponent<Animation> ().CrossFade (animationPlay, 0.3f);


	}

	void Update ()
	{

		Vector3 currentLook = new Vector3 (Target.position.x, this.transform.position.y , Target.position.z);

		// Run animation 
		Myself.GetComponent<Animation> ().CrossFade (animationPlay, 0.3f);

		// Counts frames, not seconds. At zero it picks a random x,z point in −200..199 (the int
		// Random.Range excludes the maximum) and then waits 100 to 499 frames.
		if (timethink <= 0)
		{
			targetPosition = new Vector3(Random.Range(-200,200),0,Random.Range(-200,200));
			timethink = Random.Range (100, 500);
		} 

		else 
		{

			timethink--;

		}


		// Snap to the Floor 
		if(Physics.Raycast(transform.position, -Vector3.up, out hit, 10.0f))
		{

			// Snaps only to colliders tagged "scene" within 10 units below the enemy.
			if (hit.collider.tag == "scene")
				transform.position = hit.point + Vector3.up * 0.1f * Time.deltaTime;

		}



		//Check the Distance Between the Player and Zombies

		if (CalculateDistance (transform.position, Target.position) > farDist)
		{
			transform.GetComponent<Animation> ().Play (animationPlay);
			if(fireSpark){
				fireSpark.gameObject.SetActive(false);
			}


			// Approaches at a fixed 0.9 world units per second.
			transform.position = Vector3.MoveTowards (transform.position, Target.position, 0.9f * Time.deltaTime);
			transform.LookAt (currentLook);


			GetComponent<AudioSource>().Stop();




		}



		else
		{
			

				transform.GetComponent<Animation> ().Play ("Fire_standing");
				// The shooting clip is restarted only after the previous one finishes, so it does
				// not restart every frame.
				if (!GetComponent<AudioSource>().isPlaying && GetComponent<Animation>().isPlaying)
				{
				
					GetComponent<AudioSource>().clip = enemyshootingSound;

					GetComponent<AudioSource>().Play();

				Debug.Log ("Out Side");


				if(fireSpark){
					fireSpark.gameObject.SetActive(true);
				}

				}

				transform.LookAt (currentLook);

		}





		// isHit allows only one pending Decrease at a time, which caps damage at one hit per 3
		// seconds.
		if(CalculateDistance(transform.position,Target.position) < farDist && isHit ==false)
		{

			Debug.Log ("Enter in the Area");
			StartCoroutine ("Decrease");
			isHit = true;

		}



	}

	public float CalculateDistance(Vector3 Zombies, Vector3 target)
	{


		return Vector3.Distance (Zombies, target);
	}


	/// <summary>
	/// The range check is repeated after the wait, so a player who leaves range within 3 seconds
	/// takes no damage.
	/// </summary>
	IEnumerator Decrease()
	{
		yield return new WaitForSeconds(3);
		if (CalculateDistance (transform.position, Target.position) < farDist)
			PHS.HealthReduce();
		isHit = false;

	}




}
