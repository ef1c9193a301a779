/*
 * Reads registry values through Registry.GetValue and hides the ArgumentException that a path
 * without a valid root key raises, so callers get null or 0 instead.
 */
using Microsoft.Win32;
using System;

namespace Win11EasyConfig
{
    /// <summary>
    /// 读取注册表值的方法
    /// </summary>
    public static class RegControl
    {
        /// <summary>
        /// 获取字符串值，键或值不存在、路径中没有根键时返回null
        /// </summary>
        /// <param name="keyPath">以根键开头的完整路径，如 HKEY_CURRENT_USER\Software</param>
        public static string GetKeyValueOfString(string keyPath, string valueName)
        {
            try
            {
                // A missing key or value makes GetValue return null, which ?. passes through;
                // other data types become text through ToString.
                return Registry.GetValue(keyPath, valueName, null)?.ToString();
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取DWORD值，没有时返回0
        /// </summary>
        public static int GetKeyValueOfInt(string keyPath, string valueName)
        {
            try
            {
                // Only a value that comes back as int, as a DWORD does, is returned; a string such
                // as "1" also gives 0.
                return Registry.GetValue(keyPath, valueName, null) is int value ? value : 0;
            }
            catch (ArgumentException)
            {
                return 0;
            }
        }
    }
}
