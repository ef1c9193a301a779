using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Win11EasyConfig;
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
        const string AppData = @"Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\SystemAppData\";
        const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        readonly string log = Path.GetTempFileName();
        readonly List<Action> cleanup = new List<Action>();
        readonly List<Exception> errors = new List<Exception>();
        readonly List<string> captions = new List<string>();
        readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        readonly Form1 form;

        public Form1Tests()
        {
            Environment.SetEnvironmentVariable("STUBS_LOG", log);
            Environment.SetEnvironmentVariable("STUBS_FILES", null);
            Application.ThreadException += OnError;
            form = new Form1();
            form.Show();
            // 回答模态对话框：按顺序取出预先设定的结果
            var answerer = new System.Windows.Forms.Timer { Interval = 100 };
            answerer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f != form).ToArray())
                {
                    if (answers.Count == 0) return;
                    captions.Add(dialog.Text);
                    dialog.DialogResult = answers.Dequeue();
                }
            };
            answerer.Start();
            cleanup.Add(answerer.Dispose);
        }

        void OnError(object sender, ThreadExceptionEventArgs e) => errors.Add(e.Exception);

        public void Dispose()
        {
            Application.ThreadException -= OnError;
            form.Dispose();
            cleanup.ForEach(a => a());
            File.Delete(log);
        }

        void SetValue(RegistryKey root, string path, string name, object value)
        {
            using (var key = root.CreateSubKey(path)) key.SetValue(name, value);
            cleanup.Add(() => root.DeleteSubKeyTree(path, false));
        }

        void WaitFor(Func<bool> done, int timeout = 5000)
        {
            var start = DateTime.Now;
            while (!done())
            {
                Assert.Empty(errors);
                Assert.True((DateTime.Now - start).TotalMilliseconds < timeout, "timed out; log: " + Log());
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        string Log() => File.Exists(log) ? File.ReadAllText(log) : "";

        void WaitForLog(string text) => WaitFor(() => Log().Contains(text));

        T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        Button Next(Control control) => (Button)control.Parent.GetNextControl(control, true);

        Label AppLabel(string number) => Find<Label>("label" + number);

        void Click(Button button, params DialogResult[] answer)
        {
            Array.ForEach(answer, answers.Enqueue);
            button.PerformClick();
            WaitFor(() => answers.Count == 0);
        }

        void ShowSoftwarePage(Func<bool> done)
        {
            Find<TabControl>("tabControl1").SelectedIndex = 4;
            WaitFor(done);
        }

        Label StateLabel(string softID) => (Label)Next(Next(Find<Button>(softID + "InstallButton"))).Parent.GetNextControl(Next(Find<Button>(softID + "InstallButton")), true);

        [Fact]
        public void CurrentUserAppsShowInstalledFromSystemAppData()
        {
            SetValue(Registry.CurrentUser, AppData + "Microsoft.WindowsCalculator_8wekyb3d8bbwe", "x", "1");
            Label calculator = AppLabel("36"), photos = AppLabel("35");
            WaitFor(() => Next(calculator).Text == "详情");
            Assert.Equal(Color.DarkGreen, calculator.BackColor);
            Assert.True(Next(Next(calculator)).Enabled);
            Assert.Equal("安装", Next(photos).Text);
            Assert.False(Next(Next(photos)).Enabled);
        }

        [Fact]
        public void AllUsersAppsShowProvisionedOnly()
        {
            SetValue(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Appx\AppxAllUserStore\Applications\Microsoft.WindowsCalculator_11.2210.0.0_x64__8wekyb3d8bbwe", "x", "1");
            Find<RadioButton>("AllUserAppRadio").PerformClick();
            Label calculator = AppLabel("36"), photos = AppLabel("35");
            Assert.Equal(Color.DarkViolet, calculator.BackColor);
            Assert.Equal("详情", Next(calculator).Text);
            Assert.Equal("非预装应用", Next(photos).Text);
            Assert.Equal(2, Find<TableLayoutPanel>("tableLayoutPanel3").GetColumnSpan(Next(photos)));
            Assert.False(Next(Next(photos)).Visible);
            Find<RadioButton>("CurrentUserAppRadio").PerformClick();
            Assert.Equal("安装", Next(photos).Text);
        }

        [Fact]
        public void AppInstallAndUninstallUseTheRowsId()
        {
            SetValue(Registry.CurrentUser, AppData + "Microsoft.WindowsCalculator_8wekyb3d8bbwe", "x", "1");
            Click(Next(AppLabel("35")));
            Assert.Contains("cmd.exe: start ms-windows-store://pdp/?ProductId=9WZDNCRFJBH4", Log());
            Find<RadioButton>("CurrentUserAppRadio").PerformClick();
            Click(Next(Next(AppLabel("36"))));
            WaitForLog("powershell: winget uninstall \"9WZDNCRFHVN5\"");
        }

        [Fact]
        public void StoreSolitaireAndHevcRowsUseTheirOwnWays()
        {
            Find<RadioButton>("CurrentUserAppRadio").PerformClick();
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

            foreach (var app in new[] { "WindowsStore", "MicrosoftSolitaireCollection", "HEVCVideoExtensions", "HEVCVideoExtension", "XboxSpeechToTextOverlay" })
                SetValue(Registry.CurrentUser, AppData + "Microsoft." + app + "_8wekyb3d8bbwe", "x", "1");
            Find<RadioButton>("CurrentUserAppRadio").PerformClick();
            Click(Next(AppLabel("58")));
            Click(Next(AppLabel("82")));
            Click(Next(AppLabel("86")));
            Assert.Contains("ProductId=9WZDNCRFJBMP\ncmd.exe: start ms-windows-store://pdp/?ProductId=9NMZLZ57R3T7\ncmd.exe: start ms-windows-store://pdp/?ProductId=9N4WGH0Z6VHQ", Log());
            Click(Next(AppLabel("85")), DialogResult.OK);
            Assert.Equal("提示", captions.Last());
            Click(Next(Next(AppLabel("58"))), DialogResult.Yes);
            WaitForLog("powershell: winget uninstall \"9WZDNCRFJBMP\"");
            Click(Next(Next(AppLabel("79"))));
            WaitForLog("cmd.exe: taskkill /f /im WinStore.App.exe");
            WaitForLog("powershell: winget uninstall \"Microsoft.MicrosoftSolitaireCollection_8wekyb3d8bbwe\"");
        }
    }
}
