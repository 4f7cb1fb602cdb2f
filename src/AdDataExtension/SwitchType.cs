namespace AdDataExtension {
    /// <summary>
    /// A serialized on/off setting. OFF is the default value.
    /// </summary>
    public enum SwitchType {
        OFF,
        ON
    }
}
