/*
 * Holds one upgrade_file string, null until assigned.
 */
namespace K.Model.Responses
{
    public class UpgradeData
    {
        public string upgrade_file { get; set; }
    }
}
