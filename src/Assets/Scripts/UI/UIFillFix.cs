/*
 * On enable, stretches this RectTransform to fill its parent exactly, with anchors at the corners
 * and zero offsets.
 */
using UnityEngine;

public class UIFillFix : MonoBehaviour
{
  void OnEnable()
  {
    RectTransform rectTransform = GetComponent<RectTransform>();

    rectTransform.anchorMax = Vector2.one;
    rectTransform.anchorMin = Vector2.zero;
    rectTransform.offsetMax = Vector2.zero;
    rectTransform.offsetMin = Vector2.zero;
  }
}
