/*
 * Counts objects on its Plate. The first object activates the switchables and, if willDeactivate
 * is set, the count returning to zero deactivates them, with a sound played each time. Two named
 * coroutines move the plate between its raised and lowered local positions, and each one stops the
 * other before it starts. emissionSwitch shows the state, inverted when reverse is set, and the
 * indicator colour is cached in Awake and dimmed to 40% while inactive.
 */
using UnityEngine;
using System.Collections;

public class PressurePlate : Trigger
{
	public bool willDeactivate = true;
	public Plate plate;
	public EmissionSwitch emissionSwitch;
	// Used by Level 1 Small concept map
	// When the player gets on a pressure plate the plate should deactivate a small ring in sync with the
	// Circuit track loop to the right of the plate.
	public GameObject willDeactivateIndicator;

	private Vector3 raisedPosition;
	private Vector3 loweredPosition;

	private float movingDistance = 6.5f;

	/// <summary>
	/// Objects entering or leaving while the trigger is inactive are not counted.
	/// </summary>
	private float amountOfThingsOnPlate;

	private Color willDeactivateIndicatorColor;
	private float offColorEmissionMultiplier = 0.4f;

	public void EnterPlateTrigger()
	{
		if (!isActive)
			return;

		amountOfThingsOnPlate++;

		// Only the first object switches the targets and plays the sound.
		if (!hasActivedSwitchables)
		{
			ActivateSwitchables();
			SoundManager.instance.PlaySingle("Pressureplate_in", this.transform.position);
		}
	}

	public void ExitPlateTrigger()
	{
		if (!isActive)
			return;

		amountOfThingsOnPlate--;

		// Worked case: two boxes give a count of 2. The first box leaving makes it 1 and nothing
		// happens; the second leaving makes it 0 and the switchables deactivate.
		if (willDeactivate && amountOfThingsOnPlate == 0)
		{
			DeactivateSwitchables();
			SoundManager.instance.PlaySingle("Pressureplate_out", this.transform.position);
		}
	}

	void Awake()
	{
		// Reading .material creates this renderer's own material instance. Its colour is cached
		// before Start can dim it.
		if (willDeactivateIndicator != null)
			willDeactivateIndicatorColor = willDeactivateIndicator.GetComponent<Renderer>().material.color;
	}

	protected override void Start()
	{
		base.Start();

		raisedPosition = plate.transform.localPosition;
		// Lowered means movingDistance units down in local space.
		loweredPosition = new Vector3(plate.transform.localPosition.x, plate.transform.localPosition.y - movingDistance, plate.transform.localPosition.z);

		// To make the inactive light fade out. Also checks if a indicator light is assigned.
		if (willDeactivateIndicator != null && !willDeactivate)
			willDeactivateIndicator.SetActive(false);

		if (reverse)
			emissionSwitch.Activate();
		else
			emissionSwitch.Deactivate();

		// An inactive plate starts lowered and unlit.
		if (!isActive)
		{
			plate.transform.localPosition = loweredPosition;
			emissionSwitch.Off();

			if (willDeactivateIndicator)
				willDeactivateIndicator.GetComponent<Renderer>().material.SetColor("_EmissionColor", willDeactivateIndicatorColor * offColorEmissionMultiplier);
		}
	}

	public override void Activate()
	{
		base.Activate();
		emissionSwitch.On();

		if (willDeactivateIndicator)
			willDeactivateIndicator.GetComponent<Renderer>().material.SetColor("_EmissionColor", willDeactivateIndicatorColor);

		// Each movement coroutine starts from its fixed end position rather than from the plate's
		// current position.
		StopCoroutine("LowerPlate");
		StartCoroutine("RaisePlate");
	}

	public override void Deactivate()
	{
		// DeactivateSwitchables starts RaisePlate, and the lines below stop it and lower the
		// plate, so this order decides the final position.
		base.Deactivate();
		DeactivateSwitchables();

		emissionSwitch.Off();

		if (willDeactivateIndicator)
			willDeactivateIndicator.GetComponent<Renderer>().material.SetColor("_EmissionColor", willDeactivateIndicatorColor * offColorEmissionMultiplier);

		StopCoroutine("RaisePlate");
		StartCoroutine("LowerPlate");
	}

	/// <summary>
	/// Pressing the plate lowers it.
	/// </summary>
	public override void ActivateSwitchables()
	{
		StopCoroutine("RaisePlate");
		StartCoroutine("LowerPlate");

		if (reverse)
			emissionSwitch.Deactivate();
		else
			emissionSwitch.Activate();

		base.ActivateSwitchables();
	}

	public override void DeactivateSwitchables()
	{
		StopCoroutine("LowerPlate");
		StartCoroutine("RaisePlate");

		if (reverse)
			emissionSwitch.Activate();
		else
			emissionSwitch.Deactivate();

		base.DeactivateSwitchables();
	}

	private IEnumerator LowerPlate()
	{
		// The movement takes about a third of a second, for example about 20 frames at 60 fps.
		var lerp = 0f;
		var timeModifier = 3f;

		while (lerp < 1)
		{
			lerp += Time.deltaTime * timeModifier;

			if (lerp > 1)
				lerp = 1;

			plate.transform.localPosition = Vector3.Lerp(raisedPosition, loweredPosition, lerp);

			yield return null;
		}
	}

	private IEnumerator RaisePlate()
	{
		var lerp = 0f;
		var timeModifier = 3f;

		while (lerp < 1)
		{
			lerp += Time.deltaTime * timeModifier;

			if (lerp > 1)
				lerp = 1;

			plate.transform.localPosition = Vector3.Lerp(loweredPosition, raisedPosition, lerp);

			yield return null;
		}
	}
}
