/*
 * Fits a TextMesh into a maxWidth by maxHeight box. Setting Text trims the string and scales
 * characterSize within minSize and maxSize. If the text still overflows sideways, it tries a line
 * break and otherwise cuts the text with an ellipsis. Enabling reapplies the serialized text.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TextMeshText : MonoBehaviour
{
    [Header("Settings")]
    public bool truncate;
    public bool wrap;
    public float maxSize;
    public float minSize;
    public float maxWidth;
    public float maxHeight;
    [Header("References")]
    public TextMesh textMesh;
    [Multiline, SerializeField]
    private string _text;
    public string Text {
        get {
            return _text;
        }
        set {
            _text = string.IsNullOrEmpty(value) ? string.Empty : value.Trim();
            textMesh.text = _text;
            UpdateText();
        }

    }

    private Renderer renderer;
    private Vector2 Size
    {
        get
        {
            Bounds bounds = renderer.bounds;
            Vector3 scale = transform.lossyScale;
            // Ratio of rendered size to box size, where 1 is an exact fit; a limit of 0 gives 0 on
            // that axis. For example, a width of 6 in a box of 4 at scale 1 gives 1.5.
            return new Vector2(
                maxWidth > 0 ? bounds.size.x / (this.maxWidth * scale.x) : 0,
                maxHeight > 0 ? bounds.size.y / (this.maxHeight * scale.y) : 0
            );
        }
    }
 

    private bool Truncate()
    {
        string ellipsis = "...";
        string text = textMesh.text;
        Vector2 size = Size;
        // Drops one character per pass and remeasures until the width ratio is at most 1 or no
        // characters remain.
        for (int i = text.Length; i > 0 && size.x > 1; size = Size)
        {
            textMesh.text = text.Remove(i = i - 1) + ellipsis;
        }
        return textMesh.text != text;
    }

    private bool Wrap()
    {
        string text = textMesh.text;
        Vector2 size = Size;
        int last = text.LastIndexOf('\n') + 1;
        int space = text.IndexOf(' ', last);
        // Breaks only when there is vertical room and the last line has a space; a trial trailing
        // newline checks that one more line still fits.
        if (size.y < 1 && space > -1)
        {
            textMesh.text = text + '\n';
            size = Size;
            if (size.y <= 1)
            {
                int optimal = -1;
                float max = 0;
                // Measures the last line up to each space in turn and keeps the widest cut that
                // fits; the first cut that overflows ends the search.
                while (space > -1)
                {
                    textMesh.text = text.Substring(last, space + 1 - last);
                    size = Size;
                    if (size.x <= 1)
                    {
                        if (size.x > max)
                        {
                            optimal = space;
                            max = size.x;
                        }
                    }
                    else
                    {
                        break;
                    }
                    space = text.IndexOf(' ', space + 1);
                }
                if (optimal > -1)
                {
                    textMesh.text = UnityExtensions.Replace(text, optimal, '\n');
                }
                else
                {
                    textMesh.text = text;
                }
            }
            else
            {
                textMesh.text = text;
            }
        }
        return textMesh.text != text;
    }

    private void UpdateText()
    {
        renderer = textMesh.GetComponent<Renderer>();
        Vector2 size = Size;
        float sizeFactor = Mathf.Max(size.x, size.y);
        // Divides by the larger ratio, so an overflow of 1.5 shrinks characterSize by a third;
        // when both ratios are 0, maxSize is used.
        textMesh.characterSize = Mathf.Clamp(sizeFactor > 0 ? textMesh.characterSize / sizeFactor : maxSize, minSize, maxSize);
        size = Size;
        if (size.x > 1)
        {
            if (this.wrap && this.Wrap())
            {
                // Reruns sizing on the broken text, which may allow another break.
                UpdateText();
                return;
            }
            if (this.truncate && this.Truncate())
            {
                return;
            }
        }
    }
    private void OnEnable()
    {
        Text = Text;
    }
}
