/*
 * Flickers a light by sampling Perlin noise along time and mapping it between the minimum and
 * maximum intensity.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class FlickeringLight : MonoBehaviour {
	public float minIntensity;
	public float maxIntensity;
	public float flickerSpeed;

	private float random;
	private Light lightToFlicker;

	private void Start()
	{
		// A random row in the noise field keeps lights that share a speed out of step.
		this.random = UnityEngine.Random.Range(0f, 65535f);
		this.lightToFlicker = GetComponent<Light>();
	}

	private void Update()
	{
		float noise = Mathf.PerlinNoise(this.random, Time.time * this.flickerSpeed);
		this.lightToFlicker.intensity = Mathf.Lerp(this.minIntensity, this.maxIntensity, noise);
	}
}
