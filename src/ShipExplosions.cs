/*
 * Breaks a ship into three groups of pieces as it takes damage and puts them back when it heals.
 * Awake caches each piece's starting local position and rotation and its flat outward direction
 * from the ship's center. Explode hides groups by stage and spawns a flying copy of each visible
 * piece through FlyAway. Heal and OnEnable reactivate groups and restore their rotations. When the
 * object is disabled with the health percentage under 0.1, a pooled ship explosion appears in its
 * place.
 */
using UnityEngine;

public class ShipExplosions : MonoBehaviour {

	public GameObject shipExplosion;
	public GameObject shipCenter;
	private Vector3 direction;

	/// <summary>
	/// The three arrays of each kind are indexed in step with the matching _25, _50 or _75 object
	/// array.
	/// </summary>
	private Vector3[] _25startingPositions, _50startingPositions, _75startingPositions;
	private Quaternion[] _25startingRotations, _50startingRotations, _75startingRotations;
	private Vector3[] _25explosionDirections, _50explosionDirections, _75explosionDirections;

	public GameObject[] _25PercentObjects, _50PercentObjects, _75PercentObjects;
	private ShipPiece[] _25PercentScript, _50PercentScript, _75PercentScript;

	public GameObject parent;
	public float forwardSpeed;
	public float distance;
	
	/// <summary>
	/// The pieces, the center and the group arrays must all be assigned before Awake, because every
	/// element is read here.
	/// </summary>
	void Awake(){
		_25explosionDirections = new Vector3[_25PercentObjects.Length];
		_50explosionDirections = new Vector3[_50PercentObjects.Length];
		_75explosionDirections = new Vector3[_75PercentObjects.Length];
		_25startingPositions = new Vector3[_25PercentObjects.Length];
		_50startingPositions = new Vector3[_50PercentObjects.Length];
		_75startingPositions = new Vector3[_75PercentObjects.Length];
		_25startingRotations = new Quaternion[_25PercentObjects.Length];
		_50startingRotations = new Quaternion[_50PercentObjects.Length];
		_75startingRotations = new Quaternion[_75PercentObjects.Length];
		_25PercentScript = new ShipPiece[_25PercentObjects.Length];
		_50PercentScript = new ShipPiece[_50PercentObjects.Length];
		_75PercentScript = new ShipPiece[_75PercentObjects.Length];

		for (int i = 0; i < _25PercentObjects.Length; i++)
		{
			_25startingPositions[i] = _25PercentObjects[i].transform.localPosition;
			_25startingRotations[i] = _25PercentObjects[i].transform.localRotation;

			// Dropping z before normalizing keeps the direction in the 2D plane; a piece at the
			// center's own position gives a zero vector.
			_25explosionDirections[i] = _25PercentObjects[i].transform.localPosition - shipCenter.transform.localPosition;
			_25explosionDirections[i] = new Vector3(_25explosionDirections[i].x, _25explosionDirections[i].y, 0);
			_25explosionDirections[i].Normalize();
		}

		for (int i = 0; i < _50PercentObjects.Length; i++)
		{
			_50startingPositions[i] = _50PercentObjects[i].transform.localPosition;
			_50startingRotations[i] = _50PercentObjects[i].transform.localRotation;

			_50explosionDirections[i] = _50PercentObjects[i].transform.localPosition - shipCenter.transform.localPosition;
			_50explosionDirections[i] = new Vector3(_50explosionDirections[i].x, _50explosionDirections[i].y, 0);
			_50explosionDirections[i].Normalize();
		}

		for (int i = 0; i < _75PercentObjects.Length; i++)
		{
			_75startingPositions[i] = _75PercentObjects[i].transform.localPosition;
			_75startingRotations[i] = _75PercentObjects[i].transform.localRotation;

			_75explosionDirections[i] = _75PercentObjects[i].transform.localPosition - shipCenter.transform.localPosition;
			_75explosionDirections[i] = new Vector3(_75explosionDirections[i].x, _75explosionDirections[i].y, 0);
			_75explosionDirections[i].Normalize();
		}
	}
	
	/// <summary>
	/// Every enable shows all pieces again, so a reused ship starts whole.
	/// </summary>
	void OnEnable(){
		_25Percent(false);
		_50Percent(false);
		_75Percent(false);
	}

	private void UpdateDirections(){
		for (int i = 0; i < _25PercentObjects.Length; i++)
		{
			// Unlike Awake, this uses world positions, so the directions follow the ship's current
			// rotation and scale.
			_25explosionDirections[i] = _25PercentObjects[i].transform.position - shipCenter.transform.position;
			_25explosionDirections[i] = new Vector3(_25explosionDirections[i].x, _25explosionDirections[i].y, 0);
			_25explosionDirections[i].Normalize();
		}
		
		for (int i = 0; i < _50PercentObjects.Length; i++)
		{
			_50explosionDirections[i] = _50PercentObjects[i].transform.position - shipCenter.transform.position;
			_50explosionDirections[i] = new Vector3(_50explosionDirections[i].x, _50explosionDirections[i].y, 0);
			_50explosionDirections[i].Normalize();
		}

		for (int i = 0; i < _75PercentObjects.Length; i++)
		{
			_75explosionDirections[i] = _75PercentObjects[i].transform.position - shipCenter.transform.position;
			_75explosionDirections[i] = new Vector3(_75explosionDirections[i].x, _75explosionDirections[i].y, 0);
			_75explosionDirections[i].Normalize();
		}
	}

