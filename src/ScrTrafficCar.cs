/*
 * Drives a traffic car that waits until the player's last selected car comes within chekDist, then
 * pushes it forward with a force every frame. The car stops for good on a StopPoint trigger or
 * when it hits anything other than ground or road. It damages players and enemies that touch it
 * and can blast them away.
 */
using UnityEngine;

public class ScrTrafficCar : MonoBehaviour {
	public float speed;
	public float health;
	public float maxHealth;
	public bool startMove;
	public float maxDamage;
	public bool isDestoryable;
	public GameObject healthyObject;
	public GameObject destroyedObject;
	public float explosionForce;
	public float explosionRadius;
	public bool isDead;
	public Renderer mr;

	private Transform tr;
	private Rigidbody rigidBody;
	public float chekDist = 15;
	public bool isExplodable;


	void Awake() {
		tr = transform;
		rigidBody = GetComponent<Rigidbody>();
		// Putting the body to sleep keeps it at rest until Update starts the car moving.
		rigidBody.Sleep();
	}

	void Start() {
		if(destroyedObject) {
			destroyedObject.SetActive(false);
		}
		if(healthyObject) {
			healthyObject.SetActive(true);
		}
	}


	void OnTriggerEnter(Collider col) {
		if(col.transform.tag == "StopPoint") {
			startMove = false;
			this.enabled = false;
		}
		if(col.transform.tag == "Player" || col.transform.tag == "Enemy") {
			// isExplodable acts as a one-shot flag, so each car gives the blast push at most once,
			// and only during the game section.
			if (!isExplodable && isDestoryable && ScrGuiManager.instance.currentSection == SectionEnum.game) {
				var pos = tr.position;
				// Lowering the blast centre 2 units below the car makes the push on the other body
				// point upward as well as outward.
				pos.y -= 2;
				col.attachedRigidbody.AddExplosionForce(explosionForce, pos, explosionRadius);
				isExplodable = true;
			}
			col.gameObject.SendMessage("ApplyDamage", maxDamage, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnCollisionEnter(Collision col) {
		if(col.transform.tag != "Ground" && col.transform.tag != "Road") {
			startMove = false;
			this.enabled = false;
		}
	}

	public void ApplyDamage(float damage) {
		if(isDestoryable == false) {
			return;
		}

		health -= damage;
		// Clamping makes a large hit land on exactly 0, so the swap to the destroyed model below
		// runs; for example 30 health minus 50 damage gives 0.
		health = Mathf.Clamp(health, 0, maxHealth);

		if(health == 0) {
			destroyedObject.SetActive(true);
			healthyObject.SetActive(false);
			isDead = true;
		}
	}

	void Update() {
		if(!startMove) {
			if(Vector3.Distance(transform.position, ScrChracterManager.instance.lastSelectedCar.model.position) < chekDist)
			{
				startMove = true;
				GetComponent<Rigidbody>().isKinematic = false;
			}
		}

		if(startMove ) {
			// Scaling by frame time keeps the push per second the same at any frame rate.
			rigidBody.AddForce(tr.forward * speed * Time.deltaTime);
		}
	}
}
