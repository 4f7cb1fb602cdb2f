/// <summary>
/// DragRotation's callback: the running count of checkpoints passed.
/// </summary>
public delegate void onRotationCheck(int count);
