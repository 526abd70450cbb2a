/*
 * A title credit line: setVisual puts data into the Text and ignores data2, and fades move its
 * alpha to one or zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditLineInstanceTitle : CreditLineInstance {

	public override void setVisual(string data, string data2)
	{
	    GetComponent<Text>().text = data;
	}

	public override void fadeIn(float time)
	{
	    GetComponent<Text>().CrossFadeAlpha(1, time, false);
	}

	public override void fadeOut(float time)
	{
	    GetComponent<Text>().CrossFadeAlpha(0, time, false);
	}
}
