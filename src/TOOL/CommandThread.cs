using System;
using System.Threading;
using System.Windows.Input;
using RECentral3_Installer.View;

namespace RECentral3_Installer.TOOL
{
    /// <summary>
    /// The wizard's background threads: the install sequence, the Burn commands and the watchers,
    /// which must not hold up the UI thread while they wait.
    /// </summary>
    public static class CommandThread
    {
        public static void tUpdateAndInstallThread()
        {
            StartBackground(() =>
            {
                if (Singleton.eState == RECentralState.Update)
                    Singleton.View.UpdateMode();
                else
                    Singleton.View.OnInstallClick();
            });
        }

        public static void tCommandThread(ICommand command, MainWindow view)
        {
            StartBackground(() => command.Execute(view));
        }

        /// <summary>
        /// Waits for the apply started after this call to complete, then shows the complete page,
        /// or tells the user of the failure and closes the wizard.
        /// </summary>
        public static void tCheckCompleteThread(MainWindow view, int nInstallNumber)
        {
            StartBackground(() =>
            {
                while (Singleton.nCurrentInstallNumber <= nInstallNumber)
                    Thread.Sleep(100);
                var model = Singleton.Model;
                if (model.bIsCancelled)
                    return;
                view.Dispatcher.Invoke(() =>
                {
                    if (model.nApplyStatus >= 0)
                    {
                        Singleton.InstallViewModel.nCurrentPageNumber = Singleton.eState == RECentralState.Uninstall ? 9 : 5;
                        return;
                    }
                    Tool.SetupFailedMessage(model.nApplyStatus);
                    view.Close();
                });
            });
        }

        /// <summary>
        /// Returns once Burn's detection has completed; called on a background thread.
        /// </summary>
        public static void tWaitDetectFinishedThread()
        {
            while (!Singleton.bIsDetectFinished)
                Thread.Sleep(100);
        }

        private static void StartBackground(Action action)
        {
            new Thread(() => action()) { IsBackground = true }.Start();
        }
    }
}
