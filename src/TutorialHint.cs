/*
 * Shows this object's message through the shared UI controller while an object tagged Player is
 * inside the trigger, and hides it when that object leaves.
 */
using UnityEngine;

public class TutorialHint : MonoBehaviour
{
    public string message;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            UIController.instance.ShowHintMessage(message);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            UIController.instance.HideHintMessage();
        }
    }
}
