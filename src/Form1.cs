/*
 * Opens Microsoft Store pages, installs or removes packages through WinGet, and downloads and runs
 * offline installers, all by building command lines and handing them to external powershell or cmd
 * processes. RefreshAppState and RefreshSoftState read the registry and set each row's colours,
 * captions, enabled state and Tag. The two timers call them only while their tab is selected.
 * Click handlers act on the caption and Tag from the last refresh. DownloadInstall is the shared
 * path for offline packages. CheckSoftwareUpdate fills SoftwareInfo on a worker thread, and
 * DisplaySoft compares installed versions against it.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Win11EasyConfig
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        #region PowerShell&CommandLine的调用和获取输出结果的方法
        /// <summary>
        /// 执行PowerShell命令
        /// </summary>
        /// <param name="command">命令行命令</param>
        /// <param name="noWindow"></param>
        public static void ExecPowerShell(string command, bool noWindow, bool WaitExit = true, string EXE_FileName = "powershell")
        {
            // Starts the interpreter, then types the command and an exit line into its standard
            // input, so the command runs as one line of script. With WaitExit false the method
            // returns once the process starts and the child keeps running. Output and errors are
            // not redirected, so nothing comes back to the caller. A failing command is visible
            // only in the window, and only when noWindow is false.
            Process process = new Process();     //创建进程对象  
            process.StartInfo.FileName = EXE_FileName; //设定需要执行的命令  
            // The -nologo switch is only added for the default powershell. Any other executable,
            // such as the cmd passed by UninstallSoft, starts with no arguments and reads the
            // command from standard input the same way.
            if (EXE_FileName == "powershell")
                process.StartInfo.Arguments = "-nologo";
            // .NET requires UseShellExecute to be false whenever a standard stream is redirected,
            // as standard input is here.
            process.StartInfo.UseShellExecute = false;   //不使用系统外壳程序启动  
            process.StartInfo.RedirectStandardError = false; 
            process.StartInfo.RedirectStandardInput = true;  //重定向输入  
            process.StartInfo.RedirectStandardOutput = false;  //若想知道返回的执行结果，这里应为true  
            process.StartInfo.CreateNoWindow = noWindow;       //不创建窗口  
            process.Start();
            // The command and exit are separate lines. The exit line ends the interpreter once the
            // command returns, and that end is what WaitForExit below waits for.
            process.StandardInput.WriteLine(command);
            process.StandardInput.WriteLine("exit");
            process.StandardInput.AutoFlush = true;
            if (WaitExit)
            {
                process.WaitForExit();        //等待程序执行完退出进程  
            }
            // Close only frees the Process object. When WaitExit is false, the started interpreter
            // keeps running after this.
            process.Close();
        }

        /// <summary>
        /// 执行CMD命令，等待结束并返回输出结果
        /// </summary>
        /// <param name="command">命令行命令</param>
        /// <param name="EXE_FileName">命令行程序，如 cmd.exe</param>
        /// <param name="noWindow">是否不创建窗口</param>
        public static string ExecCMD(string command, string EXE_FileName, bool noWindow)
        {
            // Runs the command through the given interpreter with /c, so the interpreter exits
            // after that single command. Standard output is read to the end before WaitForExit,
            // which keeps the child from stalling on a full output pipe. Standard error is not
            // captured, so the returned string holds only standard output and may be empty.
            Process process = new Process();
            process.StartInfo.FileName = EXE_FileName;
            process.StartInfo.Arguments = "/c " + command;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;  //获取返回的执行结果
            process.StartInfo.CreateNoWindow = noWindow;
            process.Start();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            process.Close();
            return output;
        }

        /// <summary>
        /// 在微软商店中打开应用的详情页面
        /// </summary>
        private static void InstallAppUseMsstore(string ProductID)
        {
            // cmd's start hands the ms-windows-store URI to its registered handler, which opens
            // the product page for ProductID. The text output of the call is discarded.
            ExecCMD("start ms-windows-store://pdp/?ProductId=" + ProductID, "cmd.exe", true);
        }

        /// <summary>
        /// 安装应用
        /// </summary>
        /// <param name="InstallMode">0：打开微软商店详情页；1：在PowerShell窗口中用WinGet安装；2：用WinGet在后台安装</param>
        private static void InstallApp(string AppID, int InstallMode)
        {
            // Mode 0 only opens the store page and returns before any WinGet command is built.
            if (InstallMode == 0)
            {
                InstallAppUseMsstore(AppID);
                return;
            }
            // The -s msstore option limits the lookup to the store source, so AppID must be a
            // store product ID. The two accept flags answer the agreement prompts that would
            // otherwise wait for input.
            string CMD = "winget install --id " + AppID + " -s msstore --accept-package-agreements --accept-source-agreements";
            // Mode 1 shows the window and returns at once. Every other value, 2 included, runs
            // hidden and blocks the calling thread until WinGet exits.
            if (InstallMode == 1)
                ExecPowerShell(CMD, false, false);
            else
                ExecPowerShell(CMD, true);
        }

        /// <summary>
        /// 在PowerShell窗口中用WinGet卸载应用，AppID 为商店ID或包系列名
        /// </summary>
        private static void UninstallApp(string AppID)
        {
            // The ID is wrapped in quotes so a name with spaces stays one argument. The window is
            // visible and the call does not wait, so the caller never learns whether the removal
            // worked.
            ExecPowerShell("winget uninstall \"" + AppID + "\" --accept-source-agreements", false, false);
        }

        /// <summary>
        /// 安装或查看微软商店按钮
        /// </summary>
        private void button49_Click(object sender, EventArgs e)
        {
            // The same store ID drives the WinGet install, the store page and the uninstall in
            // button50_Click.
            string MSStoreAppID = "9WZDNCRFJBMP";
            // A 安装 caption means the store is shown as missing. Any other caption opens the
            // product page through mode 0.
            if ((sender as Button).Text == "安装")
            {
                var r = MessageBox.Show("您的系统中没有安装微软商店。请选择安装方案：\r\n\r\n1、点击“是”按钮：采用WinGet安装。推荐方案，但因为微软服务器经常抽风，有一定几率失败。\r\n" +
                    "2、点击“否”按钮：自动下载离线安装包并自动安装。建议当方案1失败时才使用方案2。注：此方案还能将Microsoft Store设置成预装应用，使新用户也能使用应用商店！\r\n\r\n点击“取消”按钮：取消操作，不作处理。",
                    "安装 微软商店", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // Yes installs through WinGet in a visible window and No downloads the offline
                // bundle. Cancel matches neither branch and does nothing.
                if (r == DialogResult.Yes)
                {
                    InstallApp(MSStoreAppID, 1);
                }
                else if(r == DialogResult.No)
                {
                    // The file name ends in .msixbundle, so DownloadInstall installs it for the
                    // current user and also provisions it for new accounts.
                    string strDownLoadUrl = "https://files.example:5244/d/aliyun/Microsoft.WindowsStore_neutral_._8wekyb3d8bbwe.msixbundle",
                    InputFilename = "Microsoft.WindowsStore_neutral_._8wekyb3d8bbwe.msixbundle",
                    Title = "正在下载最新版微软商店安装包(大小约 65MB），请您耐心等待......";
                    DownloadInstall(strDownLoadUrl, InputFilename, Title);
                }  
            }
            else
            {
                InstallApp(MSStoreAppID, 0);
            }
        }

        /// <summary>
        /// 卸载微软商店按钮
        /// </summary>
        private void button50_Click(object sender, EventArgs e)
        {
            // Only an explicit Yes runs the uninstall, and UninstallApp returns without waiting
            // for WinGet.
            if (MessageBox.Show("您确定要卸载微软商店 Microsoft Store 吗？\r\n\r\n卸载后将无法使用 Microsoft Store 查看应用详情、下载及更新应用。\r\n\r\n危险操作，请仔细考虑！！！", "卸载微软应用商店", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                UninstallApp("9WZDNCRFJBMP");
            }
        }

        /// <summary>
        /// Mode 2 runs hidden and waits, so the form stops responding until WinGet finishes.
        /// </summary>
        private void button91_Click(object sender, EventArgs e)
        {
            InstallApp("9WZDNCRFHWD2", 2);
        }

        /// <summary>
        /// ExecCMD waits for taskkill to return, so the package removal starts only after the named
        /// process has been ended. The package family name is passed to WinGet in place of a store
        /// ID.
        /// </summary>
        private void button92_Click(object sender, EventArgs e)
        {
            ExecCMD("taskkill /f /im WinStore.App.exe", "cmd.exe", true);
            UninstallApp("Microsoft.MicrosoftSolitaireCollection_8wekyb3d8bbwe");
        }

        /// <summary>
        /// Marks each row of tableLayoutPanel3 by whether an installed package key name starts with
        /// that row's prefix. With CurrentUserAppRadio checked it reads the per-user package list;
        /// otherwise it reads the all-users store and marks absent apps as not preinstalled.
        /// </summary>
        private void RefreshAppState()
        {
            // Keys are the numeric suffixes of the row labels, such as label35, and values are
            // package-name prefixes ending in an underscore. The underscore makes Microsoft.Paint_
            // match only names continuing with that underscore, so Microsoft.MSPaint_ stays a
            // separate row. Hashtable enumeration order is unspecified, but every row is handled
            // independently.
            Hashtable AppsInfoHT = new Hashtable
            {   { "35", "Microsoft.Windows.Photos_" },
                {"36", "Microsoft.WindowsCalculator_" },
                {"37", "Microsoft.WindowsAlarms_" },
                {"42","Microsoft.WindowsSoundRecorder_" },
                {"39", "Microsoft.WindowsNotepad_" },
                {"40", "Microsoft.Paint_" },
                {"47", "Microsoft.BingWeather_" },
                {"41", "Microsoft.ScreenSketch_" },
                { "52", "Microsoft.WindowsCamera_" },
                { "51", "Microsoft.549981C3F5F10_" },
                { "44", "Microsoft.WindowsTerminal_" },
                { "45", "Microsoft.ZuneMusic_"},
                { "46", "Microsoft.ZuneVideo_" },
                { "48", "Microsoft.BingNews_" },
                { "57", "Microsoft.VP9VideoExtensions_" },
                { "38", "DolbyLaboratories.DolbyVisionAccess_"},
                {"43", "Microsoft.AV1VideoExtension_" },
                {"56", "Microsoft.WebpImageExtension_"},
                { "53", "Microsoft.HEIFImageExtension_"},
                {"54", "Microsoft.RawImageExtension_" },
                {"55", "Microsoft.WebMediaExtensions_" },
                {"63", "microsoft.windowscommunicationsapps_" },
                {"64", "Microsoft.YourPhone_" },
                {"67", "Microsoft.XboxIdentityProvider_"},
                {"66", "Microsoft.GamingServices_"},
                {"60", "Microsoft.GamingApp_" },
                {"61", "Microsoft.XboxGamingOverlay_" },
                {"65", "Microsoft.XboxApp_" },
                {"50", "MicrosoftWindows.Client.WebExperience_"},
                {"77", "Microsoft.WindowsMaps_" },
                {"62", "Clipchamp.Clipchamp_"},
                {"59", "Microsoft.Getstarted_" },
                {"58", "Microsoft.WindowsStore_" },
                {"68", "Microsoft.MicrosoftStickyNotes_" },
                {"69", "Microsoft.MicrosoftOfficeHub_" },
                {"70", "Microsoft.MSPaint_"},
                {"71", "Microsoft.Todos_" },
                {"72","Microsoft.Microsoft3DViewer_" },
                {"73", "Microsoft.WindowsFeedbackHub_"},
                {"74", "Microsoft.GetHelp_" },
                {"75", "Microsoft.WindowsScan_" },
                {"76", "MicrosoftCorporationII.QuickAssist_" },
                {"49", "Ookla.SpeedtestbyOokla_"},
                {"78", "Microsoft.PowerAutomateDesktop_" },
                {"79", "Microsoft.MicrosoftSolitaireCollection_" },
                {"80", "Microsoft.PhotosLegacy_" },
                {"83", "Microsoft.XboxGameOverlay_"},
                {"84", "Microsoft.Xbox.TCUI_" },
                {"85", "Microsoft.XboxSpeechToTextOverlay_" },
                {"86", "Microsoft.HEVCVideoExtension_" },
                {"87", "MicrosoftCorporationII.MicrosoftFamily_" },
                {"88", "Microsoft.PowerToys.ImageResizerContextMenu_" },
                {"89", "40174MouriNaruto.NanaZipPreview_" },
                {"82", "Microsoft.HEVCVideoExtensions_" }
            };
            // Both branches locate rows the same way but show an absent app differently. Here the
            // install button stays enabled with 安装. In the all-users branch it is disabled and
            // widened over the uninstall cell.
            if (CurrentUserAppRadio.Checked)
            {
                // If the key cannot be opened, no row is touched and the rows keep what the
                // previous refresh set.
                RegistryKey rkSystemAPPS = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion\\AppModel\\SystemAppData");
                if (rkSystemAPPS != null)
                {
                    string[] APPS = rkSystemAPPS.GetSubKeyNames();
                    // Only the subkey names are needed, so the key is closed before the loop.
                    rkSystemAPPS.Close();
                    foreach (string Index in AppsInfoHT.Keys)
                    {
                        // The row is found by label name, and First throws if no label exists for
                        // a key. Every key in the table therefore needs a matching label in the
                        // panel.
                        Control NumberLabel = tableLayoutPanel3.Controls.Find("label" + Index, false).First();
                        // The install and uninstall buttons are taken as the next two controls
                        // after the label in tab order. Each row must keep the order label,
                        // install, uninstall.
                        Control InstallButton = NumberLabel.Parent.GetNextControl(NumberLabel,true);
                        Control UninstallButton = NumberLabel.Parent.GetNextControl(InstallButton, true);
                        // Undoes what the all-users view may have left from an earlier refresh: a
                        // two-column span, a disabled install button and a hidden uninstall
                        // button.
                        tableLayoutPanel3.SetColumnSpan(InstallButton, 1);
                        InstallButton.Enabled = true;
                        UninstallButton.Visible = true;
                        bool IsFindApp = false;
                        foreach (var SystemApp in APPS)
                        {
                            // The match is a case-insensitive prefix test. The first matching
                            // subkey wins and the inner loop stops there.
                            if (SystemApp.StartsWith(AppsInfoHT[Index].ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                NumberLabel.BackColor = Color.DarkGreen;
                                NumberLabel.ForeColor = Color.White;
                                InstallButton.Text = "详情";
                                InstallButton.ForeColor = Color.BlueViolet;
                                UninstallButton.Enabled = true;
                                IsFindApp = true;
                                NumberLabel.Tag = SystemApp;
                                break;

                            }
                        }
                        // Nothing matched, so the row returns to default colours with 安装 and a
                        // disabled uninstall button. The label's Tag is not cleared, so it keeps
                        // any name set by an earlier match.
                        if (!IsFindApp)
                        {
                            NumberLabel.BackColor = Color.Transparent;
                            NumberLabel.ForeColor = SystemColors.ControlText;
                            InstallButton.Text = "安装";
                            InstallButton.ForeColor = SystemColors.ControlText;
                            UninstallButton.Enabled = false;
                        }
                    }
                }
            }
            else
            {
                // This is the machine-wide store under HKLM. If it cannot be opened, the rows stay
                // unchanged.
                RegistryKey rkAllApps = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Appx\\AppxAllUserStore\\Applications");
                if (rkAllApps != null)
                {
                    string[] APPS = rkAllApps.GetSubKeyNames();
                    rkAllApps.Close();
                    foreach (string Index in AppsInfoHT.Keys)
                    {
                        Control NumberLabel = tableLayoutPanel3.Controls.Find("label" + Index, false).First();
                        Control InstallButton = NumberLabel.Parent.GetNextControl(NumberLabel, true);
                        Control UninstallButton = NumberLabel.Parent.GetNextControl(InstallButton, true);
                        bool IsFindApp = false;
                        foreach (var SystemApp in APPS)
                        {
                            if (SystemApp.StartsWith(AppsInfoHT[Index].ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                NumberLabel.BackColor = Color.DarkViolet;
                                NumberLabel.ForeColor = Color.White;
                                InstallButton.Text = "详情";
                                InstallButton.ForeColor = Color.BlueViolet;
                                InstallButton.Enabled = true;
                                // Reverts the two-column span that an earlier refresh gives an app
                                // missing from this store.
                                tableLayoutPanel3.SetColumnSpan(InstallButton, 1);
                                UninstallButton.Visible = true;
                                UninstallButton.Enabled = true;
                                IsFindApp = true;
                                NumberLabel.Tag = SystemApp;
                                break;
                            }
                        }
                        // The app is absent from the all-users store. The disabled install button
                        // reads 非预装应用 and spans two columns to cover the hidden uninstall button's
                        // cell.
                        if (!IsFindApp)
                        {
                            NumberLabel.BackColor = Color.Transparent;
                            NumberLabel.ForeColor = SystemColors.ControlText;
                            InstallButton.ForeColor = SystemColors.ControlText;
                            UninstallButton.Visible = false;
                            InstallButton.Text = "非预装应用";
                            InstallButton.Enabled = false;
                            tableLayoutPanel3.SetColumnSpan(InstallButton, 2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 定时刷新
        /// 只有在APP选项卡的时候才执行 RefreshAppState() 刷新APP列表
        /// </summary>
        private void AppTimer_Tick(object sender, EventArgs e)
        {
            // Refreshes only while tab index 3 is selected, so hidden tabs cause no registry reads
            // on each tick.
            if (tabControl1.SelectedIndex == 3)
            {
                RefreshAppState();
            }
        }

        private void button99_Click(object sender, EventArgs e)
        {
            // A 安装 caption downloads the .msix package, which DownloadInstall then installs and
            // provisions. Any other caption only shows a message box.
            string btext = (sender as Button).Text;
            if (btext == "安装")
            {
                DownloadInstall("https://files.example:5244/d/aliyun/IPA_XboxSpeechToTextOverlay_SpeechToTextOverlay_x64.msix", "IPA_XboxSpeechToTextOverlay_SpeechToTextOverlay_x64.msix", "正在下载 Xbox Game Speech Window 安装包文件，请稍候……");
            }
            else
            {
                MessageBox.Show("抱歉，此应用没有更多详情信息！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
                
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Routes the link to the WinGet version check and download flow.
            InstallWinGet();
        }

        /// <summary>
        /// Reads the installer package's full name from the per-user registry and parses its second
        /// underscore-separated field as a version. Only a version of at least 1.20.1881.0 triggers
        /// the extra question before the download. For example, Name_1.19.10173.0_x64__id yields
        /// 1.19.10173.0, which is lower, so the flow goes straight to the download prompt.
        /// </summary>
        private static void InstallWinGet()
        {
            // 查询本机WinGet版本，以免重复下载安装
            string WinGetPackageFullname = RegControl.GetKeyValueOfString("HKEY_CURRENT_USER\\Software\\Classes\\Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion\\AppModel\\SystemAppData\\Microsoft.DesktopAppInstaller_8wekyb3d8bbwe\\Schemas", "PackageFullName");
            // A null result skips the version check, and the download prompt follows.
            if (WinGetPackageFullname != null)
            {
                // A name with no second field, or with a field that is not a version, throws here.
                // The empty catch treats that like an old version and continues to the download
                // prompt.
                try
                {
                    var WinGetVersion = new Version(WinGetPackageFullname.Split('_')[1]);
                    var NewWinGetVersion = new Version("1.20.1881.0");
                    if (WinGetVersion >= NewWinGetVersion)
                    {
                        // MessageBoxDefaultButton.Button2 makes No the default, so pressing Enter
                        // cancels. Yes continues the download as a repair.
                        if (MessageBox.Show("检测到您的系统中已经安装了新版的Winget，无需再次下载安装了。\r\n\r\n但您仍然可以通过本工具修复已经损坏的Winget。如果您确定需要修复，可以继续下载安装。是否继续？\r\n\r\n点击“是”则继续下载安装流程，点击“否”则取消本次下载安装。", "已经安装新版啦！", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            return;
                        }
                    }
                }
                catch
                {

                }
               
            }

            if (MessageBox.Show("本工具采用WinGet来下载和修复APP。为了确保使用WinGet顺利安装本窗口中的APP，您需要将系统中的WinGet组件更新至最新版本。Win11系统自带的旧版本WinGet可能无法安装某些APP。\r\n\r\n接下来将自动下载最新版的 Microsoft.DesktopAppInstaller 软件安装包并自动安装，之后您就可以愉快地任意安装/卸载本窗口中展示的APP啦！\r\n\r\n此功能也可以用来修复系统的“应用安装程序”功能。\r\n\r\n请保持计算机连接网络，并点击“确定”继续。\r\n如果不想现在下载安装，点击“取消”。",
                "WinGet下载与安装", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                string DownLoadUrl = "https://files.example:5244/d/aliyun/Microsoft.DesktopAppInstaller_8wekyb3d8bbwe.msixbundle",
                    FileName = "Microsoft.DesktopAppInstaller_8wekyb3d8bbwe.msixbundle",
                    Title = "正在下载新版WinGet，请您耐心等待......";
                // The WinGet processes are killed after the download so the package can be
                // replaced. After installation, the source list is reset. Both commands run inside
                // the same PowerShell line that DownloadInstall builds.
                DownloadInstall(DownLoadUrl, FileName, Title, "taskkill /f /im winget.exe;taskkill /f /im WindowsPackageManagerServer.exe", "winget source reset --force");
            }
        }

        /// <summary>
        /// Builds one PowerShell line that does the whole job in order: set the window title,
        /// switch to the temp folder, fetch the downloader if it is missing, and delete any old
        /// copy of FileName. It then downloads Url, runs AfterDownloadCMD, installs the file
        /// according to its extension, runs LastCMD and deletes the file. The window is visible and
        /// the method returns at once, so success or failure is seen only in that window.
        /// </summary>
        public static void DownloadInstall(string Url, string FileName, string Title, string AfterDownloadCMD = "", string LastCMD = "")
        {
            // 此方法用于下载链接文件并尝试自动安装
            // 输入参数为 文件下载链接，下载后本地保存的文件名，显示的标题

            // 判断aria下载器是否存在，否则下载新包
            var AriaInstall = "";
            // The downloader archive's fetch and extraction are added to the script only when the
            // extracted executable is not already in the temp folder.
            if (!File.Exists(Path.GetTempPath() + "\\aria2-1.36.0-win-64bit-build1\\aria2c.exe"))
            {
                // Extracting into the current folder is expected to create the versioned folder
                // that the next cd enters. -Force overwrites a partly extracted earlier copy.
                AriaInstall = "iwr -Uri \"https://files.example:5244/d/aliyun/aria2-1.36.0-win-64bit-build1.zip\" -OutFile aria2c.zip;Expand-Archive aria2c.zip -DestinationPath ./ -Force;cls;";
            }
            // Remove-Item errors are discarded with 2>$null, so a missing old file prints nothing.
            // For the downloader, -c resumes a partial file, -x8 allows up to eight connections
            // per server, and -o saves under FileName. AfterDownloadCMD runs right after the
            // download and before any install step.
            string CMDLine = "$Host.UI.RawUI.WindowTitle =\"" + Title + "\";cls;cd $env:temp;" + AriaInstall
                + "cd aria2-1.36.0-win-64bit-build1;Remove-Item \".\\" + FileName + "\" -Force 2>$null;./aria2c \"" + Url + "\" -j8 -x8 -c --console-log-level=warn -o \"" + FileName + "\";" + AfterDownloadCMD + ";cls;";
            bool IsMicrosoftStoreApp = false;
            // The test is a case-insensitive suffix match, so Foo.AppxBundle and foo.appxbundle
            // both count as store packages.
            foreach (string AppExName in new string[] { ".msix", ".msixbundle", "AppxBundle" })
            {
                if (FileName.ToLower().EndsWith(AppExName.ToLower()))
                {
                    IsMicrosoftStoreApp = true;
                    break;
                }
            }
            if (IsMicrosoftStoreApp)
            {
                // Add-AppxPackage installs for the current user, and DISM then provisions the same
                // file for new accounts. /SkipLicense provisions without a license file. DISM's
                // /online operations need an elevated session.
                CMDLine += "Add-AppxPackage \".\\" + FileName + "\";dism /online /Add-ProvisionedAppxPackage /packagepath:\".\\" + FileName + "\" /SkipLicense;";
            }
            else if (FileName.ToLower().EndsWith(".zip"))
            {
                // A zip is expected to hold install.bat at its root. The archive is extracted to
                // tmp, the batch file runs there, and tmp is removed afterwards.
                CMDLine += "Expand-Archive '" + FileName + "' -DestinationPath .\\tmp -Force;cd tmp;.\\install.bat;cd ..;Remove-Item '.\\tmp' -Recurse;";
            }
            else if (FileName.ToLower().EndsWith(".exe"))
            {
                // An .exe is started directly. Files with any other extension are only downloaded
                // and then deleted.
                CMDLine += ".\\'" + FileName + "';";
            }
            // LastCMD is appended even when empty, which leaves an empty statement between two
            // semicolons. The downloaded file is deleted at the end, while the downloader folder
            // stays in the temp folder for reuse.
            CMDLine += LastCMD + ";del '" + FileName + "'";

            // The window is visible and the call does not wait, so the UI thread stays free while
            // the script runs.
            ExecPowerShell(CMDLine, false, false);
        }
        #endregion

        #region  实现“软件导航”选项卡中功能

        /// <summary>
        /// 服务器上的软件版本表（SoftID → 版本），检查软件更新之前为null
        /// </summary>
        Hashtable SoftwareInfo;

        /// <summary>
        /// Full registry paths in the form Registry.GetValue takes: a root name, then the subkey
        /// with a trailing backslash so a key name can be appended. The WOW6432Node prefix is where
        /// 32-bit installers record their uninstall data on 64-bit Windows.
        /// </summary>
        const string HKLMUninstall = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\",
            WOW64Uninstall = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\",
            HKCUUninstall = "HKEY_CURRENT_USER\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";

        /// <summary>
        /// “软件导航”中的软件：SoftID，显示名称，卸载信息所在的注册表键，替代的注册表键
        /// </summary>
        readonly List<Software> SoftwareCollections = new List<Software>
        {
            new Software("winrar", "WinRAR", HKLMUninstall + "WinRAR archiver", WOW64Uninstall + "WinRAR archiver"),
            new Software("notepad3", "Notepad3", HKLMUninstall + "Notepad3_is1"),
            new Software("xnviewmp", "XnView MP", HKLMUninstall + "XnViewMP_is1"),
            new Software("potplayer", "PotPlayer", HKLMUninstall + "PotPlayer64"),
            new Software("7zip", "7-Zip", HKLMUninstall + "7-Zip", WOW64Uninstall + "7-Zip"),
            new Software("everything", "Everything", HKLMUninstall + "Everything"),
            new Software("xshell", "Xshell", WOW64Uninstall + "Xshell 7"),
            new Software("xftp", "Xftp", WOW64Uninstall + "Xftp 7"),
            new Software("unlocker", "Unlocker", WOW64Uninstall + "Unlocker"),
            new Software("youdaonote", "有道云笔记", WOW64Uninstall + "YoudaoNote"),
            new Software("qq", "QQ", WOW64Uninstall + "QQ"),
            new Software("wx", "微信", WOW64Uninstall + "WeChat"),
            new Software("tim", "TIM", WOW64Uninstall + "TIM"),
            new Software("qqmusic", "QQ音乐", WOW64Uninstall + "QQMusic"),
            new Software("wps", "WPS Office", HKCUUninstall + "Kingsoft Office"),
            new Software("baidupan", "百度网盘", HKCUUninstall + "BaiduNetdisk"),
            new Software("aliyunpan", "阿里云盘", HKCUUninstall + "aDrive", HKLMUninstall + "aDrive"),
            new Software("quark", "夸克网盘", WOW64Uninstall + "QuarkCloudDrive"),
            new Software("raylink", "RayLink远程控制", HKLMUninstall + "RayLink"),
            new Software("git", "Git", HKLMUninstall + "Git_is1"),
            new Software("torgit", "TortoiseGit", "Installer\\UpgradeCodes\\9DB4B2479DB7D0E4394C61A2B0EE4FE8"),
            new Software("golanguage", "Go语言", "Installer\\UpgradeCodes\\AE4113C13C801E1109597FAC84421099"),
            new Software("onedrive", "OneDrive", HKCUUninstall + "OneDriveSetup.exe", WOW64Uninstall + "OneDriveSetup.exe"),
            new Software("sogouwubi", "搜狗五笔输入法", WOW64Uninstall + "SogouWBInput"),
            new Software("sogoupinyin", "搜狗拼音输入法", WOW64Uninstall + "SogouPY"),
            new Software("baidupinyin", "百度输入法", WOW64Uninstall + "BaiduPinyin"),
            new Software("wymusic", "网易云音乐", WOW64Uninstall + "网易云音乐"),
            new Software("kgmusic", "酷狗音乐", WOW64Uninstall + "KuGou8"),
            new Software("kwmusic", "酷我音乐", WOW64Uninstall + "KwMusic"),
            new Software("baidumusic", "千千音乐", WOW64Uninstall + "QianQianMusic"),
            new Software("bilibili", "哔哩哔哩", HKLMUninstall + "bilibili"),
            new Software("txvideo", "腾讯视频", WOW64Uninstall + "TencentVideo"),
            new Software("iqiyi", "爱奇艺", WOW64Uninstall + "IQIYI Video"),
            new Software("douyin", "抖音", HKCUUninstall + "douyin"),
            new Software("xigua-video", "西瓜视频", HKCUUninstall + "xigua-video"),
            new Software("weiyun", "腾讯微云", HKLMUninstall + "Weiyun"),
            new Software("vmlite", "VMware Workstation", HKLMUninstall + "{7B5BDDF4-AB1A-4B4E-A50F-5B5E37D2ACD8}"),
            new Software("vbox", "VirtualBox", "Installer\\UpgradeCodes\\D50A563CB6E653A4A8A6C3DDEF4C1A9E"),
            new Software("mcloud", "移动云盘", WOW64Uninstall + "mCloud"),
            new Software("mgtv", "芒果TV", WOW64Uninstall + "MGTV"),
            new Software("123pan", "123云盘", HKLMUninstall + "123pan"),
        };

        private void IUButtonClick(object sender, EventArgs e)
        {
            // Shared handler where the caption picks the action and the Tag supplies the ID. 安装
            // and 详情 both open the store page, 卸载 passes the Tag to WinGet, and any other caption
            // does nothing.
            Button theButton = (Button)sender;
            switch (theButton.Text)
            {
                case "安装":
                    InstallApp(theButton.Tag.ToString(), 0);
                    break;
                case "卸载":
                    UninstallApp(theButton.Tag?.ToString());
                    break;
                case "详情":
                    InstallApp(theButton.Tag.ToString(), 0);
                    break;
            }
        }

        private void AppRadio_Click(object sender, EventArgs e)
        {
            // Switching between the current-user and all-users views refreshes at once instead of
            // waiting for the timer.
            RefreshAppState();
        }

        private void button109_Click(object sender, EventArgs e)
        {
            // 安装 downloads a zip whose install.bat performs the installation. Any other caption
            // opens the store page.
            string btext = (sender as Button).Text;
            if (btext == "安装")
            {
                DownloadInstall("https://files.example:5244/d/aliyun/HEVCVideoExtensions.zip", "HEVCVideoExtensions.zip", "正在下载 HEVC视频扩展 安装包（大小约9MB），请耐心等待......");
            }
            else
            {
                InstallApp("9NMZLZ57R3T7", 0);
            }
        }

        private void button101_Click(object sender, EventArgs e)
        {
            // The file name ends in AppxBundle, which DownloadInstall treats as a store package to
            // install and provision.
            string btext = (sender as Button).Text;
            if (btext == "安装")
            {
                DownloadInstall("https://files.example:5244/d/aliyun/Microsoft.HEVCVideoExtension_neutral_._8wekyb3d8bbwe.AppxBundle",
       "Microsoft.HEVCVideoExtension_neutral_._8wekyb3d8bbwe.AppxBundle",
       "正在下载 来自设备制造商的HEVC视频扩展 安装包（大小约9MB），请耐心等待......");
            }
            else
            {
                InstallAppUseMsstore("9N4WGH0Z6VHQ");
            }
        }

        private void button123_Click(object sender, EventArgs e)
        {
            // Writes a small HTML page to the temp folder and opens it through explorer, which
            // hands it to the .html handler. The file is overwritten on each click.
            string htmlContent = "<html><head><title>Windows11轻松设置打赏 - 您的支持就是我的动力！</title></head><body><img src=\"http://files.example:5244/d/aliyun/win11easyconfig-reward.png\" style=\"display: block;margin:0 auto\"></body></html>";
            File.WriteAllText(Path.GetTempPath() + "\\ds.html", htmlContent);
            ExecCMD("explorer \"%temp%\\ds.html\"", "cmd.exe", true);
        }

        /// <summary>
        /// 使用随系统自带的EXE卸载程序卸载软件
        /// </summary>
        private void UninstallSoft(object sender, EventArgs e)
        {
            // The Tag holds the uninstall command that DisplaySoft set, and null is shown as not
            // installed.
            Button theButton = sender as Button;
            if (theButton.Tag != null)
            {
                string CMD = theButton.Tag.ToString();
                //上述直接获取到的UninstallString注册表项的值存在不带引号或双引号不完整的情况
                //所以下面统一预处理CMD，确保符合标准格式，双引号完全匹配
                if (!CMD.StartsWith("\""))
                {
                    CMD = CMD.Insert(0, "\"");
                    int exeposition = CMD.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
                    CMD = CMD.Insert(exeposition + 4, "\"");
                }
                // The command is typed into a hidden cmd through standard input, and the form
                // waits until cmd exits.
                ExecPowerShell(CMD, true, true, "cmd");
            }
            else
            {
                MessageBox.Show("您未安装此软件", "软件未安装", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// For each entry, finds its row controls, decides which registry key holds its uninstall
        /// data, and passes both to DisplaySoft.
        /// </summary>
        private void RefreshSoftState()
        {
            foreach (Software software in SoftwareCollections)
            {
                // 通过控件名找到安装按钮，再依次找到卸载按钮和状态标签
                var button = tableLayoutPanel4.Controls.Find(software.SoftID + "InstallButton", false).FirstOrDefault() as Button;
                // The uninstall button and the state label follow the install button in tab order.
                // That order must be kept, as must the SoftID + "InstallButton" control name.
                var UninstallButton = button.Parent.GetNextControl(button, true) as Button;
                var StateLabel = UninstallButton.Parent.GetNextControl(UninstallButton, true) as Label;
                // 将节点取出后创建Registry对象，然后获取Key下的键值对来构建控件文本
                string base_key = software.RegKey;
                // 如果软件安装过程中会产生GUID未知的WindowsInstaller安装文件的节点，就需要先进行转换
                if (base_key.StartsWith("Installer\\UpgradeCodes"))
                {
                    // 用LINQ的First方法获取到UpgradeCodes注册表键下的第一个值

                    RegistryKey RegKeyClassesRoot = Registry.ClassesRoot.OpenSubKey(base_key);
                    // For an Installer UpgradeCodes entry, the value names under that HKCR key are
                    // read. The first name becomes a product folder under the system account's
                    // Installer UserData, whose InstallProperties holds DisplayVersion.
                    if (RegKeyClassesRoot != null)
                    {
                        var firstValue = RegKeyClassesRoot.GetValueNames()?.First();
                        RegKeyClassesRoot.Close();
                        if (firstValue != null)
                            base_key = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Installer\\UserData\\S-1-5-18\\Products\\" + firstValue + "\\InstallProperties";
                    }
                }
                // 判断是否存在此节点，如果此节点没有内容就改变路径到RegKey2
                // RegKey指向第一个节点，也可能不存在 RegKey2指向替代节点
                if (software.RegKey2 != null && Registry.GetValue(software.RegKey, "DisplayVersion", null) == null)
                {
                    // The alternate key is used only when the primary key has no DisplayVersion.
                    // For example, 7-Zip is read from the 64-bit uninstall key when present and
                    // from WOW6432Node otherwise. Entries with one key have a null RegKey2 and
                    // always keep the primary.
                    base_key = software.RegKey2;
                }
                DisplaySoft(base_key, StateLabel, button, UninstallButton);
            }
        }

        private void DisplaySoft(string base_key, Label StateLabel, Button InstallButton, Button UninstallButton)
        {
            // A missing DisplayVersion puts the row in its not-installed state. Otherwise the
            // version is shown and compared with SoftwareInfo once that table has been fetched.
            string version = RegControl.GetKeyValueOfString(base_key, "DisplayVersion");
            if (version == null)
            {
                StateLabel.Text = "未安装";
                StateLabel.BackColor = Color.Red;
                StateLabel.ForeColor = Color.Wheat;
                InstallButton.Text = "一键安装";
                InstallButton.ForeColor = Color.RoyalBlue;
                // Clearing the Tag is what makes UninstallSoft report the software as not
                // installed.
                UninstallButton.Tag = null;
                UninstallButton.Enabled = false;
                // SoftwareInfo stays null until an update check succeeds. The install button's Tag
                // is the SoftID used as the lookup key.
                if (SoftwareInfo != null && SoftwareInfo[InstallButton.Tag.ToString()] != null)
                {
                    string serverversion = SoftwareInfo[InstallButton.Tag.ToString()].ToString();
                    var ToolTipMessage = "服务器上此软件版本为：" + serverversion;
                    // The tooltip is set only when its text changes, so repeated timer ticks do
                    // not reset it.
                    if (toolTip1.GetToolTip(InstallButton) != ToolTipMessage)
                    {
                        toolTip1.SetToolTip(InstallButton, ToolTipMessage);
                    }
                }
                
            }
            else
            {
                StateLabel.Text = "已安装 版本：" + version;
                StateLabel.BackColor = Color.Green;
                StateLabel.ForeColor = Color.WhiteSmoke;
                // This section processes the status of the software update.
                if (SoftwareInfo != null && SoftwareInfo[InstallButton.Tag.ToString()] != null)
                {
                    string serverversion = SoftwareInfo[InstallButton.Tag.ToString()].ToString();
                    Version versionb = null;
                    Version serverversionb = null;
                    // Both strings are parsed as System.Version, which needs at least two parts,
                    // so a single number such as 8 throws. The fallback prefixes 0. to both
                    // values: installed 7.1 against server 8 becomes 0.7.1 against 0.8, which
                    // counts as an update.
                    try
                    {
                        versionb = new Version(version);
                        serverversionb = new Version(serverversion);
                    }
                    catch
                    {
                        try
                        {
                            versionb = new Version("0." + version);
                            serverversionb = new Version("0." + serverversion);
                        }
                        catch
                        {
                        }
                    }

                    if (versionb < serverversionb)
                    {
                        // An older local version turns the install button into 立即更新 on an
                        // orange-red background, with the server version in the tooltip.
                        InstallButton.Text = "立即更新";
                        InstallButton.BackColor = Color.OrangeRed;
                        InstallButton.ForeColor = Color.WhiteSmoke;
                        toolTip1.SetToolTip(InstallButton, "检测到此软件已有新版：" + serverversion + "\r\n建议立即更新。");
                    }
                    else
                    {
                        InstallButton.Text = "修复安装";
                        InstallButton.BackColor = Color.Transparent;
                        // A newer local version and an equal one both keep 修复安装. They differ only
                        // in the tooltip text and the text colour.
                        if (versionb > serverversionb)
                        {
                            var ToolTipMessage = "服务器上此软件版本为：" + serverversion + "\r\n您安装的版本比服务器上的还要新哦！\r\n请谨慎修复安装。建议您通知软件作者及时更新此软件。";
                            if (toolTip1.GetToolTip(InstallButton) != ToolTipMessage)
                            {
                                toolTip1.SetToolTip(InstallButton, ToolTipMessage);
                            }
                            InstallButton.ForeColor = Color.DarkBlue;
                        }
                        else
                        {
                            var ToolTipMessage = "恭喜，此软件您安装的版本和服务器上的一致！";
                            if (toolTip1.GetToolTip(InstallButton) != ToolTipMessage)
                            {
                                toolTip1.SetToolTip(InstallButton, ToolTipMessage);
                            }
                            InstallButton.ForeColor = Color.ForestGreen;
                        }
                    }
                } else
                {
                    // SoftwareInfo is missing or has no entry for this SoftID, so the tooltip is
                    // cleared and the plain repair caption is shown.
                    toolTip1.SetToolTip(InstallButton, null);
                    InstallButton.Text = "修复安装";
                    InstallButton.BackColor = Color.Transparent;
                    InstallButton.ForeColor = Color.ForestGreen;
                }


                // When UninstallString is missing but WindowsInstaller is 1, an msiexec command is
                // built from the last path segment of base_key. For example, ...\Uninstall\{GUID}
                // gives msiexec.exe /x{GUID}.
                string UninstallString = RegControl.GetKeyValueOfString(base_key, "UninstallString");
                if (UninstallString == null)
                {
                    // 判断当前是否有 WindowsInstaller 的值
                    if (RegControl.GetKeyValueOfInt(base_key, "WindowsInstaller") == 1)
                    {
                        // 如果WindowsInstaller项值为1 
                        //那么 使用 KEY的末尾GUID作为唯一ID，GUID+=/x号，作为命令行组合，物理卸载软件
                        // GUID为 Windows Installer key下的最后一项，卸载命令为msiexec.exe /x之后 接 GUID
                        // 文档地址 https://learn.microsoft.com/en-us/windows/win32/msi/standard-installer-command-line-options
                        var GUID = base_key.Split("\\".ToCharArray()).Last();
                        UninstallString = "msiexec.exe /x" + GUID;
                    }

                }
                // The Tag may still be null here when neither value exists. The button is enabled
                // anyway, and UninstallSoft then shows the not-installed message.
                UninstallButton.Tag = UninstallString;
                UninstallButton.Enabled = true;
            }
        }

        private void SoftTimer_Tick(object sender, EventArgs e)
        {
            // Refreshes only while tab index 4 is selected. Each tick re-reads the registry for
            // every entry in SoftwareCollections.
            if (tabControl1.SelectedIndex == 4)
            {
                RefreshSoftState();
            }
        }

        private void DownloadInstallExe(object sender, EventArgs e)
        {
            Button theButton = sender as Button;
            // The display name comes from the control before the button in tab order. Its line
            // breaks are flattened for the dialog and the window title.
            string SoftName = theButton.Parent.GetNextControl(theButton, false).Text.Replace("\r\n"," ");
            // With checkBox4 checked the user is asked first; when it is unchecked, the download
            // starts straight away.
            if (checkBox4.Checked)
            {
                if(MessageBox.Show("即将为您一键安装 "+ SoftName + " ，是否继续？","一键安装",MessageBoxButtons.YesNo,MessageBoxIcon.Question)== DialogResult.No)
                { 
                    return;
                }
            }
            

            // Maps the SoftID held in the button's Tag to a file name on the download host. The
            // extension decides how DownloadInstall installs it: .zip runs install.bat from the
            // archive and .exe runs directly. The table is rebuilt on every click.
            Hashtable SoftUrlHashTable = new Hashtable();
            SoftUrlHashTable.Add("winrar", "winrar-x64-sc-SI.zip");
            SoftUrlHashTable.Add("notepad3", "Notepad3_x64_SI.zip");
            SoftUrlHashTable.Add("xnviewmp", "XnViewMP-win-x64-SI.zip");
            SoftUrlHashTable.Add("potplayer", "PotPlayerSetup64-SI.zip");
            SoftUrlHashTable.Add("7zip", "7z.zip");
            SoftUrlHashTable.Add("everything", "everything-SI.zip");
            SoftUrlHashTable.Add("xshell", "XshellP_SI.zip");
            SoftUrlHashTable.Add("xftp", "XftpP_SI.zip");
            SoftUrlHashTable.Add("unlocker", "unlocker-SI.zip");
            SoftUrlHashTable.Add("youdaonote", "youdaonote-SI.zip");

            SoftUrlHashTable.Add("qq", "QQ_Setup.exe");
            SoftUrlHashTable.Add("wx", "WeChatSetup.exe");
            SoftUrlHashTable.Add("tim", "TimSetup.exe");
            SoftUrlHashTable.Add("qqmusic", "QQMusic_YQQWinPCDL.exe");
            SoftUrlHashTable.Add("wps", "WPS2019_JM.exe");
            SoftUrlHashTable.Add("baidupan", "BaiduNetdisk_Setup.exe");
            SoftUrlHashTable.Add("aliyunpan", "aDrive.exe");
            SoftUrlHashTable.Add("quark", "QuarkCloudDrive.exe");
            SoftUrlHashTable.Add("raylink", "RayLink_Setup.exe");
            SoftUrlHashTable.Add("git", "Git-64-bit.exe");
            SoftUrlHashTable.Add("torgit", "TortoiseGit-SI.zip");
            SoftUrlHashTable.Add("golanguage", "go-SI.zip");
            SoftUrlHashTable.Add("onedrive", "OneDriveSetup.exe");


            SoftUrlHashTable.Add("sogouwubi", "sogou_wubi.zip");
            SoftUrlHashTable.Add("sogoupinyin", "sogou_pinyin.zip");
            SoftUrlHashTable.Add("baidupinyin", "BaiduPinyinSetup.zip");

            SoftUrlHashTable.Add("wymusic", "NeteaseCloudMusic_Music_official.zip");
            SoftUrlHashTable.Add("kgmusic", "kugou.zip");
            SoftUrlHashTable.Add("kwmusic", "kwmusic.zip");
            SoftUrlHashTable.Add("baidumusic", "qianqian_music.zip");

            SoftUrlHashTable.Add("bilibili", "bili_win-install.zip");
            SoftUrlHashTable.Add("txvideo", "TencentVideo.zip");
            SoftUrlHashTable.Add("iqiyi", "IQIYIsetup.zip");
            SoftUrlHashTable.Add("douyin", "douyin-downloader.zip");
            SoftUrlHashTable.Add("xigua-video", "xigua-video.zip");

            SoftUrlHashTable.Add("weiyun", "WeiyunApp-Setup-X64.zip");


            SoftUrlHashTable.Add("vmlite", "VMware-Workstation-Lite.exe");
            SoftUrlHashTable.Add("vbox", "VirtualBox-Win.zip");

            SoftUrlHashTable.Add("mcloud", "mCloud_Setup.zip");
            SoftUrlHashTable.Add("mgtv", "mgtv_setup.zip");
            SoftUrlHashTable.Add("123pan", "123PanSetup.zip");

            string BaseURL = "https://files.example:5244/d/aliyun/";
            // The same name is used for the URL and for the saved file, so the name that
            // DownloadInstall deletes matches the downloaded file.
            string FileName = (string)SoftUrlHashTable[theButton.Tag.ToString()];
            DownloadInstall(BaseURL+ FileName, FileName, "正在下载 " + SoftName + " 安装文件，请稍候……");

        }

        private void CheckSoftwareUpdateButton_Click(object sender, EventArgs e)
        {
            // The check runs on a new thread so the download wait does not freeze the form. The
            // thread is a foreground thread, so the process stays alive until the check ends, even
            // if the form closes.
            Thread st = new Thread(CheckSoftwareUpdate);
            st.Start();
        }

        private void CheckSoftwareUpdate()
        {
            // Disables the button on the UI thread so a second check cannot start while this one
            // runs.
            Invoke((Action)(() =>
            {
                CheckSoftwareUpdateButton.Text = "检测中……";
                CheckSoftwareUpdateButton.Enabled = false;
            }));
            // Waits for the hidden PowerShell to save the XML into the temp folder. If no file is
            // present afterwards, Load below throws and the error message is shown.
            ExecPowerShell("cd $env:temp;iwr -Uri \"http://files.example:5244/d/aliyun/win11easyconfig_software.xml\" -OutFile win11easyconfig_software.xml", true);
            string filePath = Path.GetTempPath() + "\\win11easyconfig_software.xml";
            try
            {
                XmlDocument doc = new XmlDocument();
                // A null XmlResolver keeps the load from fetching external DTDs or entities.
                doc.XmlResolver = null;
                doc.Load(filePath);
                Hashtable ht = new Hashtable();
                // Each child of the root becomes one entry: its id attribute is the SoftID and its
                // text is the server version. A child without attributes, a missing id or a
                // duplicate id throws. That ends in the failure message and leaves SoftwareInfo
                // unchanged.
                foreach (XmlNode child in doc.DocumentElement.ChildNodes)
                {
                    ht.Add(child.Attributes["id"].Value, child.InnerText);
                }
                // The reference is replaced in a single assignment only after the whole table is
                // built. A refresh on the UI thread therefore sees either the old table or the
                // complete new one.
                SoftwareInfo = ht;
                // The message box is shown from the worker thread, so it is not modal to the form.
                MessageBox.Show("获取软件信息成功！\r\n\r\n若软件有更新，您可以通过“立即更新”按钮升级至最新版本！", "检测软件信息完成", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception)
            {
                MessageBox.Show("检查软件版本信息失败。可能服务器忙，请稍后再试。", null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Invoke needs the form's window handle and throws without one. The check skips the
            // re-enable when the handle is gone.
            if (IsHandleCreated) // 窗口可能已在检测期间关闭
                Invoke((Action)(() =>
                {
                    CheckSoftwareUpdateButton.Enabled = true;
                    CheckSoftwareUpdateButton.Text = "检查软件更新";
                }));
        }

        #endregion

        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Version and release text are fixed strings here and are not read from the assembly.
            string SoftWareVersion = "v1.04Beta", ReleaseDate = "2023-07-24";
            MessageBox.Show("Windows 11 轻松设置\r\n\r\n软件作者：jaldalin\r\n软件版本：" + SoftWareVersion + "\r\n发布日期：" + ReleaseDate + "\r\n\r\n发布说明：此版本发布于PCBeta远景论坛Windows11版块。" +
                "\r\n\u3000\u3000\u3000\u3000\u3000本人的远景论坛ID号为：ralnolix\r\n\r\n此软件仅为测试使用Windows11而编写，使用者需自行承担风险。" +
                "\r\n本软件完全免费使用。如果能打赏便是对我最大的鼓励😊。\r\n\r\n反馈联系邮箱：feedback@mail.example"
                , "关于 Windows 11 轻松设置", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }
    }
}
