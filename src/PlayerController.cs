using UnityEngine;

/// <summary>
/// Moves the player's Rigidbody from the Horizontal and Vertical axes, facing the way it moves
/// (which aims the Airgun it carries), dashes once allowed, and takes damage with a short
/// invincibility after each hit.
/// </summary>
public class PlayerController : MonoBehaviour, IDamageable
{
    public float speed = 5f;
    public int baseHealth = 9;
    public bool canDash;

    // Read by the Airgun.
    public GameObject model;
    public GameObject targetMarker;
    public GameObject maskedMarker;
    public Color targetActive;
    public Sprite grenadeSprite;

    private float dashSpeedFactor = 3f;
    private float dashDuration = 0.2f;
    private float invincibilityTime = 1f;

    private Rigidbody rigid;
    private Utility utility;
    private Vector3 move;
    private Vector3 walk;
    private int currentHealth;
    private float dashEndTime;
    private float invincibleEndTime;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        utility = GetComponentInChildren<Utility>();
        currentHealth = baseHealth;
    }

    void Update()
    {
        move = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));
        // Diagonals are not faster than straight moves.
        if (move.magnitude > 1)
            move = move.normalized;

        if (canDash && Input.GetButtonDown("Dash"))
            dashEndTime = Time.time + dashDuration;

        float currentSpeed = Time.time < dashEndTime ? speed * dashSpeedFactor : speed;
        // The walk is carried in the velocity, on top of pushes from fans, blasts and bots.
        rigid.velocity += move * currentSpeed - walk;
        walk = move * currentSpeed;

        if (move != Vector3.zero)
            transform.rotation = Quaternion.LookRotation(move);
    }

    // This frame's movement direction, which the camera leads by.
    public Vector3 getMove()
    {
        return move;
    }

    public int GetHealth()
    {
        return currentHealth;
    }

    // Back to full health, used when the game goes back to a checkpoint.
    public void ResetHealth()
    {
        currentHealth = baseHealth;
    }

    public void TakeDamage(int damage, bool overrideInvincibility = false)
    {
        if (!overrideInvincibility && Time.time < invincibleEndTime)
            return;

        currentHealth -= damage;
        invincibleEndTime = Time.time + invincibilityTime;

        if (currentHealth <= 0)
            UIController.instance.forceRestart = true;
    }

    public Utility GetUtility()
    {
        return utility;
    }
}
