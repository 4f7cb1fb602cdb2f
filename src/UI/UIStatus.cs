/*
 * Status bar whose Update refreshes a clock and a battery display every frame and forwards time
 * and battery queries to them. Either component may be unassigned. Queries then return an empty
 * string or false, and updates skip that component.
 */
namespace UI
{
    public class UIStatus : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private UITime        uitime;

        [UnityEngine.SerializeField]
        private UIBattery     uibattery;

        public string GetTime()
        {
            if(uitime != null)
            {
                return uitime.TimeLabel;
            }

            return string.Empty;
        }

        public string GetAddTime(double minutes)
        {
            if(uitime != null)
            {
                return uitime.GetAddMinutes(minutes);
            }

            return string.Empty;
        }

        public bool GetBatteryLevel(int min, int max)
        {
            if(uibattery != null)
            {
                // The range check is done by UIBattery. A false result can also mean that no
                // battery display is assigned.
                return uibattery.GetBatteryLevel(min, max);
            }

            return false;
        }

        public string GetAddTimeToMinutes( double addminutes)
        {
            if(uitime != null)
            {
                // Returns the same value as GetAddTime.
                return uitime.GetAddMinutes(addminutes);
            }

            return string.Empty;
        }
        
        public void StatusUpdate()
        { 
            if(uitime != null)
            { 
                uitime.TimeUpdate();
            }

            if(uibattery != null)
            {
                uibattery.BatteryUpDate();
            }
        }

        private void Update()
        {
            StatusUpdate();
        }
    }
}
