using Microsoft.Win32;

namespace Km_CalculateWeightScale.Common
{
    /// <summary>
    /// 注册表读写: the AI scale's own values (SnNo, OldFlag, Probation, ProbationDate, Mac) live under
    /// HKCU\Software\KM\ScaleAI; the two-argument form reads the key it is given. Missing -> "".
    /// </summary>
    public class RegHelper
    {
        private const string RegPath = @"Software\KM\ScaleAI";

        public static string GetRegValue(string name)
        {
            return GetRegValue(RegPath, name);
        }

        public static string GetRegValue(string path, string name)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
                {
                    return key?.GetValue(name)?.ToString() ?? "";
                }
            }
            catch
            {
                return "";
            }
        }

        public static void SetRegValue(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegPath))
            {
                key.SetValue(name, value ?? "");
            }
        }
    }
}
