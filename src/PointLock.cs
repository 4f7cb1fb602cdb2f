/*
 * Slides levers between preset points and reports their positions as a string. Each tap advances a
 * lever's step through that lever's list of target transforms, wrapping to the first. Update
 * slides every moving lever toward its target until interval seconds have passed since the latest
 * tap.
 */
using UnityEngine;
using Malee;
using StageExtension;


public class PointLock : MonoBehaviour {

    [System.Serializable]
    public class PointLeverList : ReorderableArray<PointLever> { };
    [System.Serializable]
    public class TransformChild
    {
        [Reorderable]
        public TransformList t_list;
    }
    [System.Serializable]
    public class TransformLists : ReorderableArray<TransformChild>{}

    [SerializeField]
    [MyRange(0, 1)]
    private float interval;

    [SerializeField]
    [Reorderable]
    private PointLeverList levers;

    [SerializeField]
    [Reorderable]
    private TransformLists targets;

    public event PushedKeyCheckToString OnCheck;

    private float starttime;
    /// <summary>
    /// The target of the lever tapped last; each lever keeps its own. The start time is shared, so if
    /// two levers move at once, both finish at the end of the latest slide.
    /// </summary>
    private Vector3 target;
    public bool IsAnswer { get; set; }

    private void Update() {

        for (int i = 0; i < levers.Count; i++) {

            if (!levers[i].IsMove) { continue; }

            float diff = Time.realtimeSinceStartup - starttime;

            // Lerps from the current position by elapsed/interval each frame; once interval has
            // passed, the lever snaps to its target and stops moving.
            if (diff <= interval) {
                levers[i].Position = Vector3.Lerp(levers[i].Position, levers[i].Target, diff / interval);
            } else {
                levers[i].Position = levers[i].Target;
                levers[i].IsMove = false;
            }
        }
    }

    public void OnLever(int index) {

        if (IsAnswer) { return; }

        AudioController.Play("japanese-chess-piece1");

        // The sound still plays, but a tap on a lever that is sliding does not change its step.
        if (levers[index].IsMove) {
            return;
        }

        levers[index].Count = (levers[index].Count < targets[index].t_list.Count - 1) ? levers[index].Count + 1 : 0;

        target = targets[index].t_list[levers[index].Count].position;

        // Keeps the lever's own y for a horizontal lever, or its own x for a vertical one, so it
        // slides along one axis only.
        if(levers[index].direction == PointLever.Direction.HORIZONTAL) {
            target.y = levers[index].Position.y;
        } else {
            target.x = levers[index].Position.x;
        }
        levers[index].Target = target;


        starttime = Time.realtimeSinceStartup;
        levers[index].IsMove = true;

        if (OnCheck != null) {
            // Reported right after the tap, before the slide finishes, as every lever's step
            // joined in lever order.
            OnCheck(CountJoint());
        }
    }

    private string CountJoint() {
        string ret = string.Empty;
        for (int i = 0; i < levers.Count; i++) {
            ret = PublicMethod.StringBuild(ret, levers[i].Count);
        }
        return ret;
    }
}
