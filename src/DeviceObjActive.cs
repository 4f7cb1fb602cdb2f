/*
 * On Awake, the object stays active only when the serialized flags include Android; with iOS alone
 * or no flag set, it is deactivated.
 */
using UnityEngine;

public class DeviceObjActive : MonoBehaviour
{
    [System.Flags]
    public enum Device
    {
        Android = (1 << 0),
        iOS = (1 << 1)
    }

    [SerializeField]
    [EnumFlags]
    private Device device;

    private void Awake()
    {
        if (device.HasFlag(Device.Android))
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
