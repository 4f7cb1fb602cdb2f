namespace UI
{
    /// <summary>
    /// ButtonObj whose tap is raised as an event, so several listeners can subscribe and
    /// unsubscribe (the bottom bar's back button).
    /// </summary>
    [System.Serializable]
    public class UIButtonObj : ButtonObj
    {
        public event System.Action OnEvent;

        public UIButtonObj()
        {
            // The button's callback raises the event, so EventExecute runs every listener.
            SetEvent(() =>
            {
                if (OnEvent != null)
                    OnEvent();
            });
        }
    }
}
