using UnityEngine;

/// <summary>
/// Trigger that records itself as the latest checkpoint when the player enters.
/// </summary>
public class Checkpoint : MonoBehaviour {

	public CheckpointManager checkpointManager;
    public int id;
    
    private void Start()
    {
        // Checkpoints are turned off in hardcore mode.
        if (GameManager.instance.hardcore)
        {
            gameObject.SetActive(false);
        }
        // The id is random each run, so two checkpoints can share one.
        this.id = UnityEngine.Random.Range(0, 100000);
    }

	private void Update()
	{
		
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "Player") {
			this.checkpointManager.setLatestCheckpoint (this);
		}
	}

    private void OnTriggerExit(Collider collider)
    {
        // The player leaving the trigger turns the checkpoint off so it is used once.
        if (collider.tag == "Player")
            this.gameObject.SetActive(false);
    }
}
