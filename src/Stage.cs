/*
 * Activating a stage runs the base activation, then deactivates every wall and activates every
 * spawn and objective in the arrays.
 */
using UnityEngine;

public class Stage : Switchable {

	public Switchable[] walls;
	public Switchable[] spawns;
    public Switchable[] objectives;

	public override void Activate() {
		base.Activate();

		foreach(Switchable s in walls) {
			s.Deactivate();
		}

		foreach(Switchable s in spawns) {
			s.Activate();
		}

        foreach (Switchable s in objectives) {
            s.Activate();
        }
    }


}
