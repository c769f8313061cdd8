using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The stand-in engine keeps its clock and scene in statics.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host's part as the example does: an empty scene built under an inactive root, frames of a quarter
/// second, and what the scripts print.
/// </summary>
public abstract class SceneTest
{
    private readonly StringWriter output = new StringWriter();
    private readonly GameObject root;

    protected SceneTest()
    {
        Host.Reset();
        Console.SetOut(output);
        root = new GameObject("Scene");
        root.SetActive(false);
    }

    protected string log => output.ToString();

    protected GameObject make(string name, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = (parent ?? root).transform;
        return gameObject;
    }

    protected void play(int frames)
    {
        root.SetActive(true);
        for (var i = 0; i < frames; i++)
            Host.Step(0.25f);
    }

    protected PanelManager makePanels(int count)
    {
        var canvas = make("Canvas");
        var panelManager = canvas.AddComponent<PanelManager>();
        panelManager.panels = Enumerable.Range(0, count).Select(index => make("Panel " + index, canvas).transform).ToArray();
        panelManager.markerLostNotification = make("Marker lost", canvas);
        return panelManager;
    }

    protected static int[] shown(PanelManager panelManager) =>
        Enumerable.Range(0, panelManager.panels.Length).Where(index => panelManager.panels[index].gameObject.activeInHierarchy).ToArray();
}
