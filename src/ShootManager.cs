/*
 * Steers a crosshair by tilting the device and fires a ray on each tap while
 * HUDmanager.gameStarted is true. Start measures the screen's right edge in world units and
 * records the resting tilt. FixedUpdate rotates each accelerometer reading by the inverse of that
 * tilt, drives velocity from it, and clamps the position. A hit on a "Target"-tagged object adds a
 * point and a second, spawns effects, advances Play Games achievements chosen by clone name, and
 * then sends the object falling.
 */
using GooglePlayGames;
using UnityEngine;

public class ShootManager : MonoBehaviour
{
	public float speed;
	public LayerMask layerMask;
	public GameObject plus10Prefab;
	public GameObject impactPrefab;
	public AudioClip gunShotClip;
	public HUDmanager hud;

	private Rigidbody2D rb2d;
	private AudioSource audioSource;
	private float maxWidth;
	
	public float xMin, xMax, yMin, yMax;

	private RaycastHit hit;

	private Quaternion callibrationQuaternion;

	public static string ducks100 = ShootnHuntClass.achievement_hunt_100_ducks;
	public static string targets100 = ShootnHuntClass.achievement_shoot_100_targets;
	public static string ducks500 = ShootnHuntClass.achievement_hunt_500_ducks;
	public static string targets500 = ShootnHuntClass.achievement_shoot_500_targets;
	public static string ducksNtargets5000 = ShootnHuntClass.achievement_shoot_a_total_of_5000_targets_n_ducks;
	
	private void Start()
	{
		rb2d = GetComponent<Rigidbody2D>();
		audioSource = GetComponent<AudioSource>();
		
		
		var corner = new Vector3(Screen.width, Screen.height, 0);
		var worldCorner = Camera.main.ScreenToWorldPoint(corner);
		var halfWidth = GetComponent<Renderer>().bounds.extents.x;

		// Clamping x to ±maxWidth keeps the sprite's edge on screen, treating the view as
		// symmetric about world x = 0.
		maxWidth = worldCorner.x - halfWidth;
		
		// The tilt held at startup becomes the neutral pose.
		CallibrateAccellerometer();
	}
	
	private void Update()
	{
		if(HUDmanager.gameStarted)
		{
			if(Input.GetMouseButtonDown(0))
				Shoot();
		}	
	}

	private void FixedUpdate()
	{
		if (HUDmanager.gameStarted)
		{
			var acceleration = Input.acceleration;
			
			Vector3 fixedAcceleration = FixAccelleration(acceleration);

			var moveVector = new Vector3(fixedAcceleration.x, fixedAcceleration.y, 0);
			
			// Velocity is set and then position is clamped in the same step, so at a limit the
			// body is pulled back each physics tick.
			rb2d.velocity = moveVector * speed;
			
			rb2d.position = new Vector3
			(
				Mathf.Clamp(rb2d.position.x, -maxWidth, maxWidth),
				Mathf.Clamp(rb2d.position.y, yMin, yMax),
				0.0f
			);
		}

	}
	
	private void Shoot()
	{
		audioSource.PlayOneShot(gunShotClip);

		Debug.DrawRay(transform.position, Vector3.forward, Color.green);
		
		// The ray runs along +z from the crosshair, has no length limit, and only hits layers in
		// layerMask.
		if(Physics.Raycast(transform.position, Vector3.forward, out hit, Mathf.Infinity, layerMask))
		{
			if(hit.transform.CompareTag("Target"))
			{
				GameObject impact = Instantiate(impactPrefab, hit.point, Quaternion.identity);
				// Parenting keeps the impact mark on the object as it falls.
				impact.transform.parent = hit.transform;
				
				SpriteRenderer impactSprite = impact.GetComponent<SpriteRenderer>();
				SpriteRenderer targetSprite = hit.transform.GetComponent<SpriteRenderer>();
				
				impactSprite.sortingLayerName = targetSprite.sortingLayerName;
				impactSprite.sortingOrder = targetSprite.sortingOrder + 1;
				
				HUDmanager.AddPoints(1);
				Instantiate(plus10Prefab, hit.point, Quaternion.identity);
				HUDmanager.AddTime(1);
				
				hud.UpdateHits();
				hud.UpdateTime();

				// The combined counter advances on every tagged hit, while the named counters
				// advance only when the name matches a LevelManager clone name; the callbacks
				// ignore the result.
				PlayGamesPlatform.Instance.IncrementAchievement(ducksNtargets5000, 1, (success) => { });
				
				if (hit.transform.name == LevelManager.duckCloneName)
				{
					PlayGamesPlatform.Instance.IncrementAchievement(ducks100, 1, (success) => { });
					PlayGamesPlatform.Instance.IncrementAchievement(ducks500, 1, (success) => { });
				}
				
				if (hit.transform.name == LevelManager.targetCloneName)
				{
					PlayGamesPlatform.Instance.IncrementAchievement(targets100, 1, (success) => { });
					PlayGamesPlatform.Instance.IncrementAchievement(targets500, 1, (success) => { });
				}
				
				// With its colliders off, a falling object cannot be hit again; it then drops at
				// speed 2 until MoveTarget destroys it off screen.
				foreach (Collider c in hit.transform.GetComponents<Collider>())
				{
					c.enabled = false;	
				}
				
				hit.transform.GetComponent<MoveTarget>().direction = Vector2.down;
				hit.transform.GetComponent<MoveTarget>().speed = 2f;
			}
		}
	}
	
	public void CallibrateAccellerometer()
	{
		var acceleration = Input.acceleration;
		
		// A device lying flat face up reads about (0,0,-1). This rotation maps that onto the
		// current reading, and its inverse turns later readings back so that the held pose reads
		// as flat.
		Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0.0f, 0.0f, -1.0f), acceleration);
		callibrationQuaternion = Quaternion.Inverse(rotateQuaternion);
	}

	private Vector3 FixAccelleration(Vector3 acceleration)
	{
		return callibrationQuaternion * acceleration;
	}
}
