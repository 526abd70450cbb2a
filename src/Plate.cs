/*
 * Reports objects on this collider to pressurePlate. Each new object starts one Monitor coroutine,
 * which calls EnterPlateTrigger once and later ExitPlateTrigger once. An exit counts only after
 * the object has been out longer than stabilityBuffer and has moved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class Plate : MonoBehaviour
{

	public PressurePlate pressurePlate;
	private List<GameObject> enterList = new List<GameObject> ();
	private List<GameObject> exitList = new List<GameObject> ();
	private float stabilityBuffer = 0.16f;



	void OnTriggerEnter(Collider coll)
	{
		// Coming back before the exit counts cancels it without a second enter call.
		if (exitList.Contains (coll.gameObject))
		{
			exitList.Remove (coll.gameObject);
			enterList.Add (coll.gameObject);
			return;
		}

		if (!enterList.Contains (coll.gameObject))
		{
			enterList.Add (coll.gameObject);
			StartCoroutine ("Monitor", coll.gameObject);
		}

		else return;
	}



	void OnTriggerExit(Collider coll)
	{
		enterList.Remove (coll.gameObject);
		exitList.Add (coll.gameObject);
	}



	private IEnumerator Monitor(GameObject go)
	{
		var obj = go;
		pressurePlate.EnterPlateTrigger();
		var elapsed = 0f;

		var didExit = false;
		Vector3 previousPosition = Vector3.zero;

		// The loop runs while the object is in either list and ends once its exit is reported.
		while (enterList.Contains (obj) || exitList.Contains(obj))
		{
			// An object destroyed or put away (a killed enemy goes back to its pool) sends no exit,
			// so its leaving is reported here.
			if (obj == null || !obj.activeInHierarchy)
			{
				enterList.Remove(obj);
				exitList.Remove(obj);
				pressurePlate.ExitPlateTrigger();
				yield break;
			}

			Vector3 position;
			if (exitList.Contains(obj))
			{
				position = obj.transform.position;
				// elapsed grows only while the object is out and resets when it is back inside.
				elapsed += Time.deltaTime;
				didExit = true;
			}
			else
			{
				position = obj.transform.position;
				previousPosition = position;
				didExit = false;
			}

			if (didExit)
			{
				// Worked case: about 0.16 s after leaving, the exit is reported on the first frame
				// the position differs from the last position seen inside. An object that stays
				// still is not reported.
				if (elapsed > stabilityBuffer)
				{
					if (position != previousPosition)
					{
						pressurePlate.ExitPlateTrigger();
						exitList.Remove(obj);
					}
				}
			}
			else
			{
				elapsed = 0f;
			}

			yield return null;
		}
	}
}
