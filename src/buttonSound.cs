/*
 * Plays a hover sound and a click sound for a UI element through one shared audio source, which
 * Start finds by name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class buttonSound : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
{
	public AudioSource audioSource;
	public AudioClip onHover;
	public AudioClip onClick;

	void Start()
	{
		audioSource = GameObject.Find("AudioSource").GetComponent<AudioSource>();
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// Changing the clip on the shared source cuts off whichever sound it was playing.
		if (audioSource.clip != onHover)
		{
			audioSource.clip = onHover;
		}
		audioSource.Play();		
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (audioSource.clip != onClick)
		{
			audioSource.clip = onClick;
		}
		audioSource.Play();
	}
}
