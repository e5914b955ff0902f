/*
 * Holds one scale reading as typed values: five status flags, the weight and tare as decimals, and
 * an error text, matching the keys the scale classes write as strings.
 */
namespace Km_CalculateWeightScale
{
    public class ScaleParams
    {
        public bool IsStable { get; set;}
        public bool IsZero { get; set; }
        public bool IsSuttle { get; set; }
        public bool IsOverLoad { get; set; }
        public bool IsBelowLoad { get; set; }
        public decimal Weight { get; set; }
        public decimal TareWeight { get; set; }
        public string ErrorMsg { get; set; }
    }
}
