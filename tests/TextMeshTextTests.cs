/*
 * Fits a padded four-word string into a 10-by-10 label and returns the text that reaches the
 * TextMesh, once with wrapping and once with truncation.
 */
using UnityEngine;
using Xunit;

public class TextMeshTextTests
{
    static string Fit(bool wrap, bool truncate)
    {
        var gameObject = new GameObject("Label");
        // Stays inactive until every limit is set, so the component starts with them.
        gameObject.SetActive(false);
        var textMesh = gameObject.AddComponent<TextMesh>();
        var text = gameObject.AddComponent<TextMeshText>();
        text.textMesh = textMesh;
        text.wrap = wrap;
        text.truncate = truncate;
        text.maxWidth = text.maxHeight = 10;
        text.minSize = 0.8f;
        text.maxSize = 1;
        gameObject.SetActive(true);
        text.Text = " aaaa bbbb cccc dddd ";
        Object.Destroy(gameObject);
        return textMesh.text;
    }

    [Fact]
    public void LongTextWrapsAtASpace()
    {
        Assert.Equal("aaaa bbbb\ncccc dddd", Fit(wrap: true, truncate: false));
    }

    [Fact]
    public void LongTextIsCutWithAnEllipsis()
    {
        Assert.Equal("aaaa bbbb...", Fit(wrap: false, truncate: true));
    }
}
