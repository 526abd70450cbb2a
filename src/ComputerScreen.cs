/*
 * Sets the emission colour of selected material slots on this object's renderer to one of three
 * preset colours. The slots are fetched on the first call and reused after that.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComputerScreen : MonoBehaviour 
{
	public Color activateColor = new Color(0.265f, 0.848f, 1);
	public Color offColor = new Color (0.118f, 0.118f, 0.118f);
	public Color onColor = new Color (0f, 0.335f, 0.419f);

	public int[] materialIndexes;
	private List<Material> materials = new List<Material> ();

	private bool isActive = false;

	// Only to be used by onetimeswitch
	public void On () {
		GrabMaterialIfItsNotAvailableYet ();

		foreach(var material in materials)
		{
			material.EnableKeyword("_EMISSION");
			material.SetColor("_EmissionColor", onColor);
		}
	}

	// Only to be used by onetimeswitch
	public void Off () {
		GrabMaterialIfItsNotAvailableYet ();

		foreach(var material in materials)
		{
			material.EnableKeyword("_EMISSION");
			material.SetColor("_EmissionColor", offColor);
		}
	}

	public void Activate () {
		GrabMaterialIfItsNotAvailableYet ();

		foreach(var material in materials)
		{
			material.EnableKeyword("_EMISSION");
			material.SetColor("_EmissionColor", activateColor);
			isActive = true;
		}
	}

	void GrabMaterialIfItsNotAvailableYet()
	{
		// With an empty materialIndexes the list stays empty, this check repeats on every call,
		// and no colour is set.
		if(materials.Count == 0)
		{
			foreach(var materialIndex in materialIndexes)
			{
				// Renderer.materials gives this renderer's own instances, so the colour changes
				// affect only this object. An index outside the slot range throws an exception.
				materials.Add(GetComponent<Renderer>().materials[materialIndex]);
			}
		}
	}
}
