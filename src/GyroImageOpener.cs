using UnityEngine;

/// <summary>
/// GyroImageOpener is meant as a trigger for the 360Image mode, which starts withing the bounds of the Cube
/// </summary>
public class GyroImageOpener : MonoBehaviour
{
    public GameObject arcamera;
    private PanelManager panelManager;
    public bool hasEntered;

    // Use this for initialization
    void Start()
    {
        panelManager = FindObjectOfType<PanelManager>();
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Method is the trigger it bassicly check if the trigger within the game object is the same as the ArCamera, if true it will go to panel 7 where the 360Image starts
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerEnter(Collider other)
    {
        // Only the first collider under arcamera counts. hasEntered blocks repeated navigation
        // until that collider leaves. Index 6 is the seventh entry in PanelManager.panels.
        if (arcamera.GetComponentInChildren<Collider>() == other && !hasEntered)
        {
            hasEntered = true;
            panelManager.navigateToPanel(6);
        }
    }

    /// <summary>
    /// Method will bassicly check if the Arcamera has already exited the trigger if this is done it'll allow the user to reenter the 360Image mode
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerExit(Collider other)
    {
        if (arcamera.GetComponentInChildren<Collider>() == other)
        {
            hasEntered = false;
        }
    }
}
