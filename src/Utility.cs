using UnityEngine;

//This class is the base class for all utilities.
public class Utility : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }

    /// <summary>
    /// Both methods are empty, so subclasses such as Airgun supply their own behaviour.
    /// </summary>
    void Update()
    {
    }
}
