/*
 * Shows the iOS or the Android variant of a buy button and returns the one shown. The iOS variant
 * is used only on iOS with a non-empty iosText.
 */
using UnityEngine;

public class IOSBuyButton : MonoBehaviour {

    public GameObject ios;
    public GameObject android;

    public GameObject Show(string iosText, string androidText)
    {
        if (PGIAPManager.sharedInstance.MobileType != PGIAPManager.Mobile_Type.IOS || string.IsNullOrEmpty(iosText))
        {
            ios.SetActive(false);
            android.SetActive(true);
            var labels = android.GetComponentsInChildren<UILabel>();
            if (labels != null)
            {
                foreach (var label in labels)
                {
                    label.text = androidText;
                }
            }
            return android;
        }
        ios.SetActive(true);
        android.SetActive(false);
        // On the iOS path, only the first label found gets the text.
        if (ios.GetComponentInChildren<UILabel>() != null)
        {
            ios.GetComponentInChildren<UILabel>().text = iosText;
        }
        return ios;
    }
}
