/*
 * Keeps a label showing the current local time in short time format. It can also format the
 * current time plus a number of minutes.
 */
using UnityEngine;
using System;

namespace UI
{
    public class UITime : MonoBehaviour
    {
        [SerializeField]
        private UILabel     timelabel;

        public string GetNowTimeToString{ get{return GetNowTime.ToShortTimeString();}}
        public string TimeLabel{ get{ if(timelabel != null) return timelabel.text; return string.Empty; } set{ if(timelabel != null) timelabel.text = value; } }
        public DateTime GetNowTime{ get{ return DateTime.Now;} }

        public void TimeUpdate()
        {
            // Rewrites the label only when its text differs from the current time.
            if(TimeLabel != GetNowTimeToString)
            {
                TimeLabel = GetNowTimeToString;
            }
        }

        public string GetAddMinutes( double addminutes)
        {
            return GetNowTime.AddMinutes(addminutes).ToShortTimeString();
        }
    }
}
