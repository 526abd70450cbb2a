/*
 * Each frame, shades the image darker while this object is the selected UI element, lighter
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISelected : MonoBehaviour {
	
	public Image image;

	void Update () {
		if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == this.gameObject) 
		{
			// Color takes 0–1 channels, so dividing by 255 maps 218 to about 0.855.
			image.color = new Color (218, 218, 218, 255)/255;
		} else {
			image.color = new Color (238, 238, 238, 255)/255;
		}
	}
}
