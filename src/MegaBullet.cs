/*
 * A pooled bullet that, after a countdown or a direct Explode call, drops its physics, switches to
 * an explosion sprite and grows each frame until its scale passes a size limit, then deactivates.
 * Bomb raises that limit and uses the bomb sprites, and PauseGame freezes both timers.
 */
using UnityEngine;

public class MegaBullet : MonoBehaviour {
	
	public float megaBulletSize;
	public float bombSize;
	private float realSize;
	private float currentTime, timeStart;
	public float timerLength;
	private bool start, exploding, daBomb, paused;
	
	public Sprite doughnut;
	public Sprite rego;
	public Sprite doughnutBomb;
	public Sprite regoBomb;

	private Vector3 m_StartScale;
	public float m_ScaleFactor;
	public int bulletDamage;
	private SpriteRenderer spriteRenderer;
	public SFXController sfxController;
	public AudioClip atomicBomb;

	void Awake () {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void OnEnable(){
		daBomb = false;
		realSize = megaBulletSize;
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = rego;
		exploding = false;
		start = false;
		currentTime = 0;
		// Reset on every enable so a reused bullet starts small and unexploded.
		this.gameObject.transform.localScale = new Vector3(0.135f, 0.135f, 1);
		
		// Explode destroys the Rigidbody2D, so a reused bullet needs a new one here.
		if (GetComponent<Rigidbody2D>() == null){
			AddRigidbody();
		}
	}

	void Update () {
		if (!paused){
			if (start) {
				currentTime += Time.deltaTime;
				if (currentTime > timerLength) {
					// Zeroing the timer lets the growth below start from t = 0.
					currentTime = 0;
					Explode();
					sfxController.Play(atomicBomb);
				}
			}
			
			if (exploding) {
				currentTime += Time.deltaTime;
				m_StartScale = this.gameObject.transform.localScale;
				// Each frame the scale is multiplied by 1 + (m_ScaleFactor - 1) * t, with t capped
				// at 1 by Lerp. For example, factor 1.2 at t 0.5 grows the scale by 10% in that
				// frame.
				this.gameObject.transform.localScale = Vector3.Lerp(transform.localScale, m_StartScale * m_ScaleFactor, currentTime);
				// Only the x scale is checked against realSize.
				if (this.gameObject.transform.localScale.x > realSize) {
					DestroyObject();
				}
			}
		}
	}

	public void Bomb() {
		realSize = bombSize;
		daBomb = true;
		spriteRenderer.sprite = regoBomb;
	}

	public void Explode() {
		start = false;
		Destroy(GetComponent<Rigidbody2D>());
		// A second call still removes any rigidbody but keeps the current sprite and growth.
		if (exploding) {
			return;
		}
		
		if (daBomb) {
			spriteRenderer.sprite = doughnutBomb;
		} else {
			spriteRenderer.sprite = doughnut;
		}
		exploding = true;
	}

	public void AddRigidbody() {
		this.gameObject.AddComponent<Rigidbody2D>();
		this.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
		transform.GetComponent<Collider2D>().isTrigger = true;
	}

	public void DestroyObject(){
		this.gameObject.SetActive(false);
	}
	
	public void CountDown() {
		start = true;
	}

	public void PauseGame(bool paused){
		this.paused = paused;
	}
}
