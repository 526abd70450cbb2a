/*
 * Base for all triggers. Targets are held either in a plain list that uses the trigger-wide
 * reverse or in an advanced list with a reverse flag per target, and advanced selects which list
 * is used. The switch methods route through helpers that swap Activate and Deactivate when
 * reversed, and they keep hasActivedSwitchables current. Subclasses override these methods to add
 * delays or visuals and then call the base versions.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Trigger : Switchable
{
	[System.Serializable]
	public class SwitchableSettings
	{
		public Switchable switchable;
		public bool reverse;
	}

	public bool advanced;
	public bool hasActivedSwitchables;
	public bool reverse;

	public List<Switchable> switchables = new List<Switchable>();
	public List<SwitchableSettings> advancedSwitchables = new List<SwitchableSettings>();

	protected override void Start()
	{
		base.Start();

		// Start deactivated in case we want to start active.
		if (isActive)
			ForceDeactivateSwitchables();
	}

	public virtual void ActivateSwitchables()
	{
		// Worked case: a second activation in a row returns here. This is why some subclasses
		// clear the flag to allow repeats.
		if (hasActivedSwitchables)
			return;

		if (!advanced)
		{
			foreach (var switchable in switchables)
			{
				if (switchable == null)
					continue;

				ActivateSwitchable(switchable, reverse);
			}
		}
		else
		{
			foreach (var item in advancedSwitchables)
			{
				if (item.switchable == null)
					continue;

				ActivateSwitchable(item.switchable, item.reverse);
			}
		}

		hasActivedSwitchables = true;
	}

	/// <summary>
	/// Unlike activation, deactivation has no guard and always reaches every target.
	/// </summary>
	public virtual void DeactivateSwitchables()
	{
		if (!advanced)
		{
			foreach (var switchable in switchables)
			{
				if (switchable == null)
					continue;

				DeactivateSwitchable(switchable, reverse);
			}
		}
		else
		{
			foreach (var item in advancedSwitchables)
			{
				if (item.switchable == null)
					continue;

				DeactivateSwitchable(item.switchable, item.reverse);
			}
		}

		hasActivedSwitchables = false;
	}

	/// <summary>
	/// Only the plain list is toggled, with reverse ignored, and the flag flips whatever the
	/// targets were.
	/// </summary>
	public virtual void ToggleSwitchables()
	{
		foreach (var switchable in switchables)
		{
			if (switchable == null)
				continue;

			switchable.Toggle();
		}

		hasActivedSwitchables = !hasActivedSwitchables;
	}

	private void ActivateSwitchable(Switchable switchable, bool reverse)
	{
		if (switchable == null)
			return;

		if (reverse)
			switchable.Deactivate();
		else
			switchable.Activate();
	}

	private void DeactivateSwitchable(Switchable switchable, bool reverse)
	{
		if (switchable == null)
			return;

		if (reverse)
			switchable.Activate();
		else
			switchable.Deactivate();
	}

	/// <summary>
	/// startsActive is cleared in both lists before the deactivate goes out through the list that
	/// advanced selects.
	/// </summary>
	private void ForceDeactivateSwitchables()
	{
		foreach (var switchable in switchables)
		{
			if (switchable == null)
				continue;

			switchable.startsActive = false;
		}

		foreach (var item in advancedSwitchables)
		{
			if (item.switchable != null)
				item.switchable.startsActive = false;
		}

		DeactivateSwitchables();
	}
}
