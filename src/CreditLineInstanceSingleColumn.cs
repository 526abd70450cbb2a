/*
 * A one-column credit line: setVisual shows data and ignores data2, and fades cross-fade the Text
 * alpha over the given time.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditLineInstanceSingleColumn : CreditLineInstance {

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
