// Pending declarations for the start group (issue 7): the members of other groups' types that the start and
// main-hub files call, signatures with trivial bodies. The coordinator drops each one when the real type lands.
using System;
using System.Collections.Generic;
using UnityEngine;
// map (issue 12)
public class MapTJLUIControler : BaseWin { public MainButton[] mainButs; }
