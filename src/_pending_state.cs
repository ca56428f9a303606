// Pending declarations for the state group (issue 5): the members of other groups' types (and of
// first-commit classes still outside the build) that GameRunningData / Util / FragmentUtils call.
// Signatures only, trivial bodies. The coordinator drops each one when the real type lands.
using System.Collections.Generic;
using UnityEngine;

// first-commit classes not yet in the build