	/// <summary>
	/// The stage runs from 0 to 3. Lower stages hide more groups: 0 hides all three groups, 2
	/// hides only _75, and 3 restores everything. Other values do nothing.
	/// </summary>
	public void Explode(int stage){
		// Stage 3 skips refreshing the directions because it hides nothing.
		switch (stage){
			case 0:
				UpdateDirections();
				_25Percent(true);
				_50Percent(true);
				_75Percent(true);
				break;
			case 1:
				UpdateDirections();
				_25Percent(false);
				_50Percent(true);
				_75Percent(true);
				break;
			case 2:
				UpdateDirections();
				_25Percent(false);
				_50Percent(false);
				_75Percent(true);
				break;
			case 3:
				_25Percent(false);
				_50Percent(false);
				_75Percent(false);
				break;
			default:break;
		}
	}

	private void _25Percent(bool explode){
		for (int i = 0; i < _25PercentObjects.Length; i++)
		{
			if (explode){
				// Only pieces that are still visible fly off, so calling the same stage twice
				// spawns no extra copies.
				if (_25PercentObjects[i].activeInHierarchy){
					FlyAway(_25PercentObjects[i], _25explosionDirections[i]);
					_25PercentObjects[i].SetActive(false);
				}
			} else {
				// Only the rotation is restored; the piece's local position is left as it is.
				_25PercentObjects[i].transform.localRotation = _25startingRotations[i];
				_25PercentObjects[i].SetActive(true);
			}
		}
	}

	private void _50Percent(bool explode){
		for (int i = 0; i < _50PercentObjects.Length; i++)
		{
			if (explode){
				if (_50PercentObjects[i].activeInHierarchy){
					FlyAway(_50PercentObjects[i], _50explosionDirections[i]);
					_50PercentObjects[i].SetActive(false);
				}
				
			} else {
				_50PercentObjects[i].transform.localRotation = _50startingRotations[i];
				_50PercentObjects[i].SetActive(true);
			}
		}
	}

	private void _75Percent(bool explode){
		for (int i = 0; i < _75PercentObjects.Length; i++)
		{
			if (explode){
				if (_75PercentObjects[i].activeInHierarchy){
					FlyAway(_75PercentObjects[i], _75explosionDirections[i]);
					_75PercentObjects[i].SetActive(false);
				}
			} else {
				_75PercentObjects[i].transform.localRotation = _75startingRotations[i];
				_75PercentObjects[i].SetActive(true);
			}
		}
	}

	public void Heal(int stage){
		// For stages 0 to 2, Heal(n) reactivates exactly the groups that Explode(n) hides. Stage 3
		// restores all three groups, and other values do nothing.
		switch (stage){
			case 0:
				_25Percent(false);
				_50Percent(false);
				_75Percent(false);
				break;
			case 1:
				_50Percent(false);
				_75Percent(false);
				break;
			case 2:
				_75Percent(false);
				break;
			case 3:
				_25Percent(false);
				_50Percent(false);
				_75Percent(false);
				break;
			default:break;
		}
	}

	/// <summary>
	/// The broken piece flies off as a copy that ShipPiece pushes away from the ship and fades.
	/// </summary>
	private void FlyAway(GameObject piece, Vector3 pieceDirection){
		// The copy is made before the caller deactivates the piece, so it starts active at the
		// piece's world position and rotation.
		GameObject copy = Instantiate(piece, piece.transform.position, piece.transform.rotation);
		// Gravity is zeroed only on a rigidbody added here; a rigidbody already on the piece keeps
		// its settings.
		if (copy.GetComponent<Rigidbody2D>() == null){
			copy.AddComponent<Rigidbody2D>().gravityScale = 0;
		}
		if (copy.GetComponent<ShipPiece>() == null){
			copy.AddComponent<ShipPiece>();
		}
		// The copy is destroyed after two seconds even if its fade has not finished.
		Destroy(copy, 2f);
	}

	void OnDisable(){
		if (Stats.instance != null){
			// The explosion is spawned only when the health percentage is under 0.1, so disabling
			// the ship in other cases shows no explosion.
			if (Stats.instance.GetHealthPercentage() < 0.1f){
				GameObject explosion = NewSpawnPool.instance.getGameObject(shipExplosion);
				explosion.SetActive(true);
				explosion.transform.position = this.transform.position;
				explosion.transform.rotation = this.transform.rotation;
			}
		}
	}
}
