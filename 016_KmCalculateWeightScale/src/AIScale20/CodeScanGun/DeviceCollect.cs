/*
 * Plain data holders: one sorts device names into scan-gun and other lists and records the last
 * input device, the other pairs a name with two input times kept as strings.
 */
using System.Collections.Generic;

namespace Km_CalculateWeightScale.AIScale20.CodeScanGun
{
    public class DeviceCollect
    {
        public List<string> ScanGunDevice { get; set; }
        public List<string> OtherDevice { get; set; }
        public string LastInputDevice { get; set; }
    }

    public class DeviceVerify
    {
        public string Name { get; set; }
        public string InputTime1 { get; set; }
        public string InputTime2 { get; set; }
    }
}
