/*
 * Plays one clip on activation and another on deactivation at this position, passing an empty
 * sound name and the clip to SoundManager.
 */
using UnityEngine;

public class AudioTrigger : Switchable {

    public AudioClip activateSound;
    public AudioClip deactivateSound;

    void Start() {
        
    }

    void Update() {

    }

    public override void Activate()
    {
        SoundManager.instance.PlaySingle("", transform.position, activateSound);
    }

    public override void Deactivate()
    {
        SoundManager.instance.PlaySingle("", transform.position, deactivateSound);
    }
}
