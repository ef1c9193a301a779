namespace Win11EasyConfig
{
    /// <summary>
    /// “软件导航”中的一款软件
    /// </summary>
    public class Software
    {
        public string SoftID { get; }
        public string SoftName { get; }
        /// <summary>
        /// 软件安装程序写入 DisplayVersion 和 UninstallString 的注册表键（完整路径），
        /// 或 WindowsInstaller 安装的 Installer\UpgradeCodes\压缩GUID
        /// </summary>
        public string RegKey { get; }
        /// <summary>
        /// RegKey 中找不到版本时的替代注册表键，没有则为null
        /// </summary>
        public string RegKey2 { get; }

        public Software(string SoftID, string SoftName, string RegKey, string RegKey2 = null)
        {
            this.SoftID = SoftID;
            this.SoftName = SoftName;
            this.RegKey = RegKey;
            this.RegKey2 = RegKey2;
        }
    }
}
