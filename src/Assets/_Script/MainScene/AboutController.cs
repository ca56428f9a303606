/*
 * At Start, DX mobile builds show TextDx and hide TextOther; every other mobile type gets the
 * reverse.
 */
using UnityEngine;

public class AboutController: MonoBehaviour {

    public Transform TextDx;
    public Transform TextOther;

    private void Start() {
        if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX) {
            TextDx.gameObject.SetActive(true);
            TextOther.gameObject.SetActive(false);
        } else {
            TextDx.gameObject.SetActive(false);
            TextOther.gameObject.SetActive(true);
        }
    }
}
