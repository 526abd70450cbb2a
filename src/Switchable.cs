using UnityEngine;

/// <summary>
/// Base of everything the level can turn on and off; isActive holds the current state.
/// </summary>
public abstract class Switchable : MonoBehaviour
{
    /// <summary>
    /// If true, the Start method will call Activate.
    /// <remarks>
    /// If you want to override the Start method and you still want this behavior, remember to call base.Start() within your own Start method
    /// </remarks>
    /// </summary>
    public bool startsActive;

    /// <summary>
    /// Subclasses that skip base Activate or Deactivate leave this unchanged.
    /// </summary>
    public bool isActive;

    protected virtual void Start()
    {
        if (startsActive)
            Activate();
    }

    public virtual void Deactivate()
    {
        isActive = false;
    }

    public virtual void Activate()
    {
        isActive = true;
    }

    /// <summary>
    /// Goes through the virtual methods so each subclass's side effects run.
    /// </summary>
    public virtual void Toggle()
    {
        if (isActive)
            Deactivate();
        else
            Activate();
    }
}    
