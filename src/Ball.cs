/*
 * Drives a physics ball. shootTo launches it on an arc by setting the Rigidbody velocity and
 * replacing global gravity. Each frame, Update pins the shadow sprite under the ball, checks
 * whether a shot has come to rest and reports that to GameEngine, and pulls an owned ball toward
 * its owner's ball transform. The flags shooting, owned, playing and scored carry the state
 * between these calls. init must run first because it caches the Rigidbody.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	protected Vector3 startPosition;
	protected Vector3 destPosition;
	protected float shootSpeed;
	protected bool shooting;
	protected float flyTime;
	protected float y;
	protected float accel;
	protected float v0;
	protected float upTime;
	protected float t;
	protected float thalf;
	protected GameEngine gameEngine;

	protected Player shootingPlayer;

	public PackedSprite cien;
	protected Color maxColor;
	protected Color minColor = new Color (1f, 1f, 1f, 0.4f);

	protected float heightDistanceModif = 0.2f;
	protected float prevHeight;
	protected float nextBounceModif = 0.3f;
	protected float minBounceHeight = 0.03f;

	protected float minAlfa = 0.1f;

	protected bool bouncing;
	protected bool owned;
	protected float mh;
	protected bool playing;

	protected float currentStrength;
	protected float ownSpeed = 6f;
	protected bool scored;
	protected Rigidbody rigid;

	protected float speedEpsilon = 0.5f;
	protected float angularEpsilon = 10f;
	protected float checkSpeedTimeout = 0.01f;
	protected float startCheckingTime;
	protected bool checkingStarted;
	protected Vector3 destModelPosition;

	public Collider ballCollider;

	protected float flyAngularDrag = 0.5f;
	protected float landAngularDrag = 0.5f;
	protected float shootTime;

	protected Vector3 ballScale = new Vector3 (1f, 1f, 1f);

	protected float shootMinTimeout = 0.3f;

	protected Transform destTransform;
	protected Player lastTouchPlayer;

	protected float goalkeepSpeed = 3f;
	protected float defDrag = 0.15f;
	protected float defAngDrag = 0.5f;

	/// <summary>
	/// The shadow is reparented to the ball's parent so it stops following the ball's transform;
	/// minColor keeps its hue with alpha minAlfa.
	/// </summary>
	void Start ()
	{
		if (cien != null) {
			maxColor = cien.color;
		}
		cien.transform.parent = transform.parent;
		minColor = new Color (maxColor.r, maxColor.g, maxColor.b, minAlfa);
	}

	void Update ()
	{
		handleFlying ();
	}

	public void setLastTouchPlayer(Player pl)
	{
		lastTouchPlayer = pl;
	}

	public Player getLastTouchPlayer()
	{
		return lastTouchPlayer;
	}

	public void init (GameEngine gameE)
	{
		gameEngine = gameE;
		rigid = GetComponent<Rigidbody> ();
		rigid.angularDrag = defAngDrag;
		rigid.drag = defDrag;
	}

	/// <summary>
	/// Projects len units along the direction of travel; at zero velocity the normalized vector is
	/// zero, so the ball's own position is returned.
	/// </summary>
	public Vector3 getPredictedPos(float len)
	{
		return rigid.velocity.normalized * len + transform.position;
	}

	public bool shouldBeGoalkeeped()
	{
		return !rigid.isKinematic && rigid.velocity.magnitude > goalkeepSpeed;
	}

	public bool isPlaying ()
	{
		return playing;
	}

	public bool isOwned ()
	{
		return owned;
	}

	public void setScored (Bramka br)
	{
		playing = false;
		scored = true;
	}

	public bool wasScored ()
	{
		return scored;
	}

	/// <summary>
	/// Only the flags are reset; the Rigidbody state and parent stay as they are.
	/// </summary>
	public void setReadyToPlay ()
	{
		shootingPlayer = null;
		scored = false;
		shooting = false;
		owned = false;
		playing = false;
	}

	public Vector3 getDestination ()
	{
		return destPosition;
	}

	public void setOutside ()
	{
		playing = false;
	}

	private Vector3 calculateBestThrowSpeed(Vector3 origin, Vector3 target, float timeToTarget, float distance)
	{
		Vector3 toTarget = target - origin;
		// Calculate the velocities
		Vector3 toTargetXZ = toTarget;
		toTargetXZ.y = 0;
		float yTarget = 0;
		float velocityXZ = toTargetXZ.magnitude;

		float velocityY =yTarget / timeToTarget + 0.5f * Physics.gravity.magnitude * timeToTarget;
		float magnitude = velocityXZ /timeToTarget;
		// Create direction * magnitude
		Vector3 result = toTargetXZ.normalized;        // Get direction of XZ
		result *= magnitude;                        // Set magnitude of XZ
		result.y = velocityY;                        // Set magnitude of Y
		return result;
	}

	public bool checkCanBeGrabbed()
	{
		return Time.time - shootTime > shootMinTimeout;
	}

	/// <summary>
	/// Example with distance 10 and strength 5: time 2, t 1, mh = sqrt(10 * 0.2) ≈ 1.41, accel ≈
	/// 2.83 and v0 ≈ 2.83. The ball rises for v0/accel = 1 s, peaks at mh and lands after 2 s,
	/// while moving 5 units per second toward pos.
	/// </summary>
	public void shootTo (Vector3 pos, float strength, Player pl)
	{
		transform.localScale = ballScale;
		shootTime = Time.time;
		shootingPlayer = pl;
		startPosition = transform.position;
		destPosition = pos;
		rigid.isKinematic = false;

		float distHoriz = Vector3.Distance (pos, startPosition);
		Vector3 distVect = destPosition - startPosition;
		float time = distHoriz / strength;
				
		Vector3 newVelocity = calculateBestThrowSpeed(transform.position, pos, time, distHoriz);
		
		Debug.Log("Throw speed: " + newVelocity + " " + strength + " " + distHoriz + " " + time);
		if (time < 0.1f) {
				time = 0.1f;
		}
		Vector3 velocity = distVect / time;
		if (time != 0f) {
			shootSpeed = 1f / time;
		} else 
		{
			shootSpeed = 1f;
		}
		t = time / 2f;
		mh = Mathf.Sqrt(distHoriz * heightDistanceModif);

		mh = Mathf.Clamp( mh, 0.5f, 5f);
		
		accel = 2 * mh / (t * t);
		v0 = (mh + accel * t * t / 2f) / t;
		
		Vector3 veloc = distVect.normalized * velocity.magnitude;
		
		// Physics.gravity is global, so this acceleration applies to every non-kinematic rigidbody
		// until the next shot replaces it.
		Physics.gravity = new Vector3 (0f, -accel, 0f);


		newVelocity = new Vector3 (veloc.x, v0, veloc.z);

		rigid.velocity =  newVelocity;
		currentStrength = strength;
		shooting = true;
		owned = false;
		playing = true;
		checkingStarted = false;
		rigid.AddRelativeTorque (200f + Random.value * 700f, 0f, 0f);
		rigid.angularDrag = flyAngularDrag;
		transform.parent = gameEngine.getCurrentEnvironment().transform;
	}

	/// <summary>
	/// The first frame below the speed threshold starts a timer. If the speed is still low more
	/// than checkSpeedTimeout later, the ball is frozen and landing is reported once, because
	/// shooting is cleared. Any faster frame in between restarts the wait.
	/// </summary>
	protected void checkShootingEnd ()
	{
		if (shooting && !rigid.isKinematic) {
			if (rigid.velocity.magnitude < gameEngine.getBallSpeedEpsilon()) {
				if (!checkingStarted) {
					checkingStarted = true;
					startCheckingTime = Time.time;
				} else if (Time.time - startCheckingTime > checkSpeedTimeout) {
					rigid.velocity = Vector3.zero;
					rigid.angularVelocity = Vector3.zero;
					rigid.isKinematic = true;
					shooting = false;
					gameEngine.handleBallLanded (this);
				}
			} else if (checkingStarted) {
				checkingStarted = false;
			}
		}
	}

	private void OnCollisionEnter (Collision collis)
	{
		// Contacts within 0.1 s of the shot are ignored, so the surface under the launch point
		// does not count as a bounce.
		if (collis.collider.gameObject.layer == GameEngine.touchColliderLayer && shooting && Time.time - shootTime > 0.1f) {
			if (!scored) {
				rigid.angularDrag = landAngularDrag;
			} else
			{
					rigid.angularDrag = flyAngularDrag;
			}
			gameEngine.handleBallBounced (this);
		}
	}

	protected void stopBall ()
	{
		if (!rigid.isKinematic) {
			rigid.velocity = Vector3.zero;
			rigid.angularVelocity = Vector3.zero;
			rigid.isKinematic = true;
		}
		shooting = false;
		
	}

	/// <summary>
	/// Without immediate, the ball is not snapped to the owner's position; handleFlying eases it
	/// there instead.
	/// </summary>
	public void setOwned (Player pl, bool immediate)
	{
		stopBall ();
		lastTouchPlayer = pl;
		owned = true;
		Transform tr = pl.getBallPosition();
		transform.parent = tr.parent;
		destTransform = tr;
		if (immediate) {
			transform.position = pl.getBallPosition().position;
		}
	}

	protected void handleFlying ()
	{
		cien.transform.position = new Vector3 (transform.position.x, -0.02f, transform.position.z);
		checkShootingEnd ();
		
		if (owned) {
			if (transform.position != destTransform.position) {
				// Each frame covers deltaTime * ownSpeed of the remaining gap, about 10% at 60
				// fps.
				transform.position = Vector3.Lerp (transform.position, destTransform.position, Time.deltaTime * ownSpeed);
			}
		}
	}
}
