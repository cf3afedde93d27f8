using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using RECentral3_Installer.TOOL;

namespace RECentral3_Installer.VIEWMODEL
{
    /// <summary>
    /// The wizard's state: the pages and choices that MainWindow reads and writes, and the commands
    /// that hand the install and uninstall to Burn.
    /// </summary>
    public class InstallViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _strInstallPath;
        private bool _bIsNeedShortCut = true;
        private Visibility _vStartApVisibility = Visibility.Visible;
        private Visibility _vRestartPcVisibility = Visibility.Collapsed;
        private bool _UpdateEnabled_Major;
        private bool _UpdateEnabled_Minor;
        private bool _bIsDriverCheck = true;
        private bool _bIsMainAPCheck = true;
        private InstallModeState _eUninstallModeState = InstallModeState.ApOnlyUninstall;
        private int _nCurrentPageNumber;
        private bool _bIsReDetectUpdate;
        private bool _bIsCompleteInstallCheck = true;
        private bool _bIsComplete;
        private bool _bIsAgreeImprovement;
        private bool _bIsLaunchAp;
        private bool _bIsRestartPc;
        private int _nProgressValue;
        private bool bIsEnded;

        public InstallViewModel()
        {
            InstallCommand = new RelayCommand(PlanInstall);
            UpdateInstallCommand = new RelayCommand(PlanInstall);
            UninstallCommand = new RelayCommand(o => Singleton.BootModel.PlanAction(LaunchAction.Uninstall));
            CancelCommand = new RelayCommand(EndWizard);
            lInstallFileSize = ReadInstallFileSize();
        }

        public ICommand CancelCommand { get; }
        public ICommand InstallCommand { get; }
        public ICommand UpdateInstallCommand { get; }
        public ICommand UninstallCommand { get; }

        public string strInstallPath
        {
            get => _strInstallPath;
            set
            {
                Set(ref _strInstallPath, value);
                OnPropertyChanged(nameof(lRemainSizeMB));
            }
        }

        public bool bIsNeedShortCut { get => _bIsNeedShortCut; set => Set(ref _bIsNeedShortCut, value); }
        public Visibility vStartApVisibility { get => _vStartApVisibility; set => Set(ref _vStartApVisibility, value); }
        public Visibility vRestartPcVisibility { get => _vRestartPcVisibility; set => Set(ref _vRestartPcVisibility, value); }
        public bool UpdateEnabled_Major { get => _UpdateEnabled_Major; set => Set(ref _UpdateEnabled_Major, value); }
        public bool UpdateEnabled_Minor { get => _UpdateEnabled_Minor; set => Set(ref _UpdateEnabled_Minor, value); }
        public bool bIsDriverCheck { get => _bIsDriverCheck; set => Set(ref _bIsDriverCheck, value); }
        public bool bIsMainAPCheck { get => _bIsMainAPCheck; set => Set(ref _bIsMainAPCheck, value); }
        public int nCurrentPageNumber { get => _nCurrentPageNumber; set => Set(ref _nCurrentPageNumber, value); }
        public bool bIsReDetectUpdate { get => _bIsReDetectUpdate; set => Set(ref _bIsReDetectUpdate, value); }
        public bool bIsCompleteInstallCheck { get => _bIsCompleteInstallCheck; set => Set(ref _bIsCompleteInstallCheck, value); }
        public bool bIsComplete { get => _bIsComplete; set => Set(ref _bIsComplete, value); }
        public bool bIsAgreeImprovement { get => _bIsAgreeImprovement; set => Set(ref _bIsAgreeImprovement, value); }
        public bool bIsLaunchAp { get => _bIsLaunchAp; set => Set(ref _bIsLaunchAp, value); }
        public bool bIsRestartPc { get => _bIsRestartPc; set => Set(ref _bIsRestartPc, value); }

        /// <summary>
        /// The apply's progress, 0 to 100, that both progress bars show.
        /// </summary>
        public int nProgressValue { get => _nProgressValue; set => Set(ref _nProgressValue, value); }

        /// <summary>
        /// Bytes the bundle's packages take once installed; OnBrowseClick compares it with the
        /// free space of the chosen drive.
        /// </summary>
        public long lInstallFileSize { get; set; }

        /// <summary>
        /// The install pages show the required space and the free space of the chosen folder's
        /// drive in MB.
        /// </summary>
        public long lInstallFileSizeMB => lInstallFileSize / (1024 * 1024);

        public long lRemainSizeMB => Tool.GetRemainSize(strInstallPath) / (1024 * 1024);

        public InstallModeState eUninstallModeState
        {
            get => _eUninstallModeState;
            set
            {
                Set(ref _eUninstallModeState, value);
                OnPropertyChanged(nameof(bUnInstallAPOnly));
                OnPropertyChanged(nameof(bUnInstallSelectDriver));
                OnPropertyChanged(nameof(bUnInstallAll));
            }
        }

        /// <summary>
        /// The three uninstall radio buttons: checking one selects its uninstall type.
        /// </summary>
        public bool bUnInstallAPOnly
        {
            get => eUninstallModeState == InstallModeState.ApOnlyUninstall;
            set { if (value) eUninstallModeState = InstallModeState.ApOnlyUninstall; }
        }

        public bool bUnInstallSelectDriver
        {
            get => eUninstallModeState == InstallModeState.CustomUninstall;
            set { if (value) eUninstallModeState = InstallModeState.CustomUninstall; }
        }

        public bool bUnInstallAll
        {
            get => eUninstallModeState == InstallModeState.CompleteUninstall;
            set { if (value) eUninstallModeState = InstallModeState.CompleteUninstall; }
        }

        /// <summary>
        /// A major update plans Install too: Burn removes the older version within the same plan.
        /// </summary>
        private void PlanInstall(object parameter)
        {
            Singleton.BootModel.PlanAction(LaunchAction.Install);
        }

        /// <summary>
        /// Every close of the window runs this, so it ends the wizard only the first time. A
        /// running plan or apply is answered Cancel by the callbacks, and Run() waits for it before
        /// it quits the engine with the exit code set here.
        /// </summary>
        private void EndWizard(object parameter)
        {
            if (bIsEnded)
                return;
            bIsEnded = true;
            var model = Singleton.Model;
            if (bIsComplete)
            {
                model.nExitCode = 0;
            }
            else
            {
                model.bIsCancelled = true;
                model.nExitCode = model.nApplyStatus < 0 ? model.nApplyStatus : 1602;
            }
            Singleton.View.Dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Sums the InstalledSize of the packages in the BootstrapperApplicationData.xml that Burn
        /// puts beside this assembly; 0 when it is absent.
        /// </summary>
        private static long ReadInstallFileSize()
        {
            try
            {
                var strFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var strFile = Path.Combine(strFolder, "BootstrapperApplicationData.xml");
                if (!File.Exists(strFile))
                    return 0;
                return XDocument.Load(strFile).Descendants()
                    .Where(e => e.Name.LocalName == "WixPackageProperties")
                    .Sum(e => (long?)e.Attribute("InstalledSize") ?? 0);
            }
            catch (Exception)
            {
            }
            return 0;
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string strName = null)
        {
            field = value;
            OnPropertyChanged(strName);
        }

        private void OnPropertyChanged(string strName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strName));
        }
    }

    /// <summary>
    /// An ICommand that runs the given action; it can always execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> cExecute;

        public RelayCommand(Action<object> execute)
        {
            cExecute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            cExecute(parameter);
        }
    }
}
