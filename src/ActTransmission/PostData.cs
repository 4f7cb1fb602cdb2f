namespace ActTransmission
{
    /// <summary>
    /// One log record for the game server: what happened and its value, e.g. ("clearstage", 3).
    /// </summary>
    public class PostData
    {
        public string type;
        public int value;

        public PostData(string type, int value)
        {
            this.type = type;
            this.value = value;
        }
    }
}
