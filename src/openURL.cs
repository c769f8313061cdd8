using UnityEngine;

public class openURL : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
    /// <summary>
    /// The url is passed to the platform exactly as given.
    /// </summary>
    public void open(string url) {
        Application.OpenURL(url);
    }
}
