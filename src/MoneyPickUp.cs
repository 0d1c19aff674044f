/*
 * Drives a money pickup from collection to payout. A touch by the tagged player object, via
 * collision or trigger, locks the pickup and starts the state machine in Update. The pickup flies
 * to the ship, then to the HUD's sector position while shrinking. There it bursts into pooled coin
 * pieces, and each piece that reaches the money icon adds one unit of money. When the last piece
 * lands, the pickup resets its state and hands itself to objectTracker. While idle, an active
 * money magnet pulls the pickup toward the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoneyPickUp : MonoBehaviour
{
	public int amount;
	private GameObject player;
	private enum State
	{
		idle,
		toShip,
		toSectorCountHUD,
		explodeMoney,
		toMoneyCountHUD
	}
	private Transform moneyIcon;
	public Transform sectorMult;
	public GameObject[] moneyPices;
	/// <summary>
	/// Live coin pieces for the current burst, with speeds and directions keyed by each piece's
	/// hash code.
	/// </summary>
	List<Transform> currency = new List<Transform> ();
	Dictionary<int, float> speeds = new Dictionary<int, float> ();
	Dictionary<int, Vector2> directions = new Dictionary<int, Vector2> ();

	/// <summary>
	/// Blocks a second pickup while the sequence runs; it is cleared when the burst finishes.
	/// </summary>
	private bool pickedUp = false;
	private Vector3 pickupScale;
	private Vector3 goalScale;
	private Stats stats;
	private float time = 0.0f;
	private State state = State.idle;

	public AudioClip pickUpSfx;

	public ObjectTracker objectTracker;
	public float magnetDistance = 10f;
	public float magnetSpeed = 8f;
	private PowerUpController powerUpController;
	// Use this for initialization
	void Awake ()
	{
		// Looks objects up by name and tag, so the scene must contain objects named Player and
		// GameController.
		player = GameObject.Find ("Player");
		sectorMult = HUD.instance.SectorPosition;
		moneyIcon = HUD.instance.MoneyIcon;
		pickupScale = new Vector3 (1, 1, 1);
		goalScale = new Vector3 (0.5f, 0.5f, 0.5f);
		stats = GameObject.Find ("GameController").GetComponent<Stats> ();
		powerUpController = stats.GetComponent<PowerUpController> ();

	}

	void OnEnable ()
	{
		transform.localScale = new Vector3 (1, 1, 1);
		gameObject.GetComponent<Collider2D> ().enabled = true;
		// Pickup destroys the Rigidbody2D, so a reused pickup gets a new one here with gravity
		// turned off.
		if (GetComponent<Rigidbody2D> () == null) {
			gameObject.AddComponent<Rigidbody2D> ();
			GetComponent<Rigidbody2D> ().gravityScale = 0;
		}
	}

	void Update ()
	{
		switch (state) {
		case State.idle:
			// While the money magnet is on, a pickup within reach flies to the ship.
			if (powerUpController.MoneyMag () && Vector2.Distance (transform.position, player.transform.position) < magnetDistance) {
				// Moves at magnetSpeed units per second, for example 8 units per second with a
				// 10-unit pull radius.
				transform.position = Vector2.MoveTowards (transform.position, player.transform.position, magnetSpeed * Time.deltaTime);
			}
			break;
		case State.toShip:
			time += Time.deltaTime;
			// The blend factor is elapsed time, and Lerp clamps it at 1. The pickup closes in
			// faster each frame and lands on the ship by one second at the latest.
			transform.position = Vector3.Lerp (transform.position, player.transform.position, time);

			if (Vector2.Distance (transform.position, player.transform.position) <= 0.3f) {
				time = 0;
				state = State.toSectorCountHUD;
				// Arrival triggers at 0.3 units and restores full scale before the shrink toward
				// goalScale starts.
				transform.localScale = pickupScale;
			}
			break;
		case State.toSectorCountHUD:
			time += Time.deltaTime;

			if (transform.gameObject.activeInHierarchy)
				transform.position = Vector3.Lerp (transform.position, sectorMult.position, time);
			transform.localScale = Vector3.Lerp (transform.localScale, goalScale, time);

			if (Vector2.Distance (transform.position, sectorMult.position) <= 0.3f) {
				time = 0;
				state = State.explodeMoney;
				// Piece count is amount times the current sector; for example, amount 3 in sector
				// 2 spawns 6 pieces.
				for (int i = 0; i < amount * stats.GetSector(); i++) {
					currency.Add (SpawnPool.instance.GetParticle (moneyPices [Random.Range (0, moneyPices.Length)].name).transform);
					currency [currency.Count - 1].gameObject.SetActive (true);
					currency [currency.Count - 1].parent = transform;
					currency [currency.Count - 1].localScale = new Vector3 (0.75f, 0.75f, 0.75f);
					// Dictionary.Add needs a distinct key, so each piece in one burst must have
					// its own hash code.
					speeds.Add (currency [currency.Count - 1].GetHashCode (), Random.Range (0.4f, 1.2f));
					// Integer angles 160 to 179 pass through AngleToVector2. For example, 170
					// gives about (-0.98, -0.17), pointing left and slightly down.
					directions.Add (currency [currency.Count - 1].GetHashCode (), AngleToVector2 (Random.Range (160, 180)));
				}
			}
			break;
		case State.explodeMoney:

			time += Time.deltaTime;
			UnityMissingFunctions.SetAlpha (gameObject.GetComponent<SpriteRenderer> (), 0);
			// The pickup stays hidden and pinned to the sector position, so the child pieces move
			// in world space from there.
			transform.position = sectorMult.position;

			for (int i = 0; i < currency.Count; i++) {
				if (time < 0.3f) {
					currency [i].gameObject.SetActive (true);
					// For the first 0.3 seconds, each piece is placed along a line from the sector
					// position toward a point 10 units out from the icon in its own direction.
					// Scaling by speed spreads the pieces out.
					currency [i].position = Vector3.Lerp (sectorMult.position, (Vector2)moneyIcon.position + directions [currency [i].GetHashCode ()] * 10, time * speeds [currency [i].GetHashCode ()]);
				} else {
					currency [i].gameObject.SetActive (true);
					// After the spread, each piece closes a growing share of its remaining
					// distance to the icon every frame.
					currency [i].position = Vector3.Lerp (currency [i].transform.position, moneyIcon.position, time * speeds [currency [i].GetHashCode ()]*0.1f);
				}
			}

			// Iterates backward so RemoveAt does not shift pieces that have not yet been checked.
			for (int i = currency.Count-1; i >=0; i--) {
				if (Vector2.Distance (currency [i].position, moneyIcon.position) < 0.2f) {
					currency [i].gameObject.SetActive (false);
					currency.RemoveAt (i);
					stats.AddMoney (1);
				}
			}

			if (currency.Count <= 0) {
				UnityMissingFunctions.SetAlpha (gameObject.GetComponent<SpriteRenderer> (), 1);
				state = State.idle;
				pickedUp = false;
				speeds.Clear ();
				directions.Clear ();
				time = 0;

				// Runs only after every piece has paid out, so the reset happens once per pickup.
				objectTracker.DestroyObject ();
			}
			break;

		case State.toMoneyCountHUD:

			time += Time.deltaTime*0.1f;
			transform.position = Vector3.Lerp (transform.position, moneyIcon.position, time);
			for(int i =0; i < currency.Count; i ++){
				currency[i].localPosition = Vector3.Lerp (currency[i].localPosition, Vector2.zero, time);
			}

			// Removes every piece in one frame, playing the sound and adding one money per piece.
			for (int i = currency.Count-1; i >=0; i--) {
				currency.RemoveAt (i);
				GetComponent<AudioSource> ().Play ();
				stats.AddMoney (1);
			}
		
			break;
		}
	}
	
	void OnCollisionEnter2D (Collision2D other)
	{
		// The pickedUp check stops a second contact from restarting the sequence. Disabling the
		// collider and removing the Rigidbody2D take the pickup out of physics for the scripted
		// flight.
		if (other.transform != null && other.transform.tag != null && other.transform.tag.Equals (player.tag) && !pickedUp) {
			SFXHUDController.instance.Play(pickUpSfx);
			gameObject.GetComponent<Collider2D> ().enabled = false;
			Destroy (GetComponent<Rigidbody2D> ());
			UnityMissingFunctions.SetAlpha (gameObject.GetComponent<SpriteRenderer> (), 0.5f);
			state = State.toShip;
			pickedUp = true;
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		// Same handling as OnCollisionEnter2D for trigger contacts.
		if (other.transform != null && other.transform.tag != null && other.transform.tag.Equals (player.tag) && !pickedUp) {
			SFXHUDController.instance.Play(pickUpSfx);
			gameObject.GetComponent<Collider2D> ().enabled = false;
			Destroy (GetComponent<Rigidbody2D> ());
			UnityMissingFunctions.SetAlpha (gameObject.GetComponent<SpriteRenderer> (), 0.5f);
			state = State.toShip;
			pickedUp = true;
		}
	}

	private Vector2 AngleToVector2 (float angle)
	{
		// Negating the sine flips the y axis, so angles run clockwise from +x.
		Vector2 direction = new Vector2 (Mathf.Cos (angle * Mathf.Deg2Rad),
			                      -Mathf.Sin (angle * Mathf.Deg2Rad));
		direction.Normalize ();
		return direction;
	}
}
