namespace Win11EasyConfig
{
    partial class Form1
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 应用选项卡中的应用：编号（标签名为 "label" + 编号），名称，微软商店ID
        /// </summary>
        private static readonly string[,] Apps =
        {
            { "35", "照片", "9WZDNCRFJBH4" }, { "36", "计算器", "9WZDNCRFHVN5" }, { "37", "闹钟和时钟", "9WZDNCRFJ3PR" },
            { "38", "杜比视界扩展", "9PLTG1LWPHLF" }, { "39", "记事本", "9MSMLRH6LZF3" }, { "40", "画图", "9PCFS5B6T72H" },
            { "41", "截图工具", "9MZ95KL8MR0L" }, { "42", "录音机", "9WZDNCRFHWKN" }, { "43", "AV1视频扩展", "9MVZQVXJBQ9V" },
            { "44", "Windows终端", "9N0DX20HK701" }, { "45", "媒体播放器", "9WZDNCRFJ3PT" }, { "46", "电影和电视", "9WZDNCRFJ3P2" },
            { "47", "天气", "9WZDNCRFJ3Q2" }, { "48", "资讯", "9WZDNCRFHVFW" }, { "49", "Speedtest", "9NBLGGH4Z1JC" },
            { "50", "小组件", "9MSSGKG348SP" }, { "51", "Cortana", "9NFFX4SZZ23L" }, { "52", "相机", "9WZDNCRFJBBG" },
            { "53", "HEIF图像扩展", "9PMMSR1CGPWG" }, { "54", "Raw图像扩展", "9NCTDW2W1BH8" }, { "55", "Web媒体扩展", "9N5TDP8VCMHS" },
            { "56", "Webp图像扩展", "9PG2DK419DRG" }, { "57", "VP9视频扩展", "9N4D0MSMP0PT" }, { "58", "微软商店", "9WZDNCRFJBMP" },
            { "59", "使用技巧", "9WZDNCRDTBJJ" }, { "60", "Xbox", "9MV0B5HZVK9Z" }, { "61", "Xbox Game Bar", "9NZKPSTSNW4P" },
            { "62", "Clipchamp", "9P1J8S7CCWWT" }, { "63", "邮件和日历", "9WZDNCRFHVQM" }, { "64", "手机连接", "9NMPJ99VJBWV" },
            { "65", "Xbox主机小帮手", "9WZDNCRFJBD8" }, { "66", "游戏服务", "9MWPM2CQNLHN" }, { "67", "Xbox身份提供程序", "9WZDNCRD1HKW" },
            { "68", "便笺", "9NBLGGH4QGHW" }, { "69", "Office", "9WZDNCRD29V9" }, { "70", "画图3D", "9NBLGGH5FV99" },
            { "71", "Microsoft To Do", "9NBLGGH5R558" }, { "72", "3D查看器", "9NBLGGH42THS" }, { "73", "反馈中心", "9NBLGGH4R32N" },
            { "74", "获取帮助", "9PKDZBMV1H3T" }, { "75", "Windows扫描", "9WZDNCRFJ3PV" }, { "76", "快速助手", "9P7BP5VNWKX5" },
            { "77", "地图", "9WZDNCRDTBVB" }, { "78", "Power Automate", "9NFTCH6J7FHV" }, { "79", "纸牌游戏", "9WZDNCRFHWD2" },
            { "80", "旧版照片", "9NV2L4XVMCXM" }, { "82", "HEVC视频扩展", "9NMZLZ57R3T7" }, { "83", "Xbox游戏叠加", "9NBLGGH537C2" },
            { "84", "Xbox TCUI", "9NKNC0LD5NN6" }, { "85", "Xbox语音窗口", "Microsoft.XboxSpeechToTextOverlay_8wekyb3d8bbwe" }, { "86", "来自设备制造商的HEVC视频扩展", "9N4WGH0Z6VHQ" },
            { "87", "Microsoft家庭安全", "9PDJDJS743XF" }, { "88", "PowerToys图像大小调整", "XP89DCGQ3K6VLD" }, { "89", "NanaZip", "9NZL0LRP1BNL" },
        };

