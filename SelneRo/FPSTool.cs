/*
 * Every half second, writes the screen size, the mean of the per-frame rates timeScale/deltaTime
 * and a version string into a UI Text. For example, about 25 frames of 0.02 s at timeScale 1 each
 * add 50, so the text shows FPS:50.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSTool : MonoBehaviour 
{
    public Text fpsText;

    float accum = 0.0f;
    float frames = 0;
    public string version = "1.0";
    float updateInterval = 0.5f;
    float timeleft = 0.5f;

    void Update()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0)
        {
            fpsText.text = "(" + Screen.width + "," + Screen.height + ")" + "FPS:" + accum / frames + " " + version;

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0f;
        }
    }
}
