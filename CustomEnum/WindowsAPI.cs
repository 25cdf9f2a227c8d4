namespace CustomEnum
{
    /// <summary>
    /// WMI class names, used through ToString().
    /// </summary>
    public enum WindowsAPIType
    {
        WIN32_Processor,
        Win32_DiskDrive,
        Win32_DisplayConfiguration
    }

    /// <summary>
    /// WMI property names, used through ToString().
    /// </summary>
    public enum WindowsAPIKeys
    {
        SystemName,
        NumberOfCores,
        Size,
        PelsWidth,
        PelsHeight
    }
}
