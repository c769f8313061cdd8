/*
 * Replaces a marker substring in the sibling Text component and can restore the text it had when
 * first read. The textObject getter runs the lookup lazily, so a call that arrives before Awake
 * still initialises it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeText : MonoBehaviour
{
    [Tooltip("This unique text marker will be replaced.")]
    public string textMarker;

    private Text textObject { get { initIfRequired(); return _textObject; } set { _textObject = textObject; } }

    private string origText;

    private bool isInitialized = false;

    private Text _textObject;

    void Awake()
    {
        initIfRequired();
    }

    /// <summary>
    /// Initialisation only completes once a Text component is found. Until then isInitialized stays
    /// false, and every later access retries the lookup and logs again.
    /// </summary>
    private void initIfRequired()
    {
        if (!isInitialized)
        {
            _textObject = GetComponent<Text>();
            if (_textObject)
            {
                isInitialized = true;
                // origText is captured once, so resetText returns to the text present at first
                // initialisation.
                origText = _textObject.text;
            }
            else
            {
                Debug.LogError("No Text component not found on GameObject \"" + this.name + "\"!");
            }
            if (textMarker == string.Empty)
            {
                Debug.LogError("Text Marker is empty!");
            }
        }
    }

    /// <summary>
    /// Replace the text.
    /// </summary>
    /// <param name="newText"></param>
    public void changeText(string newText)
    {
        var text = textObject.text;
        if (text.IndexOf(textMarker) >= 0)
        {
            // Replace swaps every occurrence, so the marker is gone afterwards and a second call
            // logs the not-found error until resetText restores it. For example, "Score: #" with
            // marker "#" and "5" becomes "Score: 5".
            textObject.text = text.Replace(textMarker, newText);
        }
        else
        {
            Debug.LogError("TextMarker: \"" + textMarker + "\" not found!");
        }
    }

    /// <summary>
    /// Replace the text with another text.
    /// </summary>
    /// <param name="srcTextObject"></param>
    public void changeText(Text srcTextObject)
    {
        var text = textObject.text;
        if (text.IndexOf(textMarker) >= 0)
        {
            textObject.text = text.Replace(textMarker, srcTextObject.text);
        }
        else
        {
            Debug.LogError("TextMarker: \"" + textMarker + "\" not found!");
        }
    }

    /// <summary>
    /// Reset text to default.
    /// </summary>
    public void resetText()
    {
        textObject.text = origText;
    }
}
