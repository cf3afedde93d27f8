namespace RECentral3_Installer
{
    /// <summary>
    /// What the wizard is doing this run: detection picks Install or Uninstall, and the licence page
    /// switches to Update when Burn found an older version to replace.
    /// </summary>
    public enum RECentralState
    {
        Install,
        Update,
        Uninstall
    }

    /// <summary>
    /// The uninstall type chosen on page 6; only the custom and complete types remove drivers.
    /// </summary>
    public enum InstallModeState
    {
        ApOnlyUninstall,
        CustomUninstall,
        CompleteUninstall
    }

    /// <summary>
    /// The product generations whose processes and folders the installer handles.
    /// </summary>
    public enum RECentralVersion
    {
        RECentral2,
        RECentral3
    }
}
