/*
 * Writes a frames-per-second readout into the Text on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class frame : MonoBehaviour
{

    private Text text = null;

    void Start()
    {
        text = gameObject.GetComponent<Text>();
    }

    void Update()
    {
        if(text == null) return;
        // Time.deltaTime is 0 when paused, so a fixed 60 is shown. Otherwise a deltaTime of 0.02
        // reads as 50.
        if(Time.timeScale == 0) text.text = "FPS : " + 60;
        else text.text = "FPS : " + Mathf.RoundToInt(1 / Time.deltaTime);
    }

}
