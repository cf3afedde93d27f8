using System.Threading;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using RECentral3_Installer;
using RECentral3_Installer.View;
using RECentral3_Installer.VIEWMODEL;

[assembly: BootstrapperApplication(typeof(RECentral3BootstrapperApplication))]

namespace RECentral3_Installer
{
    /// <summary>
    /// The class that Burn's managed host loads. Run() builds the wizard and keeps it on this
    /// thread's dispatcher; the engine's callbacks arrive on the engine's thread and only touch the
    /// view model, whose bound properties WPF marshals to the UI thread.
    /// </summary>
    public class RECentral3BootstrapperApplication : BootstrapperApplication
    {
        /// <summary>
        /// The Id of the application's MSI package in Bundle.wxs.
        /// </summary>
        public const string strMainPackageId = "RECentral3";

        /// <summary>
        /// Burn's exit code, set by CancelCommand when the wizard ends.
        /// </summary>
        public int nExitCode { get; set; }

        /// <summary>
        /// The status of the last plan or apply; negative is a failure HRESULT.
        /// </summary>
        public int nApplyStatus { get; set; }

        public bool bIsCancelled { get; set; }

        /// <summary>
        /// Reset while a plan or apply runs, so that Run() lets it end before the engine quits; a
        /// quiet run resets it from its detect on.
        /// </summary>
        public readonly ManualResetEvent evIdle = new ManualResetEvent(true);

        private int nCacheProgress;
        private int nExecuteProgress;

        protected override void Run()
        {
            Singleton.Model = this;
            Singleton.BootModel = new BootModel(this);
            Singleton.InstallViewModel = new InstallViewModel();
            if (Command.Display != Display.Full)
            {
                // Burn runs the bundle quietly, e.g. when a newer bundle removes it: Burn's own
                // action is detected, planned and applied without the wizard and its steps.
                evIdle.Reset();
                Engine.Detect();
                evIdle.WaitOne();
                Engine.Quit(nApplyStatus);
                return;
            }
            Singleton.View = new MainWindow(Singleton.InstallViewModel);
            Engine.Detect();
            Singleton.View.Show();
            Dispatcher.Run();
            evIdle.WaitOne();
            Engine.Quit(nExitCode);
        }

        protected override void OnDetectBegin(DetectBeginEventArgs args)
        {
            base.OnDetectBegin(args);
            var vm = Singleton.InstallViewModel;
            if (vm.bIsReDetectUpdate)
            {
                vm.UpdateEnabled_Major = false;
                vm.UpdateEnabled_Minor = false;
                return;
            }
            ShowStartPage(args.Installed);
        }

        protected override void OnDetectRelatedBundle(DetectRelatedBundleEventArgs args)
        {
            base.OnDetectRelatedBundle(args);
            SetUpdateFlags(args.Operation);
        }

        protected override void OnDetectRelatedMsiPackage(DetectRelatedMsiPackageEventArgs args)
        {
            base.OnDetectRelatedMsiPackage(args);
            SetUpdateFlags(args.Operation);
        }

        protected override void OnDetectPackageComplete(DetectPackageCompleteEventArgs args)
        {
            base.OnDetectPackageComplete(args);
            if (!Singleton.InstallViewModel.bIsReDetectUpdate && args.PackageId == strMainPackageId &&
                args.State == PackageState.Present)
            {
                ShowStartPage(true);
            }
        }

        protected override void OnDetectComplete(DetectCompleteEventArgs args)
        {
            base.OnDetectComplete(args);
            Singleton.bIsDetectFinished = true;
            if (Command.Display != Display.Full)
                Singleton.BootModel.PlanAction(Command.Action);
        }

        protected override void OnPlanPackageBegin(PlanPackageBeginEventArgs args)
        {
            base.OnPlanPackageBegin(args);
            // A custom install without the application installs only the drivers.
            if (!Singleton.InstallViewModel.bIsMainAPCheck && args.PackageId == strMainPackageId)
            {
                args.State = RequestState.None;
            }
            AnswerCancel(args);
        }

        protected override void OnPlanComplete(PlanCompleteEventArgs args)
        {
            base.OnPlanComplete(args);
            if (args.Status >= 0 && !bIsCancelled)
            {
                Singleton.BootModel.ApplyAction();
            }
            else
            {
                FinishRun(args.Status);
            }
        }

        protected override void OnCacheAcquireProgress(CacheAcquireProgressEventArgs args)
        {
            base.OnCacheAcquireProgress(args);
            nCacheProgress = args.OverallPercentage;
            ShowProgress(args);
        }

        protected override void OnExecuteProgress(ExecuteProgressEventArgs args)
        {
            base.OnExecuteProgress(args);
            nExecuteProgress = args.OverallPercentage;
            ShowProgress(args);
        }

        protected override void OnProgress(ProgressEventArgs args)
        {
            base.OnProgress(args);
            nExecuteProgress = args.OverallPercentage;
            ShowProgress(args);
        }

        protected override void OnApplyComplete(ApplyCompleteEventArgs args)
        {
            base.OnApplyComplete(args);
            FinishRun(args.Status);
        }

        /// <summary>
        /// Opens the wizard on the uninstall type page when this product is installed already.
        /// </summary>
        private static void ShowStartPage(bool bIsInstalled)
        {
            Singleton.eState = bIsInstalled ? RECentralState.Uninstall : RECentralState.Install;
            Singleton.InstallViewModel.nCurrentPageNumber = bIsInstalled ? 6 : 0;
        }

        private static void SetUpdateFlags(RelatedOperation eOperation)
        {
            if (eOperation == RelatedOperation.MajorUpgrade)
                Singleton.InstallViewModel.UpdateEnabled_Major = true;
            else if (eOperation == RelatedOperation.MinorUpdate)
                Singleton.InstallViewModel.UpdateEnabled_Minor = true;
        }

        /// <summary>
        /// Caching and executing each fill half of the bar.
        /// </summary>
        private void ShowProgress(ResultEventArgs args)
        {
            Singleton.InstallViewModel.nProgressValue = (nCacheProgress + nExecuteProgress) / 2;
            AnswerCancel(args);
        }

        private void AnswerCancel(ResultEventArgs args)
        {
            if (bIsCancelled)
                args.Result = Result.Cancel;
        }

        /// <summary>
        /// Records how the plan or apply ended and lets the completion watcher and Run() go on.
        /// </summary>
        private void FinishRun(int nStatus)
        {
            nApplyStatus = nStatus;
            Singleton.nCurrentInstallNumber++;
            evIdle.Set();
        }
    }
}
