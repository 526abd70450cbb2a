/*
 * Moves a physics body along a grid of tiles tagged "CircuitTrack" and drives targetTrap while the
 * body stands on triggerTrack. Start snaps every track and the body to whole x and z and records
 * the starting tile. Each FixedUpdate runs four steps in order: it notices entry into a new tile,
 * detects arrival near that tile's centre, updates the trap, and then limits velocity to the axes
 * that have a neighbouring tile. The direction flags set by FindNodes are the state that joins
 * these steps.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CircuitLogic : MonoBehaviour
{
	private List<GameObject> tracks;
	private List<GameObject> walkableNodes;

	private bool up, down, left, right;
	private bool findNode;
	private bool nodeReached;
	private bool activateTrap;
	private Rigidbody rigid;

	public GameObject triggerTrack;
	public Switchable targetTrap;
	public bool loopActivation;

	private GameObject currentNode;
	private GameObject previousNode;

	void Start()
	{
		rigid = GetComponent<Rigidbody>();

		tracks = GameObject.FindGameObjectsWithTag("CircuitTrack").ToList();
		// FindNode compares exact floats, so the tracks must sit on whole x and z; for example
		// (3.02, 0, -1.49) becomes (3, 0, -1).
		tracks.ForEach(o => o.transform.position = RoundPosition(o.transform));
		transform.position = RoundPosition(transform);

		currentNode = FindNode(transform.position);
		// Making both nodes equal skips the arrival check until the body enters a different tile.
		previousNode = currentNode;

		FindNodes();
	}

	void FixedUpdate()
	{
		// When the rounded position leaves the current tile, the tile under the body becomes
		// current and the arrival check is armed again.
		if (currentNode.transform.position != RoundPosition(transform))
		{
			var node = FindNode(RoundPosition(transform));

			if (node != null)
			{
				previousNode = currentNode;

				currentNode = node;
				nodeReached = false;
			}
		}

		if (!nodeReached)
		{
			if (currentNode != previousNode)
			{
				// Worked case: a distance of 0.7 with a height difference of 0.6 gives 0.1, which
				// counts as arrival.
				var distance = Vector3.Distance(transform.position, currentNode.transform.position);

				// Arrival is accepted once the distance minus the object's height above the tile falls
				// under 0.2.
				if (distance - (transform.position.y - currentNode.transform.position.y) < 0.2)
				{
					nodeReached = true;
					findNode = true;
				}
			}
		}

		// This runs once per arrival. The trap flag holds only while the body is on triggerTrack.
		if (findNode && nodeReached)
		{
			if (currentNode == triggerTrack)
			{
				activateTrap = true;
			}
			else
			{
				if (activateTrap) activateTrap = false;
			}

			FindNodes();
			findNode = false;
		}

		// InvokeRepeating with arguments 0 and 1 fires InvokeTrap at once and then every second.
		// Leaving the trigger tile cancels it and deactivates the trap once.
		if (loopActivation)
		{
			if (activateTrap)
			{
				if (!IsInvoking("InvokeTrap"))
				{
					InvokeRepeating("InvokeTrap", 0, 1);
				}
			}
			else
			{
				if (IsInvoking("InvokeTrap"))
				{
					CancelInvoke("InvokeTrap");
					targetTrap.Deactivate();
				}
			}
		}
		else
		{
			// isActive is checked so that Activate and Deactivate run only when the trap's state
			// changes.
			if (activateTrap)
			{
				if (!targetTrap.isActive)
				{
					targetTrap.Activate();
				}
			}
			else
			{
				if (targetTrap.isActive)
				{
					targetTrap.Deactivate();
				}
			}
		}

		// Only the first matching blocked direction is handled in each step. Its velocity
		// component is zeroed and the body is snapped to the tile's line on that axis.
		if (rigid.velocity.magnitude != 0)
		{
			if (!down && rigid.velocity.z < 0)
			{
				rigid.velocity = new Vector3(rigid.velocity.x, 0, 0);
				transform.position = new Vector3(transform.position.x, transform.position.y, currentNode.transform.position.z);
			}
			else if (!up && rigid.velocity.z > 0)
			{
				rigid.velocity = new Vector3(rigid.velocity.x, 0, 0);
				transform.position = new Vector3(transform.position.x, transform.position.y, currentNode.transform.position.z);
			}
			else if (!left && rigid.velocity.x < 0)
			{
				rigid.velocity = new Vector3(0, 0, rigid.velocity.z);
				transform.position = new Vector3(currentNode.transform.position.x, transform.position.y, transform.position.z);
			}
			else if (!right && rigid.velocity.x > 0)
			{
				rigid.velocity = new Vector3(0, 0, rigid.velocity.z);
				transform.position = new Vector3(currentNode.transform.position.x, transform.position.y, transform.position.z);
			}
		}
		else
		{
			// A stopped body refreshes its exits and is centred on the current tile.
			FindNodes();
			transform.position = new Vector3(currentNode.transform.position.x, transform.position.y, currentNode.transform.position.z);
		}

		// When the body moves with both x and z positive, one axis is kept at even odds.
		if (rigid.velocity.x > 0)
		{
			if (rigid.velocity.z > 0)
			{
				var rand = UnityEngine.Random.value;

				if (rand < 0.5f)
				{
					rigid.velocity = new Vector3(0, 0, rigid.velocity.z);
				}
				else if (rand >= 0.5f)
				{
					rigid.velocity = new Vector3(rigid.velocity.x, 0, 0);
				}
			}
		}
	}

	/// <summary>
	/// Finds node(s) there the thinking object can move.
	/// </summary>
	private void FindNodes()
	{
		// The four probes are one unit from the body's own position, not from the tile's.
		up = false; down = false; left = false; right = false;

		var node = FindNode(new Vector3(transform.position.x, transform.position.y, transform.position.z + 1));

		if (node != null)
		{
			up = true;
		}

		node = FindNode(new Vector3(transform.position.x, transform.position.y, transform.position.z - 1));

		if (node != null)
		{
			down = true;
		}

		node = FindNode(new Vector3(transform.position.x - 1, transform.position.y, transform.position.z));

		if (node != null)
		{
			left = true;
		}

		node = FindNode(new Vector3(transform.position.x + 1, transform.position.y, transform.position.z));

		if (node != null)
		{
			right = true;
		}
	}

	/// <summary>
	/// Invokes the trap.
	/// This method is for time related stuff.
	/// </summary>
	private void InvokeTrap()
	{
		// This is called by its name as a string, so renaming it breaks the InvokeRepeating call.
		targetTrap.Activate();
	}

	#region Helper Methods
	/// <summary>
	/// Updates the constraints which blocks the movement over axes.
	/// </summary>
	/// <param name="constraint"></param>
	private void UpdateConstraints(RigidbodyConstraints constraint)
	{
		// Rotation and Y position stay frozen whatever flags the caller passes in.
		rigid.constraints =
			RigidbodyConstraints.FreezeRotationX |
			RigidbodyConstraints.FreezeRotationY |
			RigidbodyConstraints.FreezeRotationZ |
			RigidbodyConstraints.FreezePositionY |
			constraint;
	}

	private Vector3 RoundPosition(Transform trans)
	{
		// Height is kept unrounded.
		return new Vector3(Mathf.Round(trans.position.x), trans.position.y, Mathf.Round(trans.position.z));
	}

	/// <summary>
	/// Returns the first track with the rounded x and z, or null; height is ignored.
	/// </summary>
	private GameObject FindNode(Vector3 position)
	{
		var node = tracks.Find(track => track.transform.position.x == Mathf.Round(position.x) && track.transform.position.z == Mathf.Round(position.z));

		return node;
	}

	#endregion

	private void OnCollisionStay(Collision collision)
	{
		if (collision.collider.tag == "Player")
		{
			// This zeroes velocity on every physics step while the body touches the player.
			rigid.velocity = Vector3.zero;
		}
	}
}
