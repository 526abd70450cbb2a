using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Options screen: the toggles set the "bloom" and "vignetting" PlayerPrefs that CameraController
/// and UIController read.
/// </summary>
public class optionsMenuController : MonoBehaviour
{
    public Toggle bloom;
    public Toggle vignetting;

    void Start()
    {
        // Set before the listeners are added, so showing the saved settings writes nothing.
        bloom.isOn = PlayerPrefs.GetString("bloom") == "True";
        vignetting.isOn = PlayerPrefs.GetString("vignetting") == "True";
        // bool.ToString() gives "True" or "False".
        bloom.onValueChanged.AddListener(on => PlayerPrefs.SetString("bloom", on.ToString()));
        vignetting.onValueChanged.AddListener(on => PlayerPrefs.SetString("vignetting", on.ToString()));
    }
}
