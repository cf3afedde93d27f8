namespace RECentral3_Installer
{
    /// <summary>
    /// An installed driver as the uninstall page lists it: the name shown and the command that
    /// removes it.
    /// </summary>
    public class DriverInfo
    {
        public string DisplayName { get; set; }
        public string UninstallString { get; set; }
    }
}
