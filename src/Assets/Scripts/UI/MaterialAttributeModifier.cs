/*
 * Copies propertyValue into the material float named propertyName on every frame.
 */
using UnityEngine;

public class MaterialAttributeModifier : MonoBehaviour
{
  public Material material;
  public float propertyValue;
  public string propertyName;

  void Update()
  {
    material.SetFloat( propertyName, propertyValue );
  }
}
