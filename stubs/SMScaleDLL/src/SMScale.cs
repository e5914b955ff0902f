// Stands in for the SMScaleDLL COM interop assembly (vendor scale component, created by CLSID).
// Compile only: the driver that uses it (0905/1101 types) is followed through the code; the real
// component is a registered Windows COM server.
namespace SMScaleDLL
{
    public interface SMScale
    {
        void DownloadPLUtoScales(string file, string ips);
        string GetScaleStatus();
    }
}
