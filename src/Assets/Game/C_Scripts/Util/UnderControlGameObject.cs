/*
 * Shows or hides a root object by checking a mobile-type filter and a specific-function flag
 * against the Show setting. It re-checks when enabled and whenever the
 * SPECIFICFUNTION_CONN_SUCCESS message is broadcast. The listener is added on enable and released
 * on disable, so refreshes only happen while this component is active.
 */
using UnityEngine;
using Broadcast;

    public class UnderControlGameObject : MonoBehaviour
    {
        public GameObject Root;

        public PGIAPManager.Mobile_Type onlyThisMobileTypeShow;

        public QYSpecificFunction onlyThisFuncTrueShow;

        public bool Show= true;

        void OnEnable() {
            BroadcastMsg.Instance.AddListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), Refresh);
            // Root must be resolved before Refresh runs, since Refresh calls SetActive on it.
            if (Root==null)
            {
                Root = this.gameObject;
            }
            Refresh();
        }

        void OnDisable() {
            BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), Refresh);
        }

        void Refresh() {
            bool result = Show;

            // A filter set to NONE is skipped; a failing filter flips the result to the inverse of
            // Show, e.g. Show false with a mismatched type makes Root active.
            if (onlyThisMobileTypeShow==PGIAPManager.Mobile_Type.NONE)
            {
            }
            else if (onlyThisMobileTypeShow!= PGIAPManager.sharedInstance.MobileType)
            {
                result = !Show;
            }

            if (onlyThisFuncTrueShow == QYSpecificFunction.NONE)
            {
            }
            else if (!SpecificFunction.Instance.getSpecificFunction(onlyThisFuncTrueShow))
            {
                result = !Show;
            }

            Root.SetActive(result);
        }
    }
