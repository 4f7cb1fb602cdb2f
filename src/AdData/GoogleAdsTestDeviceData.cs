/*
 * Holds the test devices as a ReorderableArray of DeviceData, where each entry pairs a device ID
 * with an on/off switch and only SwitchType.ON makes IsTestMode true.
 */
using System;
using AdDataExtension;
using Malee;
using UnityEngine;
namespace AdData {
    /// <summary>
    /// The devices that Google ads serve test ads to (JSON "testdevice", {"array":[...]}).
    /// </summary>
    [Serializable]
    public class GoogleAdsTestDeviceData : ReorderableArray<GoogleAdsTestDeviceData.DeviceData> {
        [Serializable]
        public class DeviceData {
            [SerializeField]
            private string deviceid;
            [SerializeField]
            private SwitchType testmode;

            public string DeviceID {
                get {
                    return deviceid;
                }
            }
            /// <summary>
            /// Any testmode value other than ON reads as false.
            /// </summary>
            public bool IsTestMode {
                get {
                    return testmode == SwitchType.ON;
                }
            }
        }
    }
}
