/*
 * A mask panel that shows one named child and closes itself when a billing result arrives, when a
 * REQUEST_FINISH broadcast arrives, or after more than 6 seconds open.
 */
using UnityEngine;
using Broadcast;


public class LoadingMaskPanel : BaseWin {

    private float currentShowTime;

    /// <summary>
    /// which is the child's name; it defaults to "1".
    /// </summary>
    public void Show(string which = "1") {
        transform.SetChildActive(which);
    }

    public override void AddListener() {
        base.AddListener();
        // Resetting the timer here gives each opening a full 6 seconds before the automatic close.
        currentShowTime = 0;

        PGIAPManager.OnBillingFinished += OnBillingFinished;
        BroadcastMsg.Instance.AddListener(MSG_HUD.REQUEST_FINISH.ToString(), OnRequestFinished);
    }

    public override void RemoveListener() {
        base.RemoveListener();

        // Mirrors every subscription made in AddListener, so a closed panel no longer reacts to
        // billing or request events.
        PGIAPManager.OnBillingFinished -= OnBillingFinished;
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REQUEST_FINISH.ToString(), OnRequestFinished);
    }

    private void OnBillingFinished(BuyData payItem, bool success, string failCode) {
        Debug.Log(name + ">>>> OnBillingFinished");
        CloseOwn();
    }

    private void OnRequestFinished() {
        Debug.Log(name + ">>>> OnRequestFinished");
        CloseOwn();
    }

    void Update() {
        currentShowTime += RealTime.deltaTime;
        if (currentShowTime > 6) {
            currentShowTime = 0;
            CloseOwn();
        }
    }
}
