/*
 * Keeps one entry of panels active and tracks the current index and a single remembered previous
 * index. Navigation either steps by one, jumps to an index or transform, or returns to the
 * remembered index. Only the jump methods also show or hide markerLostNotification. Because the
 * history is a single value that gotoLastPanel does not update, it holds just one step back.
 */
using UnityEngine;
using Vuforia;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Manages navigation flow between activation of panels.
/// </summary>
public class PanelManager : MonoBehaviour
{
    /// <summary>
    /// Applied in Start, after OnEnable has already shown panel 0.
    /// </summary>
    [Tooltip("The panel index that will be enabled on start.")]
    public int debugStartingPanel;

    public Transform[] panels;

    public int currentPanelIndex { get; private set; }

    /// <summary>
    /// Starts at 0, and is overwritten on each step or jump.
    /// </summary>
    private int lastPanelIndex;

    public bool markerFound;
    public GameObject markerLostNotification;

    void Start()
    {
        if(panels.Length == 0)
        {
            Debug.LogErrorFormat(this, "No panels in \"{0}\"!", name);
        }
        // On first activation OnEnable runs before Start and shows panel 0, so it runs again for
        // another starting panel.
        if(currentPanelIndex != debugStartingPanel)
        {
            currentPanelIndex = debugStartingPanel;
            OnEnable();
        }
    }

    void OnEnable()
    {
        /*
        * Check if any panel is not set or NULL.
        */
        for(int i = 0; i < panels.Length; i++)
        {
            // Null entries are skipped and reported with a 1-based number; for example, slot 0 is
            // logged as Panel 1.
            if (panels[i])
            {
                if (i == currentPanelIndex)
                {
                    panels[i].gameObject.SetActive(true);
                }
                else
                {
                    panels[i].gameObject.SetActive(false);
                }
            }
            else
            {
                Debug.LogErrorFormat(this, "Panel {0} in \"{1}\" is empty!", i + 1, name);
            }
        }

        Debug.LogFormat(this, "\"{0}\" is enabled, activating panel: \"{1}\" [ID:{2}]", name, panels[currentPanelIndex].name, currentPanelIndex);
    }

    /// <summary>
    /// Navigates to next panel if any.
    /// </summary>
    public void gotoNextPanel()
    {
        // With 5 panels the indices run 0 to 4. At index 4 only the warning is logged and
        // lastPanelIndex is unchanged.
        if (currentPanelIndex < (panels.Length - 1))
        {
            lastPanelIndex = currentPanelIndex;
            panels[currentPanelIndex].gameObject.SetActive(false);
            currentPanelIndex++;
            panels[currentPanelIndex].gameObject.SetActive(true);

            Debug.LogFormat(this, "\"{0}\" is navigating to its next panel: \"{1}\" [ID:{2}]", name, panels[currentPanelIndex].name, currentPanelIndex);
        }
        else
        {
            Debug.LogWarningFormat(this, "\"{0}\" is already at its last panel!", name);
        }
    }

    /// <summary>
    /// Navigates to previous panel if any.
    /// </summary>
    public void gotoPreviousPanel()
    {
        if (currentPanelIndex > 0)
        {
            lastPanelIndex = currentPanelIndex;
            panels[currentPanelIndex].gameObject.SetActive(false);
            currentPanelIndex--;
            panels[currentPanelIndex].gameObject.SetActive(true);

            Debug.LogFormat(this, "\"{0}\" is navigating to its previous panel: \"{1}\" [ID:{2}]", name, panels[currentPanelIndex].name, currentPanelIndex);
        }
        else
        {
            Debug.LogWarningFormat(this, "\"{0}\" is already at its first panel!", name);
        }
    }

    /// <summary>
    /// Navigates to previous panel in history if any.
    /// </summary>
    public void gotoLastPanel()
    {
        // After one return both indices are equal. For example, going from 2 to 3 and then back to
        // 2 leaves a second call here only logging the warning.
        if (currentPanelIndex != lastPanelIndex)
        {
            currentPanelIndex = lastPanelIndex;

            // Every panel is reset, not just the two involved, so any panel activated elsewhere is
            // turned off.
            for (int i = 0; i < panels.Length; i++)
            {
                if (i == currentPanelIndex)
                {
                    panels[i].gameObject.SetActive(true);
                }
                else
                {
                    panels[i].gameObject.SetActive(false);
                }
            }
            Debug.LogFormat(this, "\"{0}\" is navigating backwards in its history to panel: \"{1}\" [ID:{2}]", name, panels[currentPanelIndex].name, currentPanelIndex);
        }
        else
        {
            Debug.LogWarningFormat(this, "\"{0}\" last panel is the same as current panel.", name);
        }
    }

    /// <summary>
    /// Gets the index value of current panel.
    /// </summary>
    /// <returns>Current panel.</returns>
    public int getCurrentPanelIndex()
    {
        return currentPanelIndex;
    }

    /// <summary>
    /// Gets the last panel.
    /// </summary>
    /// <returns>Last panels.</returns>
    public int getPreviousPanelIndex()
    {
        return lastPanelIndex;
    }

    /// <summary>
    /// Navigates to a specific panel using its GameObject's transform property.
    /// </summary>
    /// <param name="panel"></param>
    public void navigateToPanel(Transform panel)
    {
        // When no entry equals panel, both indices stay unchanged, every panel is deactivated and
        // then the current one is turned back on.
        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i] == panel)
            {
                lastPanelIndex = currentPanelIndex;
                currentPanelIndex = i;
            }
            else
            {
                panels[i].gameObject.SetActive(false);
            }
        }

        panels[currentPanelIndex].gameObject.SetActive(true);

        // Only indices 1 and 5 show markerLostNotification, and only while markerFound is false;
        // every other jump hides it.
        if ((currentPanelIndex == 1 || currentPanelIndex == 5) && !markerFound)
        {
            markerLostNotification.SetActive(true);
        }
        else
        {
            markerLostNotification.SetActive(false);
        }

        Debug.LogFormat(this, "\"{0}\" is navigating to panel: \"{1}\" [ID:{2}]", name, panels[currentPanelIndex].name, currentPanelIndex);
    }

    public void navigateToPanel(int index)
    {
        // An out-of-range index matches nothing and keeps the current panel. Jumping to the
        // current index sets lastPanelIndex equal to it, so a following gotoLastPanel only warns.
        for (int i = 0; i < panels.Length; i++)
        {
            if (i == index)
            {
                lastPanelIndex = currentPanelIndex;
                currentPanelIndex = i;
            }
            else
            {
                panels[i].gameObject.SetActive(false);
            }
        }

        panels[currentPanelIndex].gameObject.SetActive(true);

        if ((currentPanelIndex == 1 || currentPanelIndex == 5) && !markerFound)
        {
            markerLostNotification.SetActive(true);
        }
        else
        {
            markerLostNotification.SetActive(false);
        }

        Debug.LogFormat(this, "\"{0}\" is navigating to panel: \"{1}\" [ID:{2}]", name, panels[currentPanelIndex].name, currentPanelIndex);
    }

    /// <summary>
    /// Disables all panels.
    /// </summary>
    public void disableAllPanels()
    {
        foreach (Transform panel in panels)
        {
            panel.gameObject.SetActive(false);
        }

        // Both indices return to 0 without activating anything, so a later gotoNextPanel activates
        // index 1 while panel 0 stays hidden.
        currentPanelIndex = 0;
        lastPanelIndex = 0;

        Debug.LogFormat(this, "Disabled all panels of \"{0}\".", name);
    }
}
