using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;


/// <summary>
/// Follows the player from a fixed height, leads in the direction of movement, and shakes on
/// request with strength that falls off with distance.
/// </summary>
public class CameraController: MonoBehaviour
{

    private const int orthographicSizeMin = 1;
    private const int orthographicSizeMax = 8;
    private float maxShakeDistance = 40f;

    // ========= STATIC INFORMATION ============
    public static CameraController instance = null;

	// ========= PUBLIC INFORMATION ============
	public GameObject objectToFollow; // The object that the camera should be following, where the main player is

    // ========== CHASE VARIABLES ============
    public float chaseSpeed = 2; // The speed the camera chases the player
	public float chaseOffset = 1.2f; // Multiplier on how much we should chase the player

    // ========== PRIVATE INFORMATION =========
    private Vector3 offset; // the distance the camera should be relative to the player; start of position between camera and player
	private Quaternion originRotation; // The original rotation when shaking happened

	// ========= SHAKING VARIABLES ==========
	private bool shaking = false; // Are we shaking the screen?
	private float shakeDecay; // How quickly should the shaking decay?
	private float shakeIntensity; // Given shake intensity
	private Transform _transform; // transform pointer

	// ======== OTHER ========
	private PlayerController player;

	private void Start()
    {
		CameraController.instance = this;   // creates singleton instant of camera controller
        player = GameManager.instance.GetPlayer(); // initialize player
        // Starts 9 above and 10 behind the player along z.
        this.transform.position = (new Vector3(player.transform.position.x, player.transform.position.y + 9, player.transform.position.z - 10));
        offset = this.transform.position - player.transform.position;

	    // disable bloom and vignetting unless they are turned on in the settings
	    if (PlayerPrefs.GetString("bloom") != "True")
	    {
	        GetComponent<Bloom>().enabled = false;
	    }

	    if (PlayerPrefs.GetString("vignetting") != "True")
	    {
	        GetComponent<VignetteAndChromaticAberration>().enabled = false;
	    }
    }

	private void OnEnable()
	{
		this._transform = this.transform;
	}

	private void Update()
	{
	    if (player == null)
	    {
	        player = GameManager.instance.GetPlayer();
        }
		Vector3 playerMove = player.getMove() * chaseOffset; // the direction and the magnitude of the player's movement
		float cameraX = player.transform.position.x + playerMove.x; // the direction in the X axis
		// The 10 behind matches the start position, so the follow keeps the same framing.
		float cameraZ = player.transform.position.z - 10 + playerMove.z; // the direction in the Z axis
	    float cameraY = this.transform.position.y; // the height of the camera
	    // Moves a chaseSpeed times deltaTime share of the gap each frame, a smoothing that depends
	    // on frame time.
	    var pos = (this.transform.position + (new Vector3(cameraX, 0, cameraZ) - this.transform.position)*this.chaseSpeed*Time.deltaTime);
	    this.transform.localPosition = new Vector3(pos.x, cameraY, pos.z);

		// Always return if we are not shaking
	    if (!this.shaking)
	    {
	        return;
	    }

        if (this.shakeIntensity > 0)
        {
            // The shake adds to the position already set this frame and shrinks by a fixed amount
            // each frame, not by time.
            _transform.position = _transform.localPosition + UnityEngine.Random.insideUnitSphere*this.shakeIntensity;
            _transform.rotation = new Quaternion(this.originRotation.x + UnityEngine.Random.Range(-this.shakeIntensity, this.shakeIntensity)*.2f,
			                                     this.originRotation.y + UnityEngine.Random.Range(-this.shakeIntensity, this.shakeIntensity)*.2f,
			                                     this.originRotation.z + UnityEngine.Random.Range(-this.shakeIntensity, this.shakeIntensity)*.2f,
			                                     this.originRotation.w + UnityEngine.Random.Range(-this.shakeIntensity, this.shakeIntensity)*.2f
			);
			this.shakeIntensity -= this.shakeDecay;
		} else
		{
			// Reset the camera's position and rotation once we are done
			this.shaking = false;
			_transform.localPosition = getFollowPosition();
			_transform.localRotation = this.originRotation;
		}
	}

	public void Shake(float shakeIntensity, float shakeDecay, Vector3 shakeOrigin)
	{
		PlayerController player = GameManager.instance.GetPlayer();
		float magnitude = Vector3.Distance(player.transform.position, shakeOrigin);
		// Shake falls off in a straight line with distance and ends at 40. For example, 10 away
		// gives 0.75 of the intensity.
		float multiple = 1f - magnitude/maxShakeDistance;
		multiple = Mathf.Clamp(multiple, 0, 1);

		if (multiple == 0f) {
			return;
		}

		// The resting rotation is saved only when a shake starts, so a shake that overlaps does
		// not save a shaken rotation.
		if (!this.shaking) {
			this.originRotation = this._transform.localRotation;
		}

		this.shakeDecay = shakeDecay;
		this.shakeIntensity = shakeIntensity*multiple;
		// Set to true on first call; when we are shaking the camera
		this.shaking = true;
	}

	// Returns the position of where the camera should be relative to the player
	private Vector3 getFollowPosition()
	{
	    return new Vector3(this.player.transform.position.x + this.offset.x, this.player.transform.position.y + this.offset.y, this.player.transform.position.z + this.offset.z);
	}
}
