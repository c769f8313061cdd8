using UnityEngine;

public class LookAtTarget : MonoBehaviour {

	public Transform target;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Aims at world height zero, so this stays level only when placed at y zero.
		var pos = new Vector3 (target.position.x, 0f, target.position.z);
		transform.LookAt (pos);
	}
}
