using System;
using System.Windows.Interop;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace RECentral3_Installer
{
    /// <summary>
    /// The wizard's way into the Burn engine: the install folder, the plan and the apply.
    /// </summary>
    public class BootModel
    {
        /// <summary>
        /// The bundle variable that Bundle.wxs hands to the MSI package as its install folder.
        /// </summary>
        public const string strInstallFolderVariable = "InstallFolder";

        private readonly RECentral3BootstrapperApplication cApplication;

        public BootModel(RECentral3BootstrapperApplication application)
        {
            cApplication = application;
        }

        public void SetTargetFolderPath(string strPath)
        {
            cApplication.Engine.StringVariables[strInstallFolderVariable] = strPath;
        }

        /// <summary>
        /// Once the wizard is cancelled nothing new is planned; PlanComplete applies the plan.
        /// </summary>
        public void PlanAction(LaunchAction eAction)
        {
            if (cApplication.bIsCancelled)
                return;
            cApplication.evIdle.Reset();
            cApplication.Engine.Plan(eAction);
        }

        /// <summary>
        /// Burn parents its elevation prompt to the wizard, whose handle is read on the UI thread;
        /// a quiet run has no wizard and no parent.
        /// </summary>
        public void ApplyAction()
        {
            var hwnd = IntPtr.Zero;
            Singleton.View?.Dispatcher.Invoke(() => { hwnd = new WindowInteropHelper(Singleton.View).Handle; });
            cApplication.Engine.Apply(hwnd);
        }
    }
}
