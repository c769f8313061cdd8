/*
 * Chooses the end screen when the target's first collider first enters this trigger. It shows
 * panel 3 if the ScoreTeller reports a score of 4, and panel 2 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinOrLoseChecker : MonoBehaviour {

    public GameObject vriendEen;
    public GameObject vriendTwee;
    public GameObject vriendDrie;
    public GameObject vriendVier;
    public GameObject target;

    /// <summary>
    /// Never reset in this class, so the end check runs at most once for this component.
    /// </summary>
    private bool hasEntered;

    private ScoreTeller scoreTeller;
    private PanelManager panelManager;

    void Start () {
        scoreTeller = FindObjectOfType<ScoreTeller>();
        panelManager = FindObjectOfType<PanelManager>();
    }

    private void Update()
    {
        
    }

    public void eindMenuChecker() {
        if (scoreTeller.getScore() == 4)
        {
            panelManager.navigateToPanel(3);
        }
        else
        {
            panelManager.navigateToPanel(2);
        }
    }

    
    public void OnTriggerEnter(Collider other)
    {
        if (target.GetComponentInChildren<Collider>() == other && !hasEntered)
        {
            hasEntered = true;
            Debug.Log("End Collision entered");
            eindMenuChecker();
        }
    } 
}
