// Stand-in for the second namespace of the OPOS scale interop assembly (OposScale_CCO_1_12_Lib),
// which 016's weightCalculateFactory.cs names in a using: the OPOS result codes.
namespace OposScale_CCO_1_12_Lib
{
    public static class OPOS_Constants
    {
        public const int OPOS_SUCCESS = 0;
        public const int OPOS_E_CLOSED = 101;
        public const int OPOS_E_NOSERVICE = 104;
    }
}
