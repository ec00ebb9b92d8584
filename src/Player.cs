/*
 * Drives the player car. Awake registers the static instance and spawns the selected prefab as
 * child "Car". Each frame it moves along movedir once the game starts, nudges yaw toward the
 * 90–180 range, and calls GameOver on falling to y ≤ 0 or entering an "Outside" trigger. Changing
 * movedir plays a sound, adds a point and starts a five-frame turn. While speedUpTime is positive
 * it boosts: speed 2, heading taken from the road, wider camera and a dimmer world light.
 * Otherwise those effects ease back.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{

	public static Player instance;
	
	public ParticleSystem pixelSmoke1;
	public ParticleSystem pixelSmoke2;
	public ParticleSystem pixNitrogen;
	public ParticleSystem nitrogenMat;
	
	 Vector3 _movedir = Vector3.forward;
	internal Vector3 movedir {

		get {return _movedir; }
		set {
			if(value!= _movedir)
			{
				SourceController.instance.audiosource.PlayOneShot(SourceController.instance.changeDir);
				if(value!= _movedir)
				{
					GameController.instance.score ++;
					// Forward uses yaw 180 and any other heading uses 90, the same two angles
					// CreatePlayer and the Update clamp work with.
					if(value ==  Vector3.forward)
					{
						StartCoroutine(IEWheel( new Vector3(0,180,0)));
					}
					else
					{
						StartCoroutine(IEWheel( new Vector3(0,90,0)));
					}
				}
				_movedir = value; 
			}
		}
	}

	IEnumerator IEWheel( Vector3 wheel)
	{
		int index = 0;
		// Turns in five equal steps and then snaps. From yaw 180 to 90, dir is 90, so the yaw goes
		// 162, 144, 126, 108, then lands on 90.
		Vector3 dir = transform.eulerAngles - wheel;
		while (true)
		{
			index ++;
			transform.eulerAngles -= dir/5;
			if(index == 5){
				transform.eulerAngles = wheel;
				break;	
			}
			yield return 0;
		}
	}
	
	/// <summary>
	/// Multiplies the base 4.5 units per second. It is set to 2 while boosting and to normalspeed
	/// otherwise.
	/// </summary>
	internal float speed = 1; // Current travel speed (runtime)
	internal float normalspeed = 1;
	internal float speedUpTime ;
	
	
	void Awake()
	{
		instance = this;	
		CreatePlayer();
	}
	
	
	
	// Use this for initialization
	void Start () {
		

	}
	void FixedUpdate()
	{
	}
	
	// Update is called once per frame
	void Update () {

		if(! GameController.instance.isGameOver)
		{
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y , 0);
		}
		else
		{
			transform.eulerAngles+= Vector3.left * 3f;
		}
		// Pushes yaw 3° per frame back toward the 90–180 band if a turn overshoots.
		if(transform.eulerAngles.y > 180)
		{
			transform.eulerAngles-= new Vector3(0, 3f , 0);
			
		}
		else if(transform.eulerAngles.y < 90)
		{
			transform.eulerAngles+= new Vector3(0, 3f , 0); 
		}

		if(GameController.instance.isGameOver)
		{
			// After game over the car pitches 3° per frame and is pushed down, so it tumbles off
			// the road.
			GetComponent<Rigidbody>().AddForce(0,-20f,0);
		}

		if(GameController.instance.isStartGame)
		{
			transform.position += movedir * Time.deltaTime * 4.5f * speed;
		}

		if( transform.position.y <= 0 && ! GameController.instance.isGameOver)
		{
			GameController.instance.GameOver();
		}

		if(! GameController.instance.isGameOver && speedUpTime > 0 )
		{	
			pixNitrogen.enableEmission = true;
			nitrogenMat.enableEmission = true;
			transform.FindChild("Point light").gameObject.SetActive(true);
			if(Camera.main.orthographicSize < 6 )
			{
				Camera.main.orthographicSize+= 0.05f;
			}
			if(GameController.instance.worldlight.intensity> 0)
			{
				GameController.instance.worldlight.intensity-= 0.05f;	
			}
			// While boosting, the heading follows the road segment between waylist[1] and
			// waylist[2]. The setter only reacts when this differs from the current heading, so
			// each bend still scores a point.
			movedir = Way.waylist[2].transform.position - Way.waylist[1].transform.position;
			speed = 2;
			// Counts down in seconds. Taps are ignored until it reaches 0 (see
			// UIController.OnPointerDown).
			speedUpTime  -= Time.deltaTime;	
		}
		else
		{	
			transform.FindChild("Point light").gameObject.SetActive(false);
			if(Camera.main.orthographicSize > 5 )
			{
				Camera.main.orthographicSize-= 0.05f;
			}
			if(GameController.instance.worldlight.intensity< 1)
			{
				GameController.instance.worldlight.intensity+= 0.05f;	
			}

			pixNitrogen.enableEmission = false;
			nitrogenMat.enableEmission = false;
			
			speed = normalspeed;
		}
	}

	

	void CreatePlayer()
	{
		GameObject model = Instantiate(ResManager.player[GameController.playerNum]);
		model.transform.parent = transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localEulerAngles = Vector3.zero;
		model.transform.localScale = Vector3.one * 0.1f;
		
		model.transform.name = "Car";
		
		// Yaw 180 matches the initial forward heading.
		transform.eulerAngles = new Vector3(0,180,0);
	}

	internal void Move()
	{
		// Heading toggles between forward and left, so the path zigzags.
		if (movedir ==  Vector3.forward)
		{
			movedir =  Vector3.left;
		}
		else{
			movedir  =  Vector3.forward;
		}
	}

	void OnTriggerEnter(Collider collision)
	{
		if (! GameController.instance.isGameOver &&  collision.tag == "Outside")
		{
			// Disabling the collider stops further triggers from calling GameOver again.
			GetComponent<BoxCollider>().enabled = false;
			GameController.instance.GameOver();
		} 
	}
}