        /// <summary>
        /// 创建填满表格单元格的控件，TabIndex 决定 GetNextControl 的顺序
        /// </summary>
        private static T NewCell<T>(int TabIndex, string Text) where T : System.Windows.Forms.Control, new()
        {
            T control = new T();
            control.Dock = System.Windows.Forms.DockStyle.Fill;
            control.TabIndex = TabIndex;
            control.Text = Text;
            return control;
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.CurrentUserAppRadio = new System.Windows.Forms.RadioButton();
            this.AllUserAppRadio = new System.Windows.Forms.RadioButton();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.CheckSoftwareUpdateButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.button123 = new System.Windows.Forms.Button();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.AppTimer = new System.Windows.Forms.Timer(this.components);
            this.SoftTimer = new System.Windows.Forms.Timer(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 3;
            this.tabControl1.Size = new System.Drawing.Size(944, 640);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "tabPage1";
            // 
            // tabPage2
            // 
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "tabPage2";
            // 
            // tabPage3
            // 
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Text = "tabPage3";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.CurrentUserAppRadio);
            this.tabPage4.Controls.Add(this.AllUserAppRadio);
            this.tabPage4.Controls.Add(this.linkLabel2);
            this.tabPage4.Controls.Add(this.tableLayoutPanel3);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(936, 614);
            this.tabPage4.Text = "应用";
            // 
            // CurrentUserAppRadio
            // 
            this.CurrentUserAppRadio.AutoSize = true;
            this.CurrentUserAppRadio.Checked = true;
            this.CurrentUserAppRadio.Location = new System.Drawing.Point(8, 8);
            this.CurrentUserAppRadio.Name = "CurrentUserAppRadio";
            this.CurrentUserAppRadio.TabIndex = 0;
            this.CurrentUserAppRadio.TabStop = true;
            this.CurrentUserAppRadio.Text = "当前用户";
            this.CurrentUserAppRadio.Click += new System.EventHandler(this.AppRadio_Click);
            // 
            // AllUserAppRadio
            // 
            this.AllUserAppRadio.AutoSize = true;
            this.AllUserAppRadio.Location = new System.Drawing.Point(120, 8);
            this.AllUserAppRadio.Name = "AllUserAppRadio";
            this.AllUserAppRadio.TabIndex = 1;
            this.AllUserAppRadio.Text = "所有用户";
            this.AllUserAppRadio.Click += new System.EventHandler(this.AppRadio_Click);
            // 
            // linkLabel2
            // 
            this.linkLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Location = new System.Drawing.Point(800, 10);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.TabIndex = 2;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "安装/修复 WinGet";
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Anchor = this.tabControl1.Anchor;
            this.tableLayoutPanel3.AutoScroll = true;
            this.tableLayoutPanel3.ColumnCount = 9;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(4, 36);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = Apps.GetLength(0) / 3;
            this.tableLayoutPanel3.Size = new System.Drawing.Size(928, 570);
            this.tableLayoutPanel3.TabIndex = 3;
            for (int i = 0; i < this.tableLayoutPanel3.ColumnCount; i++)
            {
                this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, i % 3 == 0 ? 150F : 75F));
            }
            for (int i = 0; i < Apps.GetLength(0); i++)
            {
                System.EventHandler InstallClick = this.IUButtonClick, UninstallClick = this.IUButtonClick;
                switch (Apps[i, 0])
                {
                    case "58": InstallClick = this.button49_Click; UninstallClick = this.button50_Click; break;
                    case "79": InstallClick = this.button91_Click; UninstallClick = this.button92_Click; break;
                    case "85": InstallClick = this.button99_Click; break;
                    case "82": InstallClick = this.button109_Click; break;
                    case "86": InstallClick = this.button101_Click; break;
                }
                if (i % 3 == 0)
                {
                    this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
                }
                System.Windows.Forms.Label NameLabel = NewCell<System.Windows.Forms.Label>(3 * i, Apps[i, 1]);
                NameLabel.Name = "label" + Apps[i, 0];
                NameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                System.Windows.Forms.Button InstallButton = NewCell<System.Windows.Forms.Button>(3 * i + 1, "安装");
                InstallButton.Tag = Apps[i, 2];
                InstallButton.Click += InstallClick;
                System.Windows.Forms.Button UninstallButton = NewCell<System.Windows.Forms.Button>(3 * i + 2, "卸载");
                UninstallButton.Tag = Apps[i, 2];
                UninstallButton.Click += UninstallClick;
                this.tableLayoutPanel3.Controls.Add(NameLabel, i % 3 * 3, i / 3);
                this.tableLayoutPanel3.Controls.Add(InstallButton, i % 3 * 3 + 1, i / 3);
                this.tableLayoutPanel3.Controls.Add(UninstallButton, i % 3 * 3 + 2, i / 3);
            }
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.checkBox4);
            this.tabPage5.Controls.Add(this.CheckSoftwareUpdateButton);
            this.tabPage5.Controls.Add(this.tableLayoutPanel4);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(936, 614);
            this.tabPage5.Text = "软件导航";
            // 
            // checkBox4
            // 
            this.checkBox4.AutoSize = true;
            this.checkBox4.Checked = true;
            this.checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox4.Location = new System.Drawing.Point(8, 8);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.TabIndex = 0;
            this.checkBox4.Text = "安装前确认";
            // 
            // CheckSoftwareUpdateButton
            // 
            this.CheckSoftwareUpdateButton.Anchor = this.linkLabel2.Anchor;
            this.CheckSoftwareUpdateButton.Location = new System.Drawing.Point(780, 4);
            this.CheckSoftwareUpdateButton.Name = "CheckSoftwareUpdateButton";
            this.CheckSoftwareUpdateButton.Size = new System.Drawing.Size(140, 28);
            this.CheckSoftwareUpdateButton.TabIndex = 1;
            this.CheckSoftwareUpdateButton.Text = "检查软件更新";
            this.CheckSoftwareUpdateButton.Click += new System.EventHandler(this.CheckSoftwareUpdateButton_Click);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.Anchor = this.tabControl1.Anchor;
            this.tableLayoutPanel4.AutoScroll = true;
            this.tableLayoutPanel4.ColumnCount = 8;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(4, 36);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = (SoftwareCollections.Count + 1) / 2;
            this.tableLayoutPanel4.Size = new System.Drawing.Size(928, 570);
            this.tableLayoutPanel4.TabIndex = 2;
            for (int i = 0; i < this.tableLayoutPanel4.ColumnCount; i++)
            {
                this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, new float[] { 120F, 80F, 50F, 190F }[i % 4]));
            }
            for (int i = 0; i < SoftwareCollections.Count; i++)
            {
                Software software = SoftwareCollections[i];
                if (i % 2 == 0)
                {
                    this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
                }
                System.Windows.Forms.Label NameLabel = NewCell<System.Windows.Forms.Label>(4 * i, software.SoftName);
                NameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                System.Windows.Forms.Button InstallButton = NewCell<System.Windows.Forms.Button>(4 * i + 1, "一键安装");
                InstallButton.Name = software.SoftID + "InstallButton";
                InstallButton.Tag = software.SoftID;
                InstallButton.Click += new System.EventHandler(this.DownloadInstallExe);
                System.Windows.Forms.Button UninstallButton = NewCell<System.Windows.Forms.Button>(4 * i + 2, "卸载");
                UninstallButton.Click += new System.EventHandler(this.UninstallSoft);
                System.Windows.Forms.Label StateLabel = NewCell<System.Windows.Forms.Label>(4 * i + 3, "");
                StateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.tableLayoutPanel4.Controls.Add(NameLabel, i % 2 * 4, i / 2);
                this.tableLayoutPanel4.Controls.Add(InstallButton, i % 2 * 4 + 1, i / 2);
                this.tableLayoutPanel4.Controls.Add(UninstallButton, i % 2 * 4 + 2, i / 2);
                this.tableLayoutPanel4.Controls.Add(StateLabel, i % 2 * 4 + 3, i / 2);
            }
            // 
            // button123
            // 
            this.button123.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button123.Location = new System.Drawing.Point(792, 654);
            this.button123.Name = "button123";
            this.button123.Size = new System.Drawing.Size(80, 28);
            this.button123.TabIndex = 1;
            this.button123.Text = "打赏";
            this.button123.Click += new System.EventHandler(this.button123_Click);
            // 
            // linkLabel3
            // 
            this.linkLabel3.Anchor = this.button123.Anchor;
            this.linkLabel3.AutoSize = true;
            this.linkLabel3.Location = new System.Drawing.Point(892, 660);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.TabIndex = 2;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "关于";
            this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
            // 
            // AppTimer
            // 
            this.AppTimer.Enabled = true;
            this.AppTimer.Interval = 1000;
            this.AppTimer.Tick += new System.EventHandler(this.AppTimer_Tick);
            // 
            // SoftTimer
            // 
            this.SoftTimer.Enabled = true;
            this.SoftTimer.Interval = 1000;
            this.SoftTimer.Tick += new System.EventHandler(this.SoftTimer_Tick);
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(960, 690);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.button123);
            this.Controls.Add(this.linkLabel3);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Windows 11 轻松设置";
            this.tabControl1.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.RadioButton CurrentUserAppRadio;
        private System.Windows.Forms.RadioButton AllUserAppRadio;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.Button CheckSoftwareUpdateButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Button button123;
        private System.Windows.Forms.LinkLabel linkLabel3;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Timer AppTimer;
        private System.Windows.Forms.Timer SoftTimer;
    }
}
