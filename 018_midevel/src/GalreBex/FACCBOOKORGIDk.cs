namespace midevel.GalreBex
{
    /// <summary>Accounting organisation of a K3Cloud voucher (by number).</summary>
    public class FACCBOOKORGIDk
    {
        public string FNumber { get; set; }
    }
}
