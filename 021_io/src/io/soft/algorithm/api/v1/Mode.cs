/*
 * Defines seven cipher modes as java.lang.Enum instances, each built once in the static
 * constructor with a name and an ordinal. The properties, values() and valueOf(name) all hand back
 * those same instances. The nested __Enum repeats the names with matching numbers for use as a
 * plain C# enum.
 */
namespace io.soft.algorithm.api.v1
{
    [System.Serializable]
    public sealed class Mode : java.lang.Enum
    {
        internal static Mode EcbInstance;

        internal static Mode CbcInstance;

        internal static Mode GcmInstance;

        internal static Mode OfbInstance;

        internal static Mode CfbInstance;

        internal static Mode CtrInstance;

        internal static Mode NoneInstance;

        private static Mode[] AllValues;

        public static void RunStaticInit()
        {
        }

        /// <summary>
        /// Returns a copy, so callers can't reorder or replace entries in the shared array.
        /// </summary>
        public static Mode[] values()
        {
            return (Mode[])AllValues.Clone();
        }

        /// <summary>
        /// The ordinal is the instance's position, which is what ordinal-based maps index by.
        /// </summary>
        private Mode(string name, int ordinal) : base(name, ordinal)
        {
        }

        /// <summary>
        /// Looks a constant up by its exact name through java.lang.Enum.valueOf, so "CBC" gives
        /// CbcInstance; the name must match the first constructor argument.
        /// </summary>
        public static Mode valueOf(string name)
        {
            return (Mode)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<Mode>.Value, name);
        }

        static Mode()
        {
            // Ordinals 0 to 6 must match the positions in AllValues and the numbers in __Enum.
            EcbInstance = new Mode("ECB", 0);
            CbcInstance = new Mode("CBC", 1);
            GcmInstance = new Mode("GCM", 2);
            OfbInstance = new Mode("OFB", 3);
            CfbInstance = new Mode("CFB", 4);
            CtrInstance = new Mode("CTR", 5);
            NoneInstance = new Mode("NONE", 6);
            AllValues = new Mode[]
            {
            EcbInstance,
            CbcInstance,
            GcmInstance,
            OfbInstance,
            CfbInstance,
            CtrInstance,
            NoneInstance
            };
        }

        public static Mode ECB
        {
            get
            {
                return EcbInstance;
            }
        }

        public static Mode CBC
        {
            get
            {
                return CbcInstance;
            }
        }

        public static Mode GCM
        {
            get
            {
                return GcmInstance;
            }
        }

        public static Mode OFB
        {
            get
            {
                return OfbInstance;
            }
        }

        public static Mode CFB
        {
            get
            {
                return CfbInstance;
            }
        }

        public static Mode CTR
        {
            get
            {
                return CtrInstance;
            }
        }

        public static Mode NONE
        {
            get
            {
                return NoneInstance;
            }
        }

        [System.Serializable]
        public enum __Enum
        {
            /// <summary>
            /// Each number equals the ordinal of the Mode with the same name, so GCM = 2 matches
            /// GcmInstance.
            /// </summary>
            ECB = 0,
            CBC = 1,
            GCM = 2,
            OFB = 3,
            CFB = 4,
            CTR = 5,
            NONE = 6
        }
    }
}
