/*
 * Controls the player. Keys or on-screen buttons set movement, and Update steps the position
 * sideways and turns the player to face that way. A forward ray stops movement at walls and pushes
 * "Moveable" bodies; a downward ray grounds the player and parents them to the surface.
 * FixedUpdate adds extra downward force. Start applies the material and trail selected in
 * SaveInfo, which must already exist.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PlayerControls : MonoBehaviour {

	private Image leftButton;
	private Image rightButton;
	public Sprite leftUp;
	public Sprite leftDown;
	public Sprite rightUp;
	public Sprite rightDown;
	public AudioClip run;
	public AudioClip jump;
	AudioSource sound;

	Rigidbody body;
	Animator anim;

	float movement;
	float orientation;
	public float gravity = -6.0f;
	public float jumpHeight = 10.0f;
	public float movementSpeed = 6;
	float currentSpeed;
	public bool jumping;
	public bool invincible;
	public bool jumpAllowed = true;
	float jumpDelay = 0.2f;
	float jumpTimer;
	Vector3 movementVector;
	public float distance;
	RaycastHit hit;

	bool jumpAnimation;

	SaveInfo info;
	GameObject trail;

	void Awake() {
		leftButton = GameObject.Find ("Move Left").GetComponent<Image> ();
		rightButton = GameObject.Find ("Move Right").GetComponent<Image> ();
		info = GameObject.Find ("SaveInfo").GetComponent<SaveInfo> ();
	}

	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody>();
		anim = GetComponent<Animator>();
		sound = GetComponent<AudioSource> ();
		GetComponentInChildren<Renderer> ().material = info.characters [info.selectedCharacter];
        // The trail is spawned 1.25 units up and parented so that it follows the player.
        trail = Instantiate(info.trails[info.selectedTrail], new Vector3(transform.position.x, transform.position.y + 1.25f, transform.position.z), transform.rotation);
        trail.transform.SetParent(gameObject.transform);
    }
	
	// Update is called once per frame
	void Update ()
    {
        anim.SetBool ("Jump", jumpAnimation);

		// movement is ±10 or 0, and the MoveTowards target is 10 units away, so each frame steps
		// currentSpeed * deltaTime: for example, 10 / 60 ≈ 0.17 units at 60 fps. orientation keeps
		// the last direction so the player still faces it while idle.
		if (movement != 0) {
			anim.SetBool ("Moving", true);
			movementVector = new Vector3 (movement, 0.0f, 0);
			transform.position = Vector3.MoveTowards(transform.position, transform.position + movementVector, currentSpeed * Time.deltaTime);
			transform.LookAt (new Vector3(transform.position.x + movement, transform.position.y, transform.position.z));
		} else {
			anim.SetBool ("Moving", false);
			movementVector = new Vector3 (orientation, 0.0f, 0);
			transform.LookAt (new Vector3(transform.position.x + orientation, transform.position.y, transform.position.z));
		}

		// Keys are read after movement has been applied, so a key press takes effect on the next
		// frame.
		if (Input.GetKey (KeyCode.A)) {
			MoveLeft ();
		}

		if (Input.GetKeyUp (KeyCode.A)) {
			MoveOver ();
		}

		if (Input.GetKeyUp (KeyCode.D)) {
			MoveOver ();
		}

		if (Input.GetKey (KeyCode.D)) {
			MoveRight ();
		}

		if (Input.GetKeyDown (KeyCode.Space)) {
			Jump ();
		}

		// This 1-unit ray starts 0.5 above the pivot. Any hit that is not "Moveable", or any hit
		// while airborne, sets speed to zero; a Moveable body gets an impulse scaled by its mass
		// while the player is moving.
		if (Physics.Raycast (new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), transform.forward, out hit, 1)) {
			if (hit.collider.tag != "Moveable" || jumpAnimation) {
				currentSpeed = 0;
			} else {
				currentSpeed = movementSpeed;
				if (movement > 0 || movement < 0) {
					hit.transform.GetComponent<Rigidbody> ().AddForce (transform.forward * (5f * hit.transform.GetComponent<Rigidbody> ().mass), ForceMode.Impulse);
				}
			}
		} else { 
			currentSpeed = movementSpeed;
		}

		// While jumping, a ground hit is ignored so the jump is not cancelled at once. Being
		// parented to the hit surface lets moving platforms carry the player and count them as a
		// child.
		if (Physics.Raycast (new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), -transform.up, out hit, 1.5f)) {
			if (!jumping) {
				jumpTimer = 0;
				jumpAllowed = true;
				jumpAnimation = false;
				transform.SetParent(hit.transform);
			}
		} else {
			jumpTimer += Time.deltaTime;
			transform.SetParent (null);
			jumpAnimation = true;
		}

		// Jumps stay allowed for 0.2 s after leaving the ground. Airborne speed is 15 with no
		// drag, grounded speed is 10 with drag 1, and this overwrites the movementSpeed set in the
		// Inspector every frame.
		if(jumpTimer > jumpDelay || jumping) {
			jumpAllowed = false;
			movementSpeed = 15;
			body.drag = 0;
			body.angularDrag = 0;
		} else {
			jumpAllowed = true;
			movementSpeed = 10;
			body.drag = 1;
			body.angularDrag = 1;
		}
	}

	void FixedUpdate() {
		// With the default gravity of -6, this pushes down on top of Physics.gravity.
		body.AddForce (Vector3.up * gravity);
	}

	public void MoveLeft() {
		leftButton.sprite = leftDown;
		movement = -10;
		orientation = -10;
	}

	public void MoveRight() {
		rightButton.sprite = rightDown;
		movement = 10;
		orientation = 10;
	}

	public void MoveOver() {
		movement = 0;
		leftButton.sprite = leftUp;
		rightButton.sprite = rightUp;
	}

	/// <summary>
	/// Velocity is cleared first so the impulse gives the same lift whatever the fall speed. The
	/// player is also unparented so a platform stops carrying them, and JumpOver clears jumping
	/// after 0.3 s.
	/// </summary>
	public void Jump() {
		if (jumpAllowed && jumping == false && body != null) {
			jumping = true;
			jumpAnimation = true;
			transform.SetParent (null);
			Invoke ("JumpOver", 0.3f);
			body.velocity = Vector3.zero;
			body.drag = 0;
			body.angularDrag = 0;
			body.AddForce (Vector3.up * jumpHeight, ForceMode.Impulse);
			sound.PlayOneShot (jump);
		}
	}

	void JumpOver () {
		jumping = false;
	}

	/// <summary>
	/// Flips invincible on each call, so two calls restore it.
	/// </summary>
	void Protected() {
		invincible = !invincible;
	}
}
