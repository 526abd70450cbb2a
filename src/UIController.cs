using Pathfinding.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Singleton that drives the segmented health bar, the hint text, and the pause and restart
/// screens.
/// </summary>
public class UIController : MonoBehaviour
{
    //singleton pattern
    public static UIController instance;


    private GameObject healthBar;

    private List<Image> segments = new List<Image>();

    // To connect the prefab of the healthSegment with the script
    public Image healthSegment;

    public Sprite lastHealthSegment;

    private PlayerController player;

    private int currentHealth;

    public GameObject options;

    public GameObject HUD;

    public GameObject restart;

    // For the pause image that is displayed only when the game is paused.
    public GameObject pause;

    private GameObject camera;

    public Text helpMessage;

    IEnumerator hintCoroutine;

    private bool restartState;

    public bool forceRestart;

    public Text TriggerTimer;
   
    //singleton constructor
    void Awake()
    {
        // A second copy destroys its own GameObject and leaves the first as the instance.
        if (instance != null && this != instance)
            Destroy(this.gameObject);
        else
            instance = this;
    }


    void Start()
    {
        player = GameManager.instance.GetPlayer();

        healthBar = GameObject.Find("HealthBar");

        camera = GameObject.FindGameObjectWithTag("MainCamera");
        
        // Each segment stands for 3 health, capped at 3 segments. Base health 7 gives 3 segments
        // and base health 4 gives 2.
        int maxHealthSegments = Mathf.CeilToInt(player.baseHealth / 3.0f);

        if (maxHealthSegments > 3)
        {
            maxHealthSegments = 3;
        }

        RectTransform rectTransform = healthBar.GetComponent<RectTransform>();
        // Each segment gets 100 units of width.
        rectTransform.sizeDelta = new Vector2(maxHealthSegments * 100, rectTransform.sizeDelta.y);

        for (int i = 0; i < maxHealthSegments; i++)
        {
            // Bars are switched around but it's okay.
            Image newHealthSegment = Instantiate(healthSegment, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 180f, 0f));
            // worldPositionStays false keeps the prefab's local layout under the bar.
            newHealthSegment.transform.SetParent(healthBar.transform, false);
            if (i == 0) {
                // Segment 0 gets the end-cap sprite.
                newHealthSegment.sprite = lastHealthSegment;
            }

            segments.Add(newHealthSegment);
        }
        // Turning the bar 180 degrees on Y mirrors the child order on screen. Each segment carries
        // the same turn, so its image is not shown back to front.
        healthBar.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 180f, 0f);
    }

    void Update()
    {
        // Segments are redrawn only when health changes. currentHealth starts at 0, so nothing is
        // drawn until health differs from 0.
        if (currentHealth != player.GetHealth())
        {
            currentHealth = player.GetHealth();
            // For example, health 7 gives 3 segments with the last at 0.33 alpha, and health 6
            // gives 2 with the last fully opaque.
            int fullSegment = Mathf.CeilToInt(currentHealth / 3.0f); // Number of red health bars to be displayed
            float segmentOpacity = 0.33f * (currentHealth % 3);
            if (currentHealth % 3 == 0)
            {
                segmentOpacity = 1;
            }
            // For the first image of the healthbar, clear the opaqcity of only the segment
            if (fullSegment != 0)
            {
                clearSegment(fullSegment - 1, segmentOpacity);
            }

            // This condition is there so that we can reset the health bar from zero to full health again
            if (fullSegment != segments.Count)
            {
                // Segments past the partial one are hidden. All of them are hidden when two or
                // more remain and health is above 0; otherwise only the one at index fullSegment.
                int healthBarsReactivate = segments.Count - fullSegment;
                // Resets the whole health bar and deletes the first image segment
                if (healthBarsReactivate > 1 && fullSegment != 0)
                {
                    for (int i = fullSegment; i < segments.Count; i++)
                    {
                        clearSegment(i, 0);
                    }
                }
                // Resets only the deleted(opaque) red lights of each segment (et [5] etc)
                else
                {
                    clearSegment(fullSegment, 0);
                }
            }

        }

        // This check is here to make sure that the game cannot be forcefully resumed after player has died
        if (Input.GetButtonDown("Pause") && !restartState)
        {
            // restartState keeps the pause button from resuming the game while the restart screen
            // is up.
            TogglePauseMenu();
        }

        if (forceRestart)
        {
            // Cleared first so each request opens the restart screen only once.
            forceRestart = false;
            RestartMenu();
        }
    }

    // Pauses the game when user presses pausedmenu
    public void TogglePauseMenu()
    {
        // Pause image is NOT displayed after game is resumed
        options.SetActive(!options.activeInHierarchy);
        // options is flipped first, then HUD and pause follow its new state.
        HUD.SetActive(!options.activeInHierarchy);
        pause.SetActive(options.activeInHierarchy); // Pause image is displayed while game is paused
        if (options.activeInHierarchy)
        {
            // Time scale 0 also freezes WaitForSeconds coroutines, hint fades included, while
            // paused.
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;

            //  bloom
            if (PlayerPrefs.GetString("bloom") != "True")
            {
                camera.GetComponent<Bloom>().enabled = false;
            }
            else
            {
                camera.GetComponent<Bloom>().enabled = true;
            }

            //  vignetting
            if (PlayerPrefs.GetString("vignetting") != "True")
            {
                camera.GetComponent<VignetteAndChromaticAberration>().enabled = false;
            }
            else
            {
                camera.GetComponent<VignetteAndChromaticAberration>().enabled = true;
            }
        }
    }

    public void ExitGame()
    {
        SceneManager.LoadScene("mainMenu");
    }

    private void clearSegment(int segmentId, float opacIndex=0)
    {
        // Ids outside the segments are ignored, so health above what the capped bar shows
        // leaves it full.
        if (segmentId < 0 || segmentId >= segments.Count)
        {
            return;
        }

        if ( (segments.Count != 1) && ((segmentId == 0) && (opacIndex != 0))) // opacIndex of 0 resets the first bar as necessary
        {
            segmentId = 0;
        }

        Image oldHealthSegment = segments[segmentId].transform.GetComponent<Image>(); // Image points to that bar
        Color imageColor = oldHealthSegment.color;
        // Only alpha changes: 0 hides the segment and 1 shows it fully.
        imageColor.a = opacIndex; // Changes the opacity of the image
        oldHealthSegment.color = imageColor; // Sets the opacity of the image to that number
    }

    /// <summary>
    /// Puts every segment back at full alpha.
    /// </summary>
    public void ResetSegments()
    {
        foreach (Image segment in segments)
        {
            Color imageColor = segment.color;
            imageColor.a = 1;
            segment.color = imageColor;
        }
    }

    public void ShowHintMessage(string message)
    {
        // The running fade is stopped first so a fade in and a fade out never run together.
        if (hintCoroutine != null)
        {
            StopCoroutine(hintCoroutine);
        }

        helpMessage.text = message;
        hintCoroutine = FadeHelpMessage("In");
        StartCoroutine(hintCoroutine);
    }

    public void HideHintMessage()
    {
        if (hintCoroutine != null)
        {
            StopCoroutine(hintCoroutine);
        }

        hintCoroutine = FadeHelpMessage("Out");
        StartCoroutine(hintCoroutine);
    }

    IEnumerator FadeHelpMessage(string state)
    {
        WaitForSeconds stepSize = new WaitForSeconds(.05f);

        // Any state other than "In" fades out. Each fade starts from the current alpha, so an
        // interrupted fade picks up where it stopped. At 0.05 per 0.05 s a full fade takes about
        // one second.
        switch (state)
        {
            case "In":
                while (helpMessage.color.a < 1)
                {
                    Color tempColor = helpMessage.color;
                    tempColor.a = tempColor.a + 0.05f;
                    helpMessage.color = tempColor;

                    yield return stepSize;
                }

                break;
            default:
                while (helpMessage.color.a > 0)
                {
                    Color tempColor = helpMessage.color;
                    tempColor.a = tempColor.a - 0.05f;
                    helpMessage.color = tempColor;

                    yield return stepSize;
                }

                break;
        }
    }

    public void RestartMenu()
    {
        // restartState blocks the pause toggle until ClearMenu runs.
        restartState = true;
        // options is flipped as in TogglePauseMenu and HUD follows it, and time stays stopped
        // until a button clears the menu.
        options.SetActive(!options.activeInHierarchy);
        HUD.SetActive(!options.activeInHierarchy);
        restart.SetActive(true);
        Time.timeScale = 0f;
    }

    // Clear game over / main menu buttons. To reset the state of the game after pressing a button on the screen.
    public void ClearMenu()
    {

        // Each screen is set explicitly instead of flipped, so the result is the same from the
        // paused or the restart state.
        restartState = false;
        restart.SetActive(false);
        options.SetActive(false);
        pause.SetActive(false);
        HUD.SetActive(true);
        Time.timeScale = 1f;
    }

    public void SetTimeTrigger(string text)
    {
        TriggerTimer.text = text;
    }
}
