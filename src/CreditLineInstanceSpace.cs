/*
 * A credit line that draws nothing: all three overrides are empty.
 */
using UnityEngine;

public class CreditLineInstanceSpace : CreditLineInstance {

	public override void setVisual(string data, string data2)
	{

	}

	public override void fadeIn(float time)
	{

	}

	public override void fadeOut(float time)
	{

	}
}
