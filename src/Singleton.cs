using RECentral3_Installer.View;
using RECentral3_Installer.VIEWMODEL;

namespace RECentral3_Installer
{
    /// <summary>
    /// The objects that the bootstrapper application creates in Run() and that the window, the
    /// helpers and the background threads share.
    /// </summary>
    public static class Singleton
    {
        public static RECentral3BootstrapperApplication Model;
        public static BootModel BootModel;
        public static InstallViewModel InstallViewModel;
        public static MainWindow View;

        /// <summary>
        /// Counts the applies that have completed; CommandThread.tCheckCompleteThread waits for it
        /// to pass the number it was started with.
        /// </summary>
        public static volatile int nCurrentInstallNumber;

        /// <summary>
        /// Set by DetectComplete; UpdateMode clears it before its re-detect and waits for it.
        /// </summary>
        public static volatile bool bIsDetectFinished;

        public static InstallInfo cInstallInfo = new InstallInfo();
        public static RECentralState eState = RECentralState.Install;
    }

    /// <summary>
    /// What the complete install records for SettingAfterFinished to store.
    /// </summary>
    public class InstallInfo
    {
        public string InstallLocation { get; set; }
    }
}
