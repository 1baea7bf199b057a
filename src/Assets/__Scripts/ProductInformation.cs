/*
 * Shows the application's product name in the linked Text each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductInformation : MonoBehaviour
{
    #region Fields
    public Text text;
    #endregion
    #region Unity
    void OnEnable()
    {
        text.text = Application.productName;
    }
    #endregion
}
