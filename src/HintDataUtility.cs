/*
 * Loads the hint asset from Resources on every access; this class keeps no cache.
 */
using UnityEngine;

public static class HintDataUtility
{
    public static HintData Data {
       get { return  LoadData(); }
    }

    private static HintData LoadData()
    {
        return Resources.Load<HintData>("Data/HintData");
    }
}
