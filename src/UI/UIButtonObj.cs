namespace UI
{
    /// <summary>
    /// ButtonObj whose tap is raised as an event, so several listeners can subscribe and
    /// unsubscribe (the bottom bar's back button).
    /// </summary>
    [System.Serializable]
    public class UIButtonObj : ButtonObj
    {
        private System.Action onevent;

        public event System.Action OnEvent
        {
            add
            {
                // The button's callback raises the event, so EventExecute runs every listener.
                if (onevent == null)
                {
                    SetEvent(() =>
                    {
                        if (onevent != null)
                            onevent();
                    });
                }
                onevent += value;
            }
            remove { onevent -= value; }
        }
    }
}
