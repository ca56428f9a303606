/*
 * On each activation, re-enables every listed tween and rewinds it so it replays from its start.
 */
using UnityEngine;
using System.Collections.Generic;

	public class TweenEnableActive : MonoBehaviour
	{
		public List<UITweener> tweens = new List<UITweener>();

		void OnEnable() {
			foreach (UITweener item in tweens)
			{
				item.enabled = true;
				item.ResetToBeginning ();
            }
		}
	}
