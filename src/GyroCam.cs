/*
 * Rotates this object from the device gyroscope, or sends enableMouseLook to this GameObject when
 * no gyroscope is reported.
 */
using UnityEngine;


public class GyroCam : MonoBehaviour
{
	public GameObject rotationFix;

	bool gyroSupported;
    private bool rotFixAan;
    Gyroscope gyro;
	Quaternion rotFix;

    void Start()
    {
        // A new camParent is placed between this object and its old parent at the same world
        // position. Because of that, the gyroscope rotation written to localRotation is measured
        // against camParent.
        var oldParent = transform.parent;
        var camParent = new GameObject("camParent");
        camParent.transform.position = transform.position;
        transform.parent = camParent.transform;
        camParent.transform.parent = oldParent;

        gyroSupported = SystemInfo.supportsGyroscope; //is deze device gyro compatible
        Debug.Log("Orientation:" + Screen.orientation);
        if (gyroSupported)
        {
            gyro = Input.gyro;
            gyro.enabled = true;
            Debug.Log("Gyroscope found & enabled.");
            camParent.transform.eulerAngles = Vector3.zero;
            // rotFix is a half turn about the z axis, applied after the gyroscope attitude every
            // frame.
            rotFix = new Quaternion(0, 0, 1, 0);
        }
        else
        {
            Debug.LogWarning("No gyroscope found on this device!");
            SendMessage("enableMouseLook", SendMessageOptions.DontRequireReceiver);
        }
    }

	void Update()
	{
		if (gyroSupported)
		{
		    transform.localRotation = gyro.attitude * rotFix;
		    // rotFixAan makes rotationFix get activated on the first gyro frame only.
		    if (!rotFixAan)
		    {
                rotationFix.SetActive(true);
                rotFixAan = true;    
            }
            

		}
	}
}
