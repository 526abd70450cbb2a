using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Credit line with a header beside body text; both child objects need a Text component.
/// </summary>
public class CreditLineInstanceTwoColumns : CreditLineInstance {

    public GameObject header;
    public GameObject text;

    // Called when visual data has to be set
    public override void setVisual(string data, string data2) {
        // data is the header
        // data2 is the text                                  
        header.GetComponent<Text>().text = data;
        text.GetComponent<Text>().text = data2;
    }

    // Called when this line needs to fade in
    public override void fadeIn(float time) {
        
        // Both columns fade with the same time so they stay in step.
        header.GetComponent<Text>().CrossFadeAlpha(1,time,false);
        text.GetComponent<Text>().CrossFadeAlpha(1, time, false);
    }

    // Called when this line needs to fade out
    public override void fadeOut(float time) {
        // Both columns fade out together so neither lingers on its own.
        header.GetComponent<Text>().CrossFadeAlpha(0, time, false);
        text.GetComponent<Text>().CrossFadeAlpha(0, time, false);
    }
}
