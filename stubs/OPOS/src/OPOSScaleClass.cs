// Stand-in for the OPOS scale control object OposScale_CCO.OPOSScaleClass (the vendor's OPOS
// service is reached through the Windows registry and a COM object, neither of which exists
// here). It keeps the OPOS state machine of the members its callers use; with no scale service
// installed, Open answers OPOS_E_NOEXIST, and the other calls answer as OPOS does for a closed
// device.
namespace OposScale_CCO
{
    public class OPOSScaleClass
    {
        const int OPOS_SUCCESS = 0, OPOS_E_CLOSED = 101, OPOS_E_NOTCLAIMED = 103, OPOS_E_DISABLED = 105, OPOS_E_NOEXIST = 109;
        bool opened, claimed;

        public bool DeviceEnabled { get; set; }
        public bool AsyncMode { get; set; }
        public bool ZeroValid { get; set; }
        public int StatusNotify { get; set; }
        public int TareWeight { get; set; }
        public int ScaleLiveWeight { get; private set; }

        /// <summary>Opens a logical device: none is registered here.</summary>
        public int Open(string deviceName)
        {
            opened = false;
            return OPOS_E_NOEXIST;
        }

        public int ClaimDevice(int timeout)
        {
            claimed = opened;
            return opened ? OPOS_SUCCESS : OPOS_E_CLOSED;
        }

        public int ReleaseDevice()
        {
            var rc = !opened ? OPOS_E_CLOSED : claimed ? OPOS_SUCCESS : OPOS_E_NOTCLAIMED;
            claimed = false;
            return rc;
        }

        public int Close()
        {
            var rc = opened ? OPOS_SUCCESS : OPOS_E_CLOSED;
            opened = claimed = false;
            DeviceEnabled = false;
            return rc;
        }

        public int ZeroScale() => Check();

        public int ReadWeight(out int weightData, int timeout)
        {
            weightData = ScaleLiveWeight;
            return Check();
        }

        int Check() => !opened ? OPOS_E_CLOSED : !claimed ? OPOS_E_NOTCLAIMED : !DeviceEnabled ? OPOS_E_DISABLED : OPOS_SUCCESS;
    }
}
