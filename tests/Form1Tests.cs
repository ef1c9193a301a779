/*
 * Drives a shown Form1 through its controls: tests seed registry keys, click buttons, and read
 * back control text, colours and the command log. The constructor starts a timer that answers
 * modal dialogs from the answers queue. WaitFor pumps the message loop, so that timer, the form's
 * own timers and any queued UI work all advance while a test waits. Exceptions on the UI thread
 * are collected rather than thrown, and every poll of WaitFor first asserts there are none.
 * Registry entries, timers and temp folders add undo actions to cleanup, which Dispose runs after
 * the form is disposed.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Win11EasyConfig.Tests
{
    /// <summary>
    /// Each test works on a real Form1, reached through its controls; input is Mono's registry,
    /// output the controls, the temp folder and the log of the shell stand-in (stubs/ on PATH).
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// Per-user package data; a subkey named after a package family makes that app count as
        /// installed for the current user.
        /// </summary>
        const string AppData = @"Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\SystemAppData\";
        /// <summary>
        /// Relative to HKLM; a subkey here with a DisplayVersion makes the software page report
        /// that version.
        /// </summary>
        const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        /// <summary>
        /// GetTempFileName creates the file at once; its path reaches child processes through
        /// STUBS_LOG, and Log reads it back.
        /// </summary>
        readonly string log = Path.GetTempFileName();
        /// <summary>
        /// Run in order by Dispose, so no registry keys or folders carry over into the next test.
        /// </summary>
        readonly List<Action> cleanup = new List<Action>();
        readonly List<Exception> errors = new List<Exception>();
        /// <summary>
        /// Caption of every modal dialog seen, in order, so a test can check which message appeared
        /// last.
        /// </summary>
        readonly List<string> captions = new List<string>();
        /// <summary>
        /// One reply is consumed per dialog; Answer waits until the queue is empty.
        /// </summary>
        readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        readonly Form1 form;

        public Form1Tests()
        {
            // Set before the form is built so every process it starts inherits the log path;
            // STUBS_FILES is cleared because one test sets it and all tests share this process's
            // environment.
            Environment.SetEnvironmentVariable("STUBS_LOG", log);
            Environment.SetEnvironmentVariable("STUBS_FILES", null);
            // Without a handler, an exception in an event handler would open the default error
            // dialog and stall the test.
            Application.ThreadException += OnError;
            form = new Form1();
            // PerformClick does nothing on a control that cannot be selected, and controls of a
            // form that is not visible cannot be.
            form.Show();
            // answers modal dialogs in turn; an unexpected one fails the test instead of hanging it
            var answerer = new System.Windows.Forms.Timer { Interval = 100 };
            answerer.Tick += (s, e) =>
            {
                // ToArray copies OpenForms first, because closing dialogs changes that collection.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f != form).ToArray())
                {
                    captions.Add(dialog.Text);
                    // With no reply queued, the dialog is still closed with Cancel, so the test
                    // fails on the recorded error instead of blocking in a modal loop.
                    if (answers.Count == 0) errors.Add(new Exception("unexpected dialog: " + dialog.Text));
                    dialog.DialogResult = answers.Count == 0 ? DialogResult.Cancel : answers.Dequeue();
                }
            };
            answerer.Start();
            cleanup.Add(answerer.Dispose);
        }

        /// <summary>
        /// Only records the exception; it surfaces at the next WaitFor, which runs on this same
        /// thread.
        /// </summary>
        void OnError(object sender, ThreadExceptionEventArgs e) => errors.Add(e.Exception);

        public void Dispose()
        {
            Application.ThreadException -= OnError;
            // Form.Dispose also disposes components, which holds AppTimer and SoftTimer, so they
            // stop before cleanup removes registry keys.
            form.Dispose();
            cleanup.ForEach(a => a());
            File.Delete(log);
        }

        void SetValue(RegistryKey root, string path, string name, object value)
        {
            // CreateSubKey opens an existing key or creates it along with missing parents, so
            // repeated calls on one path add or overwrite values.
            using (var key = root.CreateSubKey(path)) key.SetValue(name, value);
            // With throwOnMissingSubKey false, a path registered twice or already gone is skipped
            // without error.
            cleanup.Add(() => root.DeleteSubKeyTree(path, false));
        }

        void WaitFor(Func<bool> done, int timeout = 5000)
        {
            var start = DateTime.Now;
            while (true)
            {
                // Checked before done(), so an exception on the UI thread fails with its own
                // message instead of a timeout.
                Assert.Empty(errors);
                if (done()) return;
                Assert.True((DateTime.Now - start).TotalMilliseconds < timeout, "timed out; log: " + Log());
                // DoEvents runs pending timer ticks, invokes and clicks on this thread; without it
                // nothing a test waits for could change.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// A missing file reads as empty, because a test may delete the log to start over.
        /// </summary>
        string Log() => File.Exists(log) ? File.ReadAllText(log) : "";

        void WaitForLog(string text) => WaitFor(() => Log().Contains(text));

        /// <summary>
        /// Single fails if the name is missing or used twice.
        /// </summary>
        T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Relies on the TabIndex values NewCell sets: row i of the app page has label 3i, install
        /// 3i+1 and uninstall 3i+2, so for Photos, row 0, the label is 0, install 1 and uninstall
        /// 2.
        /// </summary>
        Button Next(Control control) => (Button)control.Parent.GetNextControl(control, true);

        Label AppLabel(string number) => Find<Label>("label" + number);

        void Click(Button button, params DialogResult[] answer) => Answer(button.PerformClick, answer);

        void Answer(Action action, params DialogResult[] answer)
        {
            // If fewer dialogs open than replies were queued, the wait below times out; if more
            // open, the answerer records an error.
            Array.ForEach(answer, answers.Enqueue);
            action();
            WaitFor(() => answers.Count == 0);
        }

        Button Install(string softID) => Find<Button>(softID + "InstallButton");

        /// <summary>
        /// Software rows use TabIndex 4i to 4i+3 for name, install, uninstall and state, so the
        /// state label is two steps past the install button; row 1, for example, gives install 5,
        /// uninstall 6 and state 7.
        /// </summary>
        Label State(string softID) => (Label)Find<TableLayoutPanel>("tableLayoutPanel4").GetNextControl(Next(Install(softID)), true);

        void ShowSoftwarePage(Func<bool> done)
        {
            // Index 4 is the software page; the wait follows because its state labels are created
            // empty.
            Find<TabControl>("tabControl1").SelectedIndex = 4;
            WaitFor(done);
        }

        static string Temp(string name) => Path.Combine(Path.GetTempPath(), name);

        [Fact]
        public void CurrentUserAppsShowInstalledFromSystemAppData()
        {
            SetValue(Registry.CurrentUser, AppData + "Microsoft.WindowsCalculator_8wekyb3d8bbwe", "x", "1");
            Label calculator = AppLabel("36"), photos = AppLabel("35");
            // The current-user view is refreshed by a timer, hence the wait; an installed row then
            // shows 详情 with uninstall enabled, and an absent app keeps 安装 with uninstall disabled.
            WaitFor(() => Next(calculator).Text == "详情");
            Assert.Equal(Color.DarkGreen, calculator.BackColor);
            Assert.True(Next(Next(calculator)).Enabled);
            Assert.Equal("安装", Next(photos).Text);
            Assert.False(Next(Next(photos)).Enabled);
        }

        [Fact]
        public void AllUsersAppsShowProvisionedOnly()
        {
            // The all-users view reads AppxAllUserStore, whose key name includes version and
            // architecture; the calculator row must still match it.
            SetValue(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Appx\AppxAllUserStore\Applications\Microsoft.WindowsCalculator_11.2210.0.0_x64__8wekyb3d8bbwe", "x", "1");
            // No wait follows, so the radio click must refresh the rows synchronously.
            Find<RadioButton>("AllUserAppRadio").PerformClick();
            Label calculator = AppLabel("36"), photos = AppLabel("35");
            Assert.Equal(Color.DarkViolet, calculator.BackColor);
            Assert.Equal("详情", Next(calculator).Text);
            Assert.Equal("非预装应用", Next(photos).Text);
            // A row that is not provisioned gets one button spanning both button columns, with the
            // uninstall button hidden; switching back must undo this.
            Assert.Equal(2, Find<TableLayoutPanel>("tableLayoutPanel3").GetColumnSpan(Next(photos)));
            Assert.False(Next(Next(photos)).Visible);
            Find<RadioButton>("CurrentUserAppRadio").PerformClick();
            Assert.Equal("安装", Next(photos).Text);
        }

        [Fact]
        public void AppInstallAndUninstallUseTheRowsId()
        {
            SetValue(Registry.CurrentUser, AppData + "Microsoft.WindowsCalculator_8wekyb3d8bbwe", "x", "1");
            // Photos is absent, so install opens its Store page, using the row's Tag, through
            // cmd.exe without any dialog.
            Click(Next(AppLabel("35")));
            Assert.Contains("cmd.exe: start ms-windows-store://pdp/?ProductId=9WZDNCRFJBH4", Log());
            // Refreshes the rows now so the calculator's uninstall button is already enabled;
            // PerformClick on a disabled button would do nothing.
            Find<RadioButton>("CurrentUserAppRadio").PerformClick();
            Click(Next(Next(AppLabel("36"))));
            WaitForLog("powershell: winget uninstall \"9WZDNCRFHVN5\"");
        }

        [Fact]
        public void StoreSolitaireAndHevcRowsUseTheirOwnWays()
        {
            Find<RadioButton>("CurrentUserAppRadio").PerformClick();
            // The Store row asks first: Yes installs it through winget from msstore, and No
            // downloads the msixbundle and adds it.
            Click(Next(AppLabel("58")), DialogResult.Yes);
            WaitForLog("powershell: winget install --id 9WZDNCRFJBMP -s msstore --accept-package-agreements");
            Click(Next(AppLabel("58")), DialogResult.No);
            WaitForLog("-o \"Microsoft.WindowsStore_neutral_._8wekyb3d8bbwe.msixbundle\";;cls;Add-AppxPackage");
            Click(Next(AppLabel("79")));
            Assert.Contains("powershell: winget install --id 9WZDNCRFHWD2 -s msstore", Log());
            Click(Next(AppLabel("82")));
            WaitForLog("Expand-Archive 'HEVCVideoExtensions.zip' -DestinationPath .\\tmp -Force;cd tmp;.\\install.bat");
            Click(Next(AppLabel("86")));
            WaitForLog("Add-AppxPackage \".\\Microsoft.HEVCVideoExtension_neutral_._8wekyb3d8bbwe.AppxBundle\"");
            Click(Next(AppLabel("85")));
            WaitForLog("IPA_XboxSpeechToTextOverlay_SpeechToTextOverlay_x64.msix");

            // Once these package keys exist, the special rows count as installed and their install
            // buttons open Store pages instead; the joined assertion also checks the order of the
            // log lines.
            foreach (var app in new[] { "WindowsStore", "MicrosoftSolitaireCollection", "HEVCVideoExtensions", "HEVCVideoExtension", "XboxSpeechToTextOverlay" })
                SetValue(Registry.CurrentUser, AppData + "Microsoft." + app + "_8wekyb3d8bbwe", "x", "1");
            Find<RadioButton>("CurrentUserAppRadio").PerformClick();
            Click(Next(AppLabel("58")));
            Click(Next(AppLabel("82")));
            Click(Next(AppLabel("86")));
            Assert.Contains("ProductId=9WZDNCRFJBMP\ncmd.exe: start ms-windows-store://pdp/?ProductId=9NMZLZ57R3T7\ncmd.exe: start ms-windows-store://pdp/?ProductId=9N4WGH0Z6VHQ", Log());
            // An installed row 85 shows a 提示 dialog instead of running a command.
            Click(Next(AppLabel("85")), DialogResult.OK);
            Assert.Equal("提示", captions.Last());
            Click(Next(Next(AppLabel("58"))), DialogResult.Yes);
            WaitForLog("powershell: winget uninstall \"9WZDNCRFJBMP\"");
            // Solitaire uninstall first kills WinStore.App.exe, then uninstalls by package family
            // name rather than the row's ID.
            Click(Next(Next(AppLabel("79"))));
            WaitForLog("cmd.exe: taskkill /f /im WinStore.App.exe");
            WaitForLog("powershell: winget uninstall \"Microsoft.MicrosoftSolitaireCollection_8wekyb3d8bbwe\"");
        }

        [Fact]
        public void SoftwarePageShowsStateFromUninstallKeys()
        {
            // Versions come from the 64-bit Uninstall keys, the WOW6432Node mirror and, for
            // golanguage, an upgrade code that leads to a product whose InstallProperties hold
            // DisplayVersion.
            SetValue(Registry.LocalMachine, Uninstall + "7-Zip", "DisplayVersion", "22.01");
            SetValue(Registry.LocalMachine, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\WinRAR archiver", "DisplayVersion", "6.22");
            SetValue(Registry.ClassesRoot, @"Installer\UpgradeCodes\AE4113C13C801E1109597FAC84421099", "5E3DC5A80B4A2C4B9E1F0D3A7B6C5E4F", "");
            SetValue(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\5E3DC5A80B4A2C4B9E1F0D3A7B6C5E4F\InstallProperties", "DisplayVersion", "1.20.6");
            ShowSoftwarePage(() => State("7zip").Text != "");
            Assert.Equal("已安装 版本：22.01", State("7zip").Text);
            Assert.Equal("修复安装", Install("7zip").Text);
            Assert.Equal("已安装 版本：6.22", State("winrar").Text);
            Assert.Equal("已安装 版本：1.20.6", State("golanguage").Text);
            // A program with no key shows 未安装, and its uninstall button is disabled.
            Assert.Equal("未安装", State("vbox").Text);
            Assert.False(Next(Install("vbox")).Enabled);
        }

        [Fact]
        public void OneClickInstallDownloadsAndRunsTheInstaller()
        {
            // Removes any extracted aria2 folder so the first install has to download it.
            string aria = Temp("aria2-1.36.0-win-64bit-build1");
            if (Directory.Exists(aria)) Directory.Delete(aria, true);
            // Unchecking confirm-before-install means the install opens no dialog, so Click gets
            // no replies.
            Find<CheckBox>("checkBox4").Checked = false;
            ShowSoftwarePage(() => State("winrar").Text != "");
            Click(Install("winrar"));
            WaitForLog("正在下载 WinRAR 安装文件");
            Assert.Contains("iwr -Uri \"https://files.example:5244/d/aliyun/aria2-1.36.0-win-64bit-build1.zip\"", Log());
            Assert.Contains("./aria2c \"https://files.example:5244/d/aliyun/winrar-x64-sc-SI.zip\"", Log());
            Assert.Contains(".\\install.bat", Log());
            // With aria2c.exe present in the temp folder, the QQ install must not fetch the aria2
            // zip again.
            Directory.CreateDirectory(aria);
            File.WriteAllText(Path.Combine(aria, "aria2c.exe"), "");
            cleanup.Add(() => Directory.Delete(aria, true));
            // Deleting the log leaves only the second install's commands for DoesNotContain to
            // check.
            File.Delete(log);
            Click(Install("qq"));
            WaitForLog(";.\\'QQ_Setup.exe';");
            Assert.DoesNotContain("aria2-1.36.0-win-64bit-build1.zip", Log());
        }

        [Fact]
        public void SoftwareUninstallRunsTheUninstallString()
        {
            SetValue(Registry.LocalMachine, Uninstall + "7-Zip", "DisplayVersion", "22.01");
            SetValue(Registry.LocalMachine, Uninstall + "7-Zip", "UninstallString", @"C:\Program Files\7-Zip\Uninstall.exe /S");
            const string vmware = Uninstall + "{7B5BDDF4-AB1A-4B4E-A50F-5B5E37D2ACD8}";
            SetValue(Registry.LocalMachine, vmware, "DisplayVersion", "17.0.2");
            SetValue(Registry.LocalMachine, vmware, "WindowsInstaller", 1);
            ShowSoftwarePage(() => State("vmlite").Text != "");
            Click(Next(Install("7zip")));
            // The quoted path is split from its arguments: C:\Program Files\7-Zip\Uninstall.exe /S
            // runs as "C:\Program Files\7-Zip\Uninstall.exe" /S.
            Assert.Contains("cmd: \"C:\\Program Files\\7-Zip\\Uninstall.exe\" /S", Log());
            Click(Next(Install("vmlite")));
            // An entry with WindowsInstaller set to 1 is removed with msiexec /x and its own key
            // name.
            Assert.Contains("cmd: \"msiexec.exe\" /x{7B5BDDF4-AB1A-4B4E-A50F-5B5E37D2ACD8}", Log());
        }

        [Fact]
        public void UpdateCheckComparesWithTheServersList()
        {
            SetValue(Registry.LocalMachine, Uninstall + "7-Zip", "DisplayVersion", "22.01");
            SetValue(Registry.LocalMachine, Uninstall + "Everything", "DisplayVersion", "1.4.1.1024");
            Button check = Find<Button>("CheckSoftwareUpdateButton");
            ShowSoftwarePage(() => State("7zip").Text != "");
            // Deleting win11easyconfig_software.xml from the temp folder makes the check obtain
            // the list again.
            File.Delete(Temp("win11easyconfig_software.xml"));
            Click(check, DialogResult.OK);
            Assert.Equal("检测软件信息完成", captions.Last());
            // Also waits for check.Enabled; 7zip 22.01 becomes 立即更新, while Everything keeps 修复安装.
            WaitFor(() => Install("7zip").Text == "立即更新" && check.Enabled);
            Assert.Equal("修复安装", Install("everything").Text);

            // With STUBS_FILES set, the same check ends with a dialog whose caption is empty
            // instead of the completion message.
            Environment.SetEnvironmentVariable("STUBS_FILES", Path.GetDirectoryName(log));
            File.Delete(Temp("win11easyconfig_software.xml"));
            Click(check, DialogResult.OK);
            Assert.Equal("", captions.Last());
        }

        [Fact]
        public void DonateOpensTheRewardPage()
        {
            Click(Find<Button>("button123"));
            Assert.Contains("win11easyconfig-reward.png", File.ReadAllText(Temp("ds.html")));
            Assert.Contains("cmd.exe: explorer", Log());
            Assert.Contains("ds.html", Log());
        }

        [Fact]
        public void WinGetRepairAsksFirstWhenANewVersionIsInstalled()
        {
            const string schemas = AppData + @"Microsoft.DesktopAppInstaller_8wekyb3d8bbwe\Schemas";
            LinkLabel link = Find<LinkLabel>("linkLabel2");
            // OnLinkClicked is protected, so reflection raises LinkClicked as a click on the
            // label's first link would.
            Action click = () => typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            // Version 1.21.2771.0 counts as new: the handler only asks, and after No the log stays
            // empty.
            SetValue(Registry.CurrentUser, schemas, "PackageFullName", "Microsoft.DesktopAppInstaller_1.21.2771.0_x64__8wekyb3d8bbwe");
            Answer(click, DialogResult.No);
            Assert.Equal("已经安装新版啦！", captions.Last());
            Assert.Equal("", Log());
            // Version 1.19.10173.0 is treated as old: the WinGet dialog appears, and the script
            // kills WindowsPackageManagerServer.exe before Add-AppxPackage, then resets winget
            // sources.
            SetValue(Registry.CurrentUser, schemas, "PackageFullName", "Microsoft.DesktopAppInstaller_1.19.10173.0_x64__8wekyb3d8bbwe");
            Answer(click, DialogResult.OK);
            Assert.Equal("WinGet下载与安装", captions.Last());
            WaitForLog("./aria2c \"https://files.example:5244/d/aliyun/Microsoft.DesktopAppInstaller_8wekyb3d8bbwe.msixbundle\"");
            Assert.Contains("taskkill /f /im WindowsPackageManagerServer.exe;cls;Add-AppxPackage", Log());
            Assert.Contains(";winget source reset --force;del", Log());
        }
    }
}
