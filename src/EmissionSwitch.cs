/*
 * Drives the emission colour of one material on the Renderer, chosen by materialIndex: Activate
 * shows activeColor, while Deactivate and On show inactiveColor. Every method fetches the material
 * lazily, so calls made before Start still work.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class EmissionSwitch : Switchable
{
    public int materialIndex;
    public Color activeColor = new Color(0.306f, 1, 0.514f);
    public Color inactiveColor = new Color(1, 0.345f, 0.345f);

    private Material material;
    private float offColorMultiplier = 0.2f;

    /// <summary>
    /// Skips base.Start, so startsActive does not activate this switch by itself.
    /// </summary>
    protected override void Start()
    {
        GrabMaterialIfItsNotAvailableYet();
    }

    public override void Activate()
    {
        base.Activate();
        GrabMaterialIfItsNotAvailableYet();
        material.EnableKeyword("_EMISSION");

        material.SetColor("_EmissionColor", activeColor);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        GrabMaterialIfItsNotAvailableYet();
        material.EnableKeyword("_EMISSION");
        material.SetColor("_EmissionColor", inactiveColor);
    }

    public void Off()
    {
        GrabMaterialIfItsNotAvailableYet();
        material.EnableKeyword("_EMISSION");
        // Every channel, alpha included, is scaled by 0.2, so the default inactive colour (1,
        // 0.345, 0.345, 1) becomes (0.2, 0.069, 0.069, 0.2).
        material.SetColor("_EmissionColor", inactiveColor * offColorMultiplier);
    }

    /// call this if you don't know what state EmissionSwitch is in
    public void On()
    {
        GrabMaterialIfItsNotAvailableYet();
        material.EnableKeyword("_EMISSION");
        material.SetColor("_EmissionColor", inactiveColor);
    }

    void GrabMaterialIfItsNotAvailableYet()
    {
        if (material == null)
        {
            // Renderer.materials returns per-object material instances, so this colour change does
            // not reach other objects that share the asset.
            material = GetComponent<Renderer>().materials[materialIndex];
        }
    }
}
