/*
 * Toggles the Animator between its live and playback modes from one on-screen button. OnGUI flips
 * isPause and then Pause applies it, calling StopPlayback when the flag is true and StartPlayback
 * when it is false.
 */
using UnityEngine;

public class AnimatorIKTest : MonoBehaviour {

    public Animator avatar;
    public Transform bodyObj;
    public Transform lookAtObj;
    public bool ikActive = true;
    public bool isPause = false;
    
    public float leftFootWeightPosition = 1;
    public float leftFootWeightRotation = 1;
    public float rightFootWeightPosition = 1;
    public float rightFootWeightRotation = 1;
    public float leftHandWeightPosition = 1;
    public float leftHandWeightRotation = 1;
    public float rightHandWeightPosition = 1;
    public float rightHandWeightRotation = 1;
    public float lookAtWeight = 1;
    public float headWeight = 1;
    public float bodyWeight = 1;
    public float clampWeight = 1;

	// Use this for initialization
	void Start () {
        // Overwrites any Animator assigned in the Inspector, so the component must sit on the same
        // object as its Animator or Pause will hit a null reference.
        avatar = GetComponent<Animator>();
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 30), "Click"))
        {
            // The flag is flipped before Pause reads it, so the first click from the default false
            // calls StopPlayback and the second calls StartPlayback.
            isPause = !isPause;
            Pause();
        }
    }

    public void Pause()
    {
        if (isPause)
        {
            avatar.StopPlayback();
        }
        else
        {
            avatar.StartPlayback();
        }
    }
}
