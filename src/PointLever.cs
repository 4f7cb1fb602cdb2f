using UnityEngine;

/// <summary>
/// Holds one lever's state for PointLock: its step, slide target and axis, with Position forwarding
/// to the cached transform.
/// </summary>
public class PointLever : MonoBehaviour {

    public enum Direction { HORIZONTAL, VERTICAL };
    public int Count { get; set; }
    public Vector3 Position {
        get { 
            return cache.position; }
        set { 
            cache.position = value; }
    }
    public bool IsMove { get; set; }
    public Vector3 Target { get; set; }
    public Direction direction;

    [SerializeField]
    private Transform cache;
}
