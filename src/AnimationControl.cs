/*
 * Each frame, Update turns two flags into the accel value of the first CarAIControl found at
 * Start. The public methods Gas, GasLos, Rem and RemLos set or clear those flags, so a flag stays
 * in effect until the matching opposite call.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityStandardAssets.Vehicles.Car;

public class AnimationControl : MonoBehaviour
{
    private PanelManager panelManager;

    private CarAIControl carAiControl;
    public GameObject vriendEen;
    public GameObject vriendTwee;
    public GameObject vriendDrie;
    public GameObject vriendVier;
    public GameObject aftellen;
    public bool gasGeven;
    public bool remmen;
    public float acceleration = 0.3f;
    public float resistance = 0.05f;
    public float deceleration = 0.09f;
    public float brakeForce = -0.2f;

    void Start()
    {
        panelManager = FindObjectOfType<PanelManager>();
        carAiControl = FindObjectOfType<CarAIControl>();
    }

    void Update()
    {
        // Throttle wins over braking, but only while aftellen is inactive in the hierarchy. While
        // aftellen is active and remmen is false, accel is held at 0.
        if (gasGeven == true && aftellen.activeInHierarchy == false)
        {
            carAiControl.accel = acceleration;
        }
        else if (remmen == true)
        {
            carAiControl.accel = brakeForce;
        }
        else
        {
            carAiControl.accel = 0.0f;
        }
    }

    public void eindMenuChecker()
    {
        // All four objects must be active to reach panel 3; any inactive one leads to panel 2.
        // Clearing both flags makes Update set accel to 0 from the next frame on.
        if (vriendEen.activeInHierarchy && vriendTwee.activeInHierarchy && vriendDrie.activeInHierarchy && vriendVier.activeInHierarchy)
        {
            panelManager.navigateToPanel(3);
            gasGeven = false;
            remmen = false;
        }
        else
        {
            panelManager.navigateToPanel(2);
            gasGeven = false;
            remmen = false;
        }
    }

    public void Gas()
    {
        gasGeven = true;
    }

    public void GasLos()
    {
        gasGeven = false;
    }

    public void Rem()
    {
        remmen = true;
    }

    public void RemLos()
    {
        remmen = false;
    }
}
