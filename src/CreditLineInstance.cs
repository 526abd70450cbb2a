using UnityEngine;

/// <summary>
/// One line of the credits; each CreditType has a subclass on its line prefab.
/// </summary>
public abstract class CreditLineInstance : MonoBehaviour
{
    // data and data2 come from the credits entry; each line type reads what it needs.
    public abstract void setVisual(string data, string data2);

    public abstract void fadeIn(float time);

    public abstract void fadeOut(float time);
}
