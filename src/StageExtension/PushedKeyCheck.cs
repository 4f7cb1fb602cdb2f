using System;
using System.Collections;
using System.Collections.Generic;

namespace StageExtension
{
    /// <summary>
    /// A lock's callback with the values entered so far, for the stage to compare with its answer.
    /// </summary>
    public delegate void PushedKeyCheck(List<int> pushkeys);

    /// <summary>
    /// A lock's callback with its input as one string.
    /// </summary>
    public delegate void PushedKeyCheckToString(string value);

    /// <summary>
    /// A coroutine that runs before a screen goes on, and calls action when it is done.
    /// </summary>
    public delegate IEnumerator DelayProcessing(Action action);
}
