// Pending declarations for the heroes group (issue 8): the members of other groups' first-commit classes
// that the hero files call, until those files land. Signatures only, trivial bodies.
// The coordinator drops each one when the real type lands. (GameUIControler, Gift, GiftControler and
// GuideUIControler stand in _pending_battle.cs; the members the hero files call are added there.)
using System;
using UnityEngine;
// map (issue 12)
public class QuestTJLUIControler : BaseWin { public void InitData(int levelID, int _Degree = -1) { } }
