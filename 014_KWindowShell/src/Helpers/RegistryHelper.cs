using Microsoft.Win32;

namespace K.WindowShell
{
    /// <summary>
    /// 注册表读取
    /// </summary>
    public class RegistryHelper
    {
        public enum KeyType
        {
            LocalMachine,
            CurrentUser
        }

        /// <summary>
        /// 读取 根\keyPath 下的 name，不存在时为空串
        /// </summary>
        public string GetValue(KeyType keyType, string keyPath, string name)
        {
            RegistryKey root = keyType == KeyType.LocalMachine ? Registry.LocalMachine : Registry.CurrentUser;
            // Opened read-only. A missing key or a missing value both end in an empty string.
            using (RegistryKey key = root.OpenSubKey(keyPath))
            {
                return key?.GetValue(name)?.ToString() ?? string.Empty;
            }
        }
    }
}
