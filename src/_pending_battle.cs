// Pending declarations for the battle group (issue 13): the members the battle files call of first-commit
// classes that do not compile yet (guide: issue 15; gifts: issue 10; battle results: issue 14; the Level
// scene's controller: issue 7). Signatures only, trivial bodies; the
// coordinator drops each one when the real type lands.
using System.Collections.Generic;
using UnityEngine;

public class BattleStatsPanelController : BaseWin
{
    public void Show() { }
}

