using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Script of the credits scene: shows the entries one at a time, each made from the line prefab of
/// its CreditType, then returns to the main menu.
/// </summary>
public class creditsController : MonoBehaviour
{
    [System.Serializable]
    public class CreditEntry
    {
        public CreditType type;
        public string data;
        public string data2;
        public float time; // seconds the line stays before it fades out
    }

    public List<CreditEntry> entries = new List<CreditEntry>();

    // One prefab per CreditType, in the enum's order.
    public CreditLineInstance[] linePrefabs;

    public float fadeTime = 1f;

    void Start()
    {
        StartCoroutine(Roll());
    }

    IEnumerator Roll()
    {
        foreach (CreditEntry entry in entries)
        {
            CreditLineInstance line = Instantiate(linePrefabs[(int)entry.type], transform);
            line.setVisual(entry.data, entry.data2);
            // A line is made fully visible, so it is hidden at once before it fades in.
            line.fadeOut(0f);
            line.fadeIn(fadeTime);
            yield return new WaitForSeconds(entry.time);
            line.fadeOut(fadeTime);
            yield return new WaitForSeconds(fadeTime);
            Destroy(line.gameObject);
        }
        SceneManager.LoadScene("mainMenu");
    }
}
