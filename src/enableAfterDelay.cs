/*
 * Turns on the assigned Image once enough fixed-update steps have passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class enableAfterDelay : MonoBehaviour {

	public float delay;
	private int delayFrames;
	public Image image;
	void Start () {
		
	}
	
	void FixedUpdate () {
		delayFrames++;
		// With delay 2, the image is enabled on the 120th fixed step.
		if(delayFrames >= delay * 60)
			{
			image.enabled = true;
			}
	}
}
