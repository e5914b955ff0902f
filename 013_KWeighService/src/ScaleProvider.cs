/*
 * Wraps one shared OPOS scale control object in static methods for opening, reading, zeroing,
 * taring and closing. All callers share the same device instance and tare state, so Open must
 * succeed before the reads and commands mean anything, and Close releases the device for every
 * caller.
 */
using OposScale_CCO;
using System;

namespace K.WeighService
{
    public class ScaleProvider
    {

        private static OPOSScaleClass s = new OPOSScaleClass();


        public static bool IsZero { get; set; }

        /// <summary>
        /// 13 OPOS秤的状态码
        /// </summary>
        public static int SCAL_SUE { get; set; }
        private static void S_StatusUpdateEvent(int Data)
        {
            IsZero = Data == 13;

            SCAL_SUE = Data;
        }


        /// <summary>
        /// Opens, claims and enables the OPOS logical device; true only when all three succeed.
        /// </summary>
        public static bool Open(string deviceName)
        {
            // The claim is tried only if opening succeeded, with a 2000 ms timeout. A non-zero
            // result from either call means failure.
            if (s.Open(deviceName) != 0 || s.ClaimDevice(2000) != 0)
            {
                return false;
            }
            s.DeviceEnabled = true;
            return s.DeviceEnabled;
        }

        public static void SendZero()
        {
            s.ZeroScale();
        }

        public static void SendTare()
        {
            var weight = 0;
            // Tare adds up: the live weight is added to the existing tare, so taring twice adds
            // both readings until CleanTare resets it.
            s.ReadWeight(out weight, 50);
            s.TareWeight += weight;
        }
        public static void CleanTare()
        {
            s.TareWeight = 0;
        }
        public static void ReadWeight(out decimal ScaleLiveWeight, out decimal TareWeight)
        {
            int weight = 0;
            s.ReadWeight(out weight, 10);
            // Raw integers are scaled by one thousandth, so 1500 becomes 1.5, for both weight and
            // tare.
            ScaleLiveWeight = Convert.ToDecimal(weight * 0.001);
            TareWeight = Convert.ToDecimal(s.TareWeight * 0.001);
        }

        public static void Close()
        {
            if (s == null) { return; }
            // Teardown runs in the reverse order of Open: disable, then release, then close.
            s.DeviceEnabled = false;
            s.ReleaseDevice();
            s.Close();
        }
    }


}
