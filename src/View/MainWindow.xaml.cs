/*
 * Code-behind for a paged install and uninstall wizard. The constructor sets up localized labels,
 * the license text, the view-model binding, a default install path and a vendor probe. OnNextClick
 * and OnBackClick move vm.nCurrentPageNumber through pages 0 to 4 for install or update and pages
 * 6 to 8 for uninstall, and start CommandThread workers at the points where work begins.
 * OnInstallClick and OnUninstallClick stop running processes, handle drivers and filter
 * registrations, then start the completion watcher and dispatch a view-model command. Wizard state
 * is shared through vm and the Singleton statics (Model, BootModel, eState, cInstallInfo,
 * InstallViewModel).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Shapes;
using RECentral3_Installer.TOOL;
using RECentral3_Installer.VIEWMODEL;
using Path = System.IO.Path;
using DataObject = System.Windows.DataObject;
using ListViewItem = System.Windows.Controls.ListViewItem;

namespace RECentral3_Installer.View
{
    /// <summary>
    ///     MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The view model given to the constructor, also used as DataContext. Every handler reads
        /// and writes wizard state through it, while some paths read the install path from
        /// Singleton.InstallViewModel instead.
        /// </summary>
        private InstallViewModel vm;

		/// <summary>
		/// InitializeComponent must run before LoadNewLanguage and LoadLicense, because both write
		/// to named XAML elements. The CulturesHelper is built with this window and is not kept.
		/// </summary>
		public MainWindow(InstallViewModel viewModel) {
			InitializeComponent();
			new CulturesHelper(this);
			LoadNewLanguage();
			LoadLicense();
			// vm is set first: binding the DataContext checks the Complete radio button, whose
			// handler reads vm.
			vm = viewModel;
			DataContext = viewModel;
			this.Loaded += (sender, e) =>
			{
				// The splash screen is closed only once the window has been loaded and shown.
				Singleton.Model.Engine.CloseSplashScreen();
			};
			// Any close, including those from OnCloseClick and OnCancelClick, executes
			// CancelCommand with this window as its parameter.
			Closed += (sender, e) => {viewModel.CancelCommand.Execute(this);};
			// Default path by OS bitness: on 64-bit Windows this is the x86 Program Files folder.
			// OnBrowseClick replaces it, and so does the update branch of OnNextClick, using
			// GetOriginalPath.
			if (Environment.Is64BitOperatingSystem)
			{
				vm.strInstallPath = "C:\\Program Files (x86)\\DorteRo";
			}
			else
			{
				vm.strInstallPath = "C:\\Program Files\\DorteRo";
			}
			// The outer catch swallows anything thrown by the vendor lookup or the log writes, so
			// the constructor never fails because of the probe.
			try
			{
				var strVendor = Tool.GetComputerSystemVendor();
				// A null or blank vendor goes to the else branch. The lower-cased Contains makes
				// the first test case-insensitive, and a match on either test turns off shortcut
				// creation.
				if (!string.IsNullOrWhiteSpace(strVendor) &&
					((strVendor.ToLower().Contains("milenor")) || (strVendor.Contains("MileNor"))))
				{
					vm.bIsNeedShortCut = false;
					try
					{
						// FileMode.Create truncates an existing file, so the file only ever holds
						// the latest probe result. An IOException is ignored here, and any other
						// failure falls through to the outer catch.
						using (var file = new FileStream($@"C:\SystemBoardInfoResult.txt", FileMode.Create))
						{
							// Encoding.Default writes the text in the system's default ANSI code
							// page.
							var toWrite = Encoding.Default.GetBytes($"\r\nFound:\tMileNor");
							file.Write(toWrite, 0, toWrite.Length);
							file.Flush();
							file.Close();
						}
					}
					catch (IOException)
					{
					}
				}
				else
				{
					try
					{
						// The same log file is written for every other vendor. A null vendor
						// interpolates as an empty string, giving just the tab after "Found:".
						using (var file = new FileStream($@"C:\SystemBoardInfoResult.txt", FileMode.Create))
						{
							var toWrite = Encoding.Default.GetBytes($"\r\nFound:\t{strVendor}");
							file.Write(toWrite, 0, toWrite.Length);
							file.Flush();
							file.Close();
						}
					}
					catch (IOException)
					{
					}
				}
			}
			catch (Exception)
			{
			}

		}
		/// <summary>
		/// Called at the end of UpdateMode. It sets the finish-page buttons, marks the install as
		/// running, runs the driver package, stops old processes, then hands the actual install to
		/// a worker thread.
		/// </summary>
		public void OnInstallClick()
        {
            try
            {
                // The && short-circuits, so SetCStateRegistry only runs on a PC. If both return
                // true, the finish page offers a restart instead of launching the app.
                if (Tool.IsPc() && Tool.SetCStateRegistry())
                {
                    vm.vStartApVisibility = Visibility.Collapsed;
                    vm.vRestartPcVisibility = Visibility.Visible;
                }
                else
                {
                    vm.vStartApVisibility = Visibility.Visible;
                    vm.vRestartPcVisibility = Visibility.Collapsed;
                }
                // The in-progress flag is set before any change is made. It is written again just
                // before the worker starts, and the catch resets it to "false".
                Tool.SettingValue(Tool.strSettingPath, "CheckIsInstallNow", "true");



                // The installer's own folder holds the driver packages and is passed to both the
                // driver step and the process killers.
                var assembly = Assembly.GetExecutingAssembly();
                var assemblyFile = new FileInfo(assembly.Location);
                RunDriverInstall(assemblyFile.DirectoryName);
                // Old processes are stopped for both product versions, 2 and 3, because an update
                // may replace either one.
                Tool.KillRECentralHandleProcess(Singleton.InstallViewModel.strInstallPath, assemblyFile.DirectoryName,
                    RECentralVersion.RECentral2);
                Tool.KillRECentralHandleProcess(Singleton.InstallViewModel.strInstallPath, assemblyFile.DirectoryName,
                    RECentralVersion.RECentral3);
                // Each KillProcessesByName check is separate: any that returns false shows the
                // install warning and calls CancelInstaller.
                if (!Tool.KillProcessesByName("RECentral 2"))
                {
                    Tool.InstallWarningMessage();
                    Tool.CancelInstaller();
                }
                if (!Tool.KillProcessesByName("RECentral 3"))
                {
                    Tool.InstallWarningMessage();
                    Tool.CancelInstaller();
                }
                if (!Tool.KillProcessesByName("RECentralService"))
                {
                    Tool.InstallWarningMessage();
                    Tool.CancelInstaller();
                }
                Tool.SettingValue(Tool.strSettingPath, "CheckIsInstallNow", "true");
                // The completion watcher starts before the command thread. UpdateInstallCommand is
                // chosen only when a major update was detected, otherwise InstallCommand runs.
                CommandThread.tCheckCompleteThread(this, Singleton.nCurrentInstallNumber);
                if (vm.UpdateEnabled_Major)
                    CommandThread.tCommandThread(vm.UpdateInstallCommand, this);
                else
                    CommandThread.tCommandThread(vm.InstallCommand, this);
            }
            catch (Exception ex)
            {
                // Any exception resets the in-progress flag to "false" so the registry does not
                // report an install that never started, tells the user and ends the wizard.
                Tool.SettingValue(Tool.strSettingPath, "CheckIsInstallNow", "false");
                Tool.SetupFailedMessage(ex.HResult);
                Tool.CancelInstaller();
            }
        }

        /// <summary>
        /// Picks one driver package from strLocalFolder and runs it, and does nothing when the
        /// driver component is unchecked. Candidates must contain the driver marker and the bitness
        /// tag ("x64" or "x86") in their lower-cased name.
        /// </summary>
        public void RunDriverInstall(string strLocalFolder)
        {
            if (!vm.bIsDriverCheck) return;

            string[] allFiles = Directory.GetFiles(strLocalFolder);
            // The OS version is lower-cased so it can be matched against lower-cased file names.
            var strOsVersion = Tool.GetOsVersion();
            var strPath = "";
            strOsVersion = strOsVersion.ToLower();
            foreach (var strFile in allFiles)
            {
                var fileInfo = new FileInfo(strFile);
                if (!fileInfo.Name.ToLower().Contains("aver_drv")) continue;
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!fileInfo.Name.ToLower().Contains("x64")) continue;
                }
                else
                {
                    if (!fileInfo.Name.ToLower().Contains("x86")) continue;
                }
                // Fallback rule: the first candidate with no win10, win8 or win7 tag is kept, but
                // only while no path has been chosen yet.
                if ((string.IsNullOrEmpty(strPath)) && (!fileInfo.Name.ToLower().Contains("win10"))
                    && (!fileInfo.Name.ToLower().Contains("win8")) && (!fileInfo.Name.ToLower().Contains("win7")))
                {
                    strPath = strFile;
                }
                // A name containing the lowered OS version string overrides the fallback, and a
                // later match overrides an earlier one. For example, with strOsVersion "win10" on
                // 64-bit and files aver_drv_x64.exe and aver_drv_x64_win10.exe, the win10 file
                // wins. When strOsVersion is empty, every bitness match overwrites strPath, so the
                // last file enumerated is run.
                if ((string.IsNullOrEmpty(strOsVersion)) || (fileInfo.Name.ToLower().Contains(strOsVersion)))
                {
                    strPath = strFile;
                }
            }

            // With no candidate, strPath stays "" and File.Exists is false, so nothing runs.
            if (File.Exists(strPath))
                Tool.ExecuteFile(strPath, true);
        }

        /// <summary>
        /// Runs the uninstall string of each selected driver, and only in CustomUninstall or
        /// CompleteUninstall mode. ApOnlyUninstall leaves drivers alone.
        /// </summary>
        public void UninstallDriver()
        {
            if ((vm.eUninstallModeState == InstallModeState.CustomUninstall) ||
                (vm.eUninstallModeState == InstallModeState.CompleteUninstall))
            {
                foreach (var item in DriverListView.SelectedItems)
                {
                    // Items that are not ListViewItem are skipped. A null Tag throws here, and
                    // OnUninstallClick's catch then ends the driver step.
                    if (item is ListViewItem driverItem)
                        if (!string.IsNullOrEmpty(driverItem.Tag.ToString()))
                        {
                            var strPath = driverItem.Tag.ToString();
                            // Uninstall strings may be quoted, so the quotes are removed before
                            // the text is passed to ExecuteFile as a file path.
                            var strFullPath = strPath.Replace("\"", "");
                            Tool.ExecuteFile(strFullPath, true);
                        }
                }
            }
        }

        /// <summary>
        /// Runs on page 7. Two try blocks keep the steps apart: a failure while stopping processes
        /// does not block unregistration, and a failure in the second block skips its remaining
        /// steps. The completion watcher and UninstallCommand still always run afterwards.
        /// </summary>
        public void OnUninstallClick()
        {
            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                var assemblyFile = new FileInfo(assembly.Location);
                Tool.KillRECentralHandleProcess(Singleton.InstallViewModel.strInstallPath, assemblyFile.DirectoryName,
                    RECentralVersion.RECentral2);
                Tool.KillRECentralHandleProcess(Singleton.InstallViewModel.strInstallPath, assemblyFile.DirectoryName,
                    RECentralVersion.RECentral3);
            }
            catch
            {
            }

            try
            {
                // The service process is killed first, then stopped through net, then unregistered
                // with -UnregServer. If the kill fails, the uninstall warning is shown and
                // CancelInstaller is called.
                if (!Tool.KillProcessesByName("RECentralService"))
                {
                    Tool.UninstallWarningMessage();
                    Tool.CancelInstaller();
                }
                Tool.ExecuteNet("net", "stop RECentralService");
                Tool.Execute($"{Singleton.InstallViewModel.strInstallPath}\\DorteRo RECentral 3\\RECentralService.exe",
                    "-UnregServer", true, -1, true);
                // The same DLLReg_UnReg(false, n) call unregisters the version 3 DLLs here and, in
                // OnNextClick's update branch, versions 2 and 3.
                Tool.DLLReg_UnReg(false, 3);
                // Filters are unregistered from both the 32-bit Filters folder and its x64
                // subfolder. Each path is quoted because the install path contains spaces.
                Tool.RegistGraph(
                    $"\"{Singleton.InstallViewModel.strInstallPath}\\DorteRo RECentral 3\\Filters\\avmvprcs.ax\"",
                    false);
                Tool.RegistGraph(
                    $"\"{Singleton.InstallViewModel.strInstallPath}\\DorteRo RECentral 3\\Filters\\x64\\avmvprcs_x64.ax\"",
                    false);
                Tool.RegistGraph(
                    $"\"{Singleton.InstallViewModel.strInstallPath}\\DorteRo RECentral 3\\Filters\\avmhc.ax\"",
                    false);
                Tool.RegistGraph(
                    $"\"{Singleton.InstallViewModel.strInstallPath}\\DorteRo RECentral 3\\Filters\\x64\\avmhc_x64.ax\"",
                    false);
                Tool.UnregStreamEngine();

                // Drivers are removed last, after the service and filters are unregistered.
                UninstallDriver();
            }
            catch
            {
            }
            // Reached even when cleanup threw, so the uninstall page always gets its watcher and
            // command.
            CommandThread.tCheckCompleteThread(this, Singleton.nCurrentInstallNumber);
            CommandThread.tCommandThread(vm.UninstallCommand, this);
        }

        #region "View Event"

        /// <summary>
        /// Close and Cancel share the same logic. The user must confirm in CancelMessage, and Close
        /// then triggers the Closed handler registered in the constructor.
        /// </summary>
        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
			if (Tool.CancelMessage())
            {
				Singleton.InstallViewModel.CancelCommand.CanExecute(this);
                Close();
            }
        }

        /// <summary>
        /// Back navigation map: 1 to 0, 2 to 1, 3 to 2, 7 to 6 and 8 to 6. Pages 0, 4, 5 and 6 have
        /// no Back action.
        /// </summary>
        private void OnBackClick(object sender, RoutedEventArgs e)
        {
            switch (vm.nCurrentPageNumber)
            {
                case 1:
                    vm.nCurrentPageNumber = 0;
                    break;
                case 2:
                    vm.nCurrentPageNumber = 1;
                    break;
                case 3:
                    // Going back from the custom page sets both component flags back to true,
                    // undoing any deselection made there.
                    vm.bIsMainAPCheck = true;
                    vm.bIsDriverCheck = true;
                    vm.nCurrentPageNumber = 2;
                    break;
                case 7:
                    vm.nCurrentPageNumber = 6;
                    break;
                case 8:
                    vm.nCurrentPageNumber = 6;
                    // Reselects every driver, matching the full selection SetDriverList makes on
                    // load.
                    DriverListView.SelectAll();
                    break;
            }
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
			if (Tool.CancelMessage())
            {
				Singleton.InstallViewModel.CancelCommand.CanExecute(this);
                Close();
            }
        }

        /// <summary>
        /// Reruns Burn detection and waits for it to finish, so the update flags are current before
        /// OnInstallClick reads UpdateEnabled_Major.
        /// </summary>
        public void UpdateMode()
        {
            // Both flags are set before Detect starts, so the wait thread sees the new detection
            // rather than a finished earlier one.
            vm.bIsReDetectUpdate = true;
            Singleton.bIsDetectFinished = false;
            Singleton.Model.Engine.Detect();
            CommandThread.tWaitDetectFinishedThread();
            OnInstallClick();
        }

        /// <summary>
        /// Forward navigation: 0 to 1, 1 to 4 (update) or 2, 2 to 4 (complete) or 3, 3 to 4, 6 to 7
        /// or 8, and 8 to 7. Reaching page 4 or 7 starts the work.
        /// </summary>
        private void OnNextClick(object sender, RoutedEventArgs e)
        {
            switch (vm.nCurrentPageNumber)
            {
                case 0:
                    vm.nCurrentPageNumber = 1;
                    break;
                case 1:
                    // Either a major or a minor update takes the update path. It skips the type
                    // and path pages, installs both components into the existing location, and
                    // starts the update thread with eState set to Update.
                    if (vm.UpdateEnabled_Major || vm.UpdateEnabled_Minor)
                    {
                        vm.nCurrentPageNumber = 4;
                        vm.bIsMainAPCheck = true;
                        vm.bIsDriverCheck = true;
                        // The path from GetOriginalPath replaces any default or browsed path, and
                        // BootModel is pointed at the same folder.
                        vm.strInstallPath = Tool.GetOriginalPath();
                        Singleton.BootModel.SetTargetFolderPath(vm.strInstallPath);
                        // Settings for product versions 2 and 3 are copied before the service is
                        // stopped and their DLLs are unregistered.
                        RegistryTool.CopyAllSetting(2, true);
                        RegistryTool.CopyAllSetting(3, true);
                        Tool.ExecuteNet("net", "stop RECentralService");
                        if (!Tool.KillProcessesByName("RECentralService"))
                        {
                            Tool.InstallWarningMessage();
                            Tool.CancelInstaller();
                        }
                        Tool.DLLReg_UnReg(false, 2);
                        Tool.DLLReg_UnReg(false, 3);


                        Singleton.eState = RECentralState.Update;
                        CommandThread.tUpdateAndInstallThread();
                    } 
                    else
                    {
                        vm.nCurrentPageNumber = 2;
                    }

                    break;
                case 2:
                    // A Complete install forces both components and also records the path in
                    // cInstallInfo.InstallLocation. The custom branch on page 3 does not set
                    // InstallLocation.
                    if (vm.bIsCompleteInstallCheck)
                    {
                        vm.nCurrentPageNumber = 4;
                        vm.bIsMainAPCheck = true;
                        vm.bIsDriverCheck = true;
                        Singleton.BootModel.SetTargetFolderPath(vm.strInstallPath);
                        Singleton.cInstallInfo.InstallLocation = vm.strInstallPath;
                        Singleton.eState = RECentralState.Install;
                        CommandThread.tUpdateAndInstallThread();
                    }
                    else
                    {
                        vm.nCurrentPageNumber = 3;
                    }

                    break;
                case 3:
                    // On page 3, the install keeps whatever bIsMainAPCheck and bIsDriverCheck
                    // values the custom page left.
                    vm.nCurrentPageNumber = 4;
                    Singleton.BootModel.SetTargetFolderPath(vm.strInstallPath);
                    Singleton.eState = RECentralState.Install;
                    CommandThread.tUpdateAndInstallThread();

                    break;
                case 6:
                    // AP-only and Complete uninstall both go straight to page 7 and start
                    // uninstalling. Custom first goes to page 8 to choose drivers, and any other
                    // mode stays on page 6.
                    if (vm.eUninstallModeState == InstallModeState.ApOnlyUninstall)
                    {
                        vm.nCurrentPageNumber = 7;
                        OnUninstallClick();

                    }
                    else if (vm.eUninstallModeState == InstallModeState.CompleteUninstall)
                    {
                        vm.nCurrentPageNumber = 7;
                        OnUninstallClick();
                    }
                    else if (vm.eUninstallModeState == InstallModeState.CustomUninstall)
                    {
                        vm.nCurrentPageNumber = 8;
                    }


                    break;
                case 8:
                    // Leaving the driver selection page starts the uninstall with the drivers
                    // currently selected in DriverListView.
                    vm.nCurrentPageNumber = 7;
                    OnUninstallClick();
                    break;
            }
        }

        private void OnFinishedClick(object sender, RoutedEventArgs e)
        {
            // bIsComplete is set before the sender check. So a sender that is not an
            // HCToggleButton still marks completion, but returns without closing.
            vm.bIsComplete = true;
            var t = sender as HCToggleButton;
            if (t == null)
                return;
            // The Tag picks the post-finish settings: "Install" passes true and "Uninstall" passes
            // false. Any other tag just closes the window.
            switch (t.Tag.ToString())
            {
                case "Install":
                     Tool.SettingAfterFinished(true);
                    break;
                case "Uninstall":
                     Tool.SettingAfterFinished(false);
                    break;
            }
            Close();
        }

        private void OnInstallModeCheck(object sender, RoutedEventArgs e)
        {
            // Tags are compared case-insensitively. A tag other than Complete or Custom leaves
            // bIsCompleteInstallCheck unchanged.
            var cb = sender as HCRadioButton;
			if (cb == null)
                return;
            if (cb.Tag.ToString().Equals("Complete", StringComparison.InvariantCultureIgnoreCase))
                vm.bIsCompleteInstallCheck = true;
            else
                if (cb.Tag.ToString().Equals("Custom", StringComparison.InvariantCultureIgnoreCase))
                vm.bIsCompleteInstallCheck = false;
        }

        private void OnBrowseClick(object sender, RoutedEventArgs e)
        {
            // The dialog is disposed by the using statement, and any exception from showing it or
            // checking space is swallowed.
            using (var dialog = new FolderBrowserDialog())
            try
            {
                var result = dialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    if (!Directory.Exists(dialog.SelectedPath))
                        return;
                    // The new path is kept even when space is short, because the check below only
                    // warns. For example, with lInstallFileSize 500 and a remaining size of 300,
                    // the warning is shown but strInstallPath stays the chosen folder.
                    vm.strInstallPath = dialog.SelectedPath;
                    var size = Tool.GetRemainSize(vm.strInstallPath);
                    if (vm.lInstallFileSize > size)
                    {
                        var strTopic = TryFindResource("LAB_INSTALL_TYPE_COMPLETE") as string;
                        var strMsg = TryFindResource("LAB_MSG_PATH_FAIL") as string;
						Tool.WarningMessage(strTopic, strMsg, Singleton.View);
                    }
                }
            }
            catch
            {
            }
        }

        private void OpenWebsiteInBrowser(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link's absolute URI with Process.Start. Marking the event handled stops
            // the Hyperlink from navigating inside WPF.
            var s = sender as Hyperlink;
            var uri = s.NavigateUri;
            Process.Start(new ProcessStartInfo(uri.AbsoluteUri));
            e.Handled = true;
        }

        private void SetDriverList()
        {
            // Builds one ListViewItem per installed driver. Content shows the display name and Tag
            // holds the uninstall string that UninstallDriver runs later.
            var driverList = new List<ListViewItem>();

            var driverInfoList = new List<DriverInfo>();

            Tool.GetAVerDriverInfo(ref driverInfoList);
            // With no drivers found, ItemsSource is left unset and the list stays empty.
            if (driverInfoList.Count == 0) return;

            foreach (var item in driverInfoList)
            {
                var listItem = new ListViewItem
                {
                    ContentTemplate =
                        (DataTemplate)MainGrid.FindResource("ListViewTemplate"),
                    Content = item.DisplayName,
                    Tag = item.UninstallString
                };
                driverList.Add(listItem);
            }

            DriverListView.ItemsSource = driverList;
            // All drivers start selected, so Complete uninstall and an unchanged custom selection
            // remove every listed driver.
            DriverListView.SelectAll();
        }

        private void WindowDragging(object sender, MouseButtonEventArgs e)
        {
            // WPF's DragMove only works while the left mouse button is pressed. Otherwise it
            // throws an InvalidOperationException.
            DragMove();
        }

        #endregion

        #region "View Event - Window"

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The driver list is filled once the window is loaded, before any uninstall page reads
            // it, and AP-only is preset as the uninstall choice.
            SetDriverList();
            vm.bUnInstallAPOnly = true;
        }

        private void LoadLicense()
        {
            // The license is a fixed English text built from sections joined with "\n\r". It does
            // not come from the language resources.
            LicenseText.Text = "End User License Agreement\n\r" +
                                "This agreement is a legal agreement between you, the End User or Qualified End User, and DorteRo Technologies, Inc. (\"DorteRo\").Do not install or use the Files until you have read and accepted all of the license terms. By installing or using this Software and/or Files, you accept the terms and conditions of this license agreement\n\r" +
                                "*End User\n\r" +
                                "End User means the person who purchases DorteRo products distributed with a diskette containing the Software.\n\r" +
                                "*Qualified End User\n\r" +
                                "For the purpose of update or upgrade, End User who purchases DorteRo product which includes hardware and Software can download and use the Files provided in DorteRo Website.\n\r" +
                                "*Files\n\r" +
                                "Any File including without limitation AP, drivers and documentations as well as any future versions, improvements, developments, programming fixes, updates and upgrades thereof, provided in the DorteRo Website for Qualified End User.\n\r" +
                                "* GRANT OF LICENSE\n\r" +
                                "DorteRo, as licensor, grants to you the licensee, a non-exclusive right to install and use the Software and/or Files in accordance with the terms contained in this license. You may not rent, lease, sublicense, modify, alter, reverse engineer, disassemble, de-complie, or create any derivative work of the Software and/or Files, or remove any copyright notice or proprietary legend contained in the Software and/or Files. You may also not reproduce the Software and/or Files unless for backup purpose. \n\r" +
                                "* OWNERSHIP OF SOFTWARE/ FILES\n\r" +
                                "DorteRo retains the copyright, title and ownership of the Software and/or Files. Use of the Software and/or Files is subject to the copyright laws of Taiwan and the competent laws. Use of any of the Software and/or Files in any manner that would violate the copyright laws of Taiwan and the country in which you are using the Software and/or Files is expressly forbidden. Further preproduction or redistribution of any Software and/or Files is expressly prohibited, unless such preproduction or redistribution is expressly permitted by the license agreement accompanying or included with such Files.\n\r" +
                                "* TERM\n\r" +
                                "This License shall continue for as long as you use the Software and Files, except that it will terminate if you fail to comply with any term or condition of this Agreement. \n\r" +
                                "* LIMITED WARRANTY\n\r" +
                                "DorteRo warrants the media on which the Software is furnished to be free of defects in material and workmanship, under normal use, for a period of ninety (90) days following the date of delivery to you. If there is defect in the media, it will be replaced free of charge.\n\r" +
                                "DorteRo's entire and exclusive liability and remedy shall be limited to either, at DorteRo's option, repair or replacement of the Software that does not meet DorteRo's limited warranty or refund of the fee you paid for the product with a dated proof of purchase.\n\r" +
                                "DorteRo and its suppliers do not and can not warrant the performance or results you may obtain by using the Software or the accompanying items. The foregoing states the sole and exclusive remedy for DorteRo's and its suppliers' breach of warranty. Except for the expressed warranty set forth above, DorteRo grants no other warranties as to non-infringement or third party rights, merchantability, or fitness for any particular purpose. No oral or written information or advice given by DorteRo, its resellers, agents, or employees shall create a warranty.\n\r" +
                                "DorteRo dose not warrant the Files provided in the DorteRo Website. All Files available for download from the website are provided “AS IS” in connection with the Files, DorteRo makes no warranties of merchantability, fitness for a particular purpose, of title or of non-infringement of third party rights. Use of the Files is deeded acceptance of these terms.\n\r" +
                                "* LIMITATION OF LIABILITY\n\r" +
                                "In no event will DorteRo be liable for any damages, including any loss of profits, or other incidental or consequential damages, arising out of your use or inability to use the Software or written material, even if DorteRo has been advised of the possibility of such damages.\n\r" +
                                "*Export Compliance \n\r" +
                                "You agree not to use or otherwise export or reexport, directly or indirectly, the Software and/or Files except as authorized by Taiwan law and the competent laws of the jurisdiction that Software and/or Files was obtained. The Software and/or Files may not be exported or reexported (i) to any U.S. embargoed country (currently Cuba, Iran, Libya, North Korea, Sudan and Syria) or (ii) to an end-user or end-use prohibited by Taiwan law or the laws of the jurisdiction that the Files was obtained. By downloading or using the Software and/or Files, you represent and warrant that you are not located in, under the control of, or a national or resident of any such country and are not a prohibited end-user or engaged in a prohibited end-use. \n\r";
            // UpdateLayout forces a measure and arrange pass, so the new text is laid out right
            // away.
            UpdateLayout();
        }
        #endregion

        #region "Load Language from Resources"
        private void LoadNewLanguage()
        {
            try
            {
                // Each label is looked up by resource key. Where the text has a placeholder,
                // string.Format puts "3" into it. A missing key gives null: plain assignments then
                // set null, while string.Format with a null format throws. The catch then leaves
                // every later label unset.
                INSTALL_LAB_INSTALL_WELCOME.Text =
                    string.Format(TryFindResource("LAB_INSTALL_WELCOME") as string, "3");
                INSTALL_LAB_MSG_INSTALL_WELCOME.Text =
                    string.Format(TryFindResource("LAB_MSG_INSTALL_WELCOME") as string, "3");
                INSTALL_LAB_NEXT1.Content = TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL1.Content = TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_REVIEW_LICENSE.Text =
                    string.Format(TryFindResource("LAB_REVIEW_LICENSE") as string, "3");
                INSTALL_LAB_ACCEPT_LICENSE.Content = TryFindResource("LAB_ACCEPT_LICENSE") as string;
                INSTALL_LAB_AGREE_IMPROVEMENT.Content = TryFindResource("LAB_AGREE_IMPROVEMENT") as string;
                INSTALL_LAB_LEARN_MORE.Text = TryFindResource("LAB_LEARN_MORE") as string;
                INSTALL_LAB_TYPE.Text = TryFindResource("LAB_INSTALL_TYPE") as string;
                INSTALL_LAB_TYPE_COMPLETE.Content = TryFindResource("LAB_INSTALL_TYPE_COMPLETE") as string;
                INSTALL_LAB_MSG_TYPE_COMPLETE.Text = TryFindResource("LAB_MSG_TYPE_COMPLETE") as string;
                INSTALL_LAB_TYPE_CUSTOM.Content = TryFindResource("LAB_INSTALL_TYPE_CUSTOM") as string;
                INSTALL_LAB_MSG_TYPE_CUSTOM.Text = TryFindResource("LAB_MSG_TYPE_CUSTOM") as string;
                INSTALL_LAB_BROWSE.Content = TryFindResource("LAB_BROWSER") as string;
                INSTALL_LAB_SPACE_REQUIRED.Text = TryFindResource("LAB_SPACE_REQUIRED") as string;
                INSTALL_LAB_SPACE_AVAILABLE.Text = TryFindResource("LAB_SPACE_AVAILABLE") as string;
                INSTALL_LAB_BACK2.Content = TryFindResource("LAB_BACK") as string;
                INSTALL_LAB_NEXT3.Content = TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL3.Content = TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_DESTINATION.Text = TryFindResource("LAB_DESTINATION") as string;
                INSTALL_LAB_BROWSE2.Content = TryFindResource("LAB_BROWSER") as string;
                INSTALL_LAB_SPACE_REQUIRED2.Text = TryFindResource("LAB_SPACE_REQUIRED") as string;
                INSTALL_LAB_SPACE_AVAILABLE2.Text = TryFindResource("LAB_SPACE_AVAILABLE") as string;
                INSTALL_LAB_DIR.Text = TryFindResource("LAB_DESTINATION") as string;
                INSTALL_LAB_BACK1.Content = TryFindResource("LAB_BACK") as string;
                INSTALL_LAB_NEXT2.Content = TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL2.Content = TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_BACK3.Content = TryFindResource("LAB_BACK") as string;
                INSTALL_LAB_NEXT4.Content = TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL4.Content = TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_MSG_INSTALLING.Text = string.Format(TryFindResource("LAB_MSG_INSTALLING") as string, "3");
                INSTALL_LAB_MSG_INSTALL_COMPLETE.Text =
                    string.Format(TryFindResource("LAB_MSG_INSTALL_COMPLETE") as string, "3");
                INSTALL_LAB_CREATE_DESKTOP_SHORTCUT.Content =
                    TryFindResource("LAB_CREATE_DESKTOP_SHORTCUT") as string;
                INSTALL_LAB_LAUNCH_AP.Content = string.Format(TryFindResource("LAB_LAUNCH_AP") as string, "3");
                INSTALL_LAB_FINISH1.Content = TryFindResource("LAB_FINISH") as string;
                INSTALL_LAB_UNINSTALL_TYPE.Text = TryFindResource("LAB_UNINSTALL_TYPE") as string;
                INSTALL_LAB_UNINSTALL_TYPE_ONLY_AP.Content =
                    TryFindResource("LAB_UNINSTALL_TYPE_ONLY_AP") as string;
                INSTALL_LAB_UNINSTALL_TYPE_SELECT_DRIVER.Content =
                    TryFindResource("LAB_UNINSTALL_TYPE_SELECT_DRIVER") as string;
                INSTALL_LAB_UNINSTALL_TYPE_ALL.Content = TryFindResource("LAB_UNINSTALL_TYPE_ALL") as string;
                INSTALL_LAB_NEXT5.Content = TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL6.Content = TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_MSG_UNINSTALLING.Text = string.Format(TryFindResource("LAB_MSG_UNINSTALLING") as string, "3");
                INSTALL_LAB_DRIVER_SELECTION.Text = TryFindResource("LAB_DRIVER_SELECTION") as string;
                INSTALL_LAB_BACK4.Content = TryFindResource("LAB_BACK") as string;
                INSTALL_LAB_NEXT6.Content = TryFindResource("LAB_NEXT") as string;
                INSTALL_LAB_CANCEL7.Content = TryFindResource("LAB_CANCEL") as string;
                INSTALL_LAB_MSG_UNINSTALL_COMPLETE.Text =
                    TryFindResource("LAB_MSG_UNINSTALL_COMPLETE") as string;
                INSTALL_LAB_FINISH2.Content = TryFindResource("LAB_FINISH") as string;
                TITLE_SELECT_INSTALL_ITEM.Text = TryFindResource("LAB_INSTALL_ITEMS") as string;
                // INSTALL_LAB_MSG_UNINSTALL_COMPLETE is set twice. This later formatted
                // assignment, with "3" filled in, is the one that remains.
                INSTALL_LAB_MSG_UNINSTALL_COMPLETE.Text =
                    string.Format(TryFindResource("LAB_MSG_UNINSTALL_COMPLETE") as string, "3");
                // Text for the restart option, which OnInstallClick shows instead of the launch
                // option when the C-state registry setting is applied.
                INSTALL_LAB_RESTART_PC.Content = TryFindResource("LAB_INSTALL_RESTART") as string;
                UpdateLayout();
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
