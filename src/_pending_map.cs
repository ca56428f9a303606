// Pending declarations for the map group (issue 12): members of other groups' first-commit classes that
// the map/quest/endless files call, until those files land. Signatures with trivial bodies; the
// coordinator drops each one when the real type lands.
using System;
using System.Collections.Generic;
using UnityEngine;

// shop (issue 10)
public class ShopBoxItem : MonoBehaviour { public virtual void InitData(ShopData shopData, Action buyCallback = null, Action closeCallback = null) { } }
