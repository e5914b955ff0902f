// Stands in for the SMScaleDLL COM interop assembly (vendor scale component, created by CLSID).
// Compile only: the drivers that use it (0307 `Km_Sg100`, 1501 `Km_Sm110`) are followed through
// the code; the real component is a registered Windows COM server.
namespace SMScaleDLL
{
    public interface SMScale
    {
        void DownloadPLUtoScales(string file, string ips);
        string GetScaleStatus();
    }
}
