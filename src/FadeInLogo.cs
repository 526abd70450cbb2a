/*
 * Fades the attached UI image in, holds it, fades it out, then loads the main menu scene. Start
 * hides the image and launches the one coroutine that runs the whole sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeInLogo : MonoBehaviour
{
    Image image;

    Color color;

    void Start()
    {
        image = GetComponent<Image>();
        color = image.color;
        color.a = 0.0f;
        image.color = color;
        StartCoroutine(FadeIn());
    }

    IEnumerator FadeIn()
    {
        // One wait object is reused for every step of both fades: 0.05 alpha per 0.05 seconds, so
        // each fade takes about one second.
        WaitForSeconds stepSize = new WaitForSeconds(.05f);

        while (image.color.a < 1.0f)
        {
            Color tempColor = image.color;
            tempColor.a += .05f;
            image.color = tempColor;
            yield return stepSize;
        }

        yield return new WaitForSeconds(2.5f);

        while (image.color.a > 0.0f)
        {
            Color tempColor = image.color;
            tempColor.a -= .05f;
            image.color = tempColor;
            yield return stepSize;
        }

        yield return new WaitForSeconds(.5f);

        SceneManager.LoadScene("mainMenu");
    }
}
