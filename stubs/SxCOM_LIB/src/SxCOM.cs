// Stands in for the SxCOM_LIB COM interop assembly (vendor PLU converter and Ethernet sender).
// Compile only: the 0802 driver is followed through the code; the real library is a Windows COM
// server. Calling it here refuses with NotSupportedException.
using System;

namespace SxCOM_LIB.SxCOM
{
    public class ConvertData
    {
        public int Convert(string dir, string inFile, string kind, string layout)
        {
            throw new NotSupportedException("SxCOM is a Windows COM component");
        }
    }

    public class TRxData
    {
        public void Ethernet(string dir, string ip, int port, string cmd)
        {
            throw new NotSupportedException("SxCOM is a Windows COM component");
        }
    }
}
