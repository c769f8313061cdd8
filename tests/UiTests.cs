/*
 * Checks panel navigation, text markers, a camera trigger that opens a panel, scene loading, a
 * delayed image and opening a link, by calling the scripts' public methods after one frame and
 * reading the shown panels, texts and the log. The first frame shows panel 0, and afterwards only
 * the panel the manager activates is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelNavigationTests : SceneTest
{
    private readonly PanelManager panelManager;

    public PanelNavigationTests()
    {
        panelManager = makePanels(7);
        play(1);
    }

    [Fact]
    public void PanelNavigation()
    {
        Assert.Equal(new[] { 0 }, shown(panelManager));
        panelManager.gotoNextPanel();
        panelManager.gotoNextPanel();
        Assert.Equal(new[] { 2 }, shown(panelManager));
        panelManager.gotoPreviousPanel();
        Assert.Equal(new[] { 1 }, shown(panelManager));
        // gotoLastPanel returns to the panel shown before the current one, here 2, not to the
        // final index.
        panelManager.gotoLastPanel();
        Assert.Equal(new[] { 2 }, shown(panelManager));
        panelManager.navigateToPanel(5);
        Assert.Equal(new[] { 5 }, shown(panelManager));
        // Panel 5 shows the marker-lost notice, panel 4 hides it, and panel 1 shows it again.
        Assert.True(panelManager.markerLostNotification.activeInHierarchy);
        panelManager.navigateToPanel(panelManager.panels[4]);
        Assert.Equal(new[] { 4 }, shown(panelManager));
        Assert.False(panelManager.markerLostNotification.activeInHierarchy);
        panelManager.navigateToPanel(panelManager.panels[1]);
        Assert.True(panelManager.markerLostNotification.activeInHierarchy);
        panelManager.disableAllPanels();
        Assert.Empty(shown(panelManager));
    }

    [Fact]
    public void PanelNavigation_warnsAtTheEnds_andKeepsThePanelWithoutATarget()
    {
        panelManager.gotoPreviousPanel();
        // A move past either end leaves the panel as it is and logs a warning instead.
        Assert.Contains("is already at its first panel!", log);
        panelManager.gotoLastPanel();
        Assert.Contains("last panel is the same as current panel.", log);
        panelManager.navigateToPanel(6);
        panelManager.gotoNextPanel();
        Assert.Contains("is already at its last panel!", log);
        // A transform that is not one of the panels and an index beyond the seven panels are both
        // ignored, so panel 6 stays shown.
        panelManager.navigateToPanel(make("Not a panel").transform);
        panelManager.navigateToPanel(11);
        Assert.Equal(new[] { 6 }, shown(panelManager));
        panelManager.markerFound = true;
        // Once markerFound is set, the marker-lost notice stays hidden on panel 1.
        panelManager.navigateToPanel(1);
        Assert.False(panelManager.markerLostNotification.activeInHierarchy);
    }
}

public class TextMarkerTests : SceneTest
{
    [Fact]
    public void TextMarker()
    {
        var text = make("Finish").AddComponent<Text>();
        text.text = "Nog [tijd] seconden, [tijd]!";
        var changeText = text.gameObject.AddComponent<ChangeText>();
        changeText.textMarker = "[tijd]";
        var source = make("Source").AddComponent<Text>();
        source.text = "75";
        play(1);

        // Every occurrence of the marker is replaced; a second change finds no marker left,
        // changes nothing and logs an error.
        changeText.changeText("12");
        Assert.Equal("Nog 12 seconden, 12!", text.text);
        changeText.changeText("13");
        Assert.Equal("Nog 12 seconden, 12!", text.text);
        Assert.Contains("Error: TextMarker: \"[tijd]\" not found!", log);
        // resetText restores the original template, and changeText also accepts a Text and copies
        // its text, here 75.
        changeText.resetText();
        changeText.changeText(source);
        Assert.Equal("Nog 75 seconden, 75!", text.text);
        changeText.resetText();
        Assert.Equal("Nog [tijd] seconden, [tijd]!", text.text);
    }
}

public class ImageTrigger360Tests : SceneTest
{
    [Fact]
    public void ImageTrigger360()
    {
        var panelManager = makePanels(7);
        var arCamera = make("ARCamera");
        var cameraCollider = make("Lens", arCamera).AddComponent<Collider>();
        var opener = make("Cube").AddComponent<GyroImageOpener>();
        opener.arcamera = arCamera;
        play(1);

        // A collider that is not under the AR camera opens nothing, while the camera's child
        // collider opens panel 6.
        opener.OnTriggerEnter(make("Car").AddComponent<Collider>());
        Assert.Equal(new[] { 0 }, shown(panelManager));
        opener.OnTriggerEnter(cameraCollider);
        Assert.Equal(new[] { 6 }, shown(panelManager));
        panelManager.navigateToPanel(0);
        // While the camera stays inside, another enter does nothing; only after an exit does a new
        // enter open panel 6 again.
        opener.OnTriggerEnter(cameraCollider);
        Assert.Equal(new[] { 0 }, shown(panelManager));
        opener.OnTriggerExit(cameraCollider);
        opener.OnTriggerEnter(cameraCollider);
        Assert.Equal(new[] { 6 }, shown(panelManager));
    }
}

public class SceneLoadTests : SceneTest
{
    [Fact]
    public void SceneLoad()
    {
        var loadMain = make("Loader").AddComponent<LoadMain>();
        loadMain.sceneName = "02 Race";
        play(1);

        loadMain.loadScene();
        // Loading logs the scene name in single mode, which replaces the current scene.
        Assert.Contains("LoadSceneAsync: 02 Race (Single)", log);
    }
}

public class DelayedImageTests : SceneTest
{
    [Fact]
    public void DelayedImage()
    {
        var image = make("Hint").AddComponent<Image>();
        image.enabled = false;
        var delayed = make("Delay").AddComponent<enableAfterDelay>();
        (delayed.delay, delayed.image) = (1f, image);

        // The image stays hidden through 59 quarter-second frames and is enabled on the 60th, at
        // 15 seconds of play.
        play(59);
        Assert.False(image.enabled);
        play(1);
        Assert.True(image.enabled);
    }
}

public class OpenALinkTests : SceneTest
{
    [Fact]
    public void OpenALink()
    {
        var link = make("Link").AddComponent<openURL>();
        play(1);

        // Opening logs the exact address passed in, query string included.
        link.open("https://example.org/help?lang=nl&page=2");
        Assert.Contains("OpenURL: https://example.org/help?lang=nl&page=2\n", log);
    }
}
