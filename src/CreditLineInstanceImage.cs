/*
 * A credit line showing a sprite loaded from Resources at path data, with the rect's height set to
 * the sprite's height; a missing sprite leaves the line unchanged, and fades drive the Image
 * alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditLineInstanceImage : CreditLineInstance {

	public override void setVisual(string data, string data2)
	{
	    RectTransform rt = GetComponent<RectTransform>();
        Sprite image = Resources.Load<Sprite>(data);

        if (image != null)
        {
            Vector2 temp = rt.sizeDelta;
            temp.y = image.rect.height;
            rt.sizeDelta = temp;
            GetComponent<Image>().sprite = image;
        }
    }

	public override void fadeIn(float time)
	{
	    GetComponent<Image>().CrossFadeAlpha(1, time, false);
    }

	public override void fadeOut(float time)
	{
	    GetComponent<Image>().CrossFadeAlpha(0, time, false);
	}
}
