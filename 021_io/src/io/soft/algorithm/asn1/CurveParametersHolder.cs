/*
 * Supplies a fixed elliptic-curve domain over a prime field when X9ECParametersHolder asks for it.
 * createParameters builds the curve from p, a, b, n and a cofactor of 1, then decodes the
 * generator point on that curve from a hex constant.
 */
namespace io.soft.algorithm.asn1
{
    internal sealed class CurveParametersHolder : X9ECParametersHolder
    {
        internal CurveParametersHolder()
        {
        }
        protected internal override X9ECParameters createParameters()
        {
            java.math.BigInteger p = ANSSINamedCurves.ajc("");
            java.math.BigInteger a = ANSSINamedCurves.ajc("");
            java.math.BigInteger b = ANSSINamedCurves.ajc("");
            java.math.BigInteger n = ANSSINamedCurves.ajc("");
            // The cofactor of 1 goes into both the curve and X9ECParameters, and null is given for
            // the seed.
            java.math.BigInteger h = java.math.BigInteger.valueOf(1L);
            io.soft.algorithm.math.ec.ECCurve curve = ANSSINamedCurves.ajd(new io.soft.algorithm.math.ec.ECCurve.Fp(p, a, b, n, h));
            X9ECPoint g = new X9ECPoint(curve, io.soft.algorithm.util.Hex.decode("04B6B3D4C356C139EB31183D4749D423958C27D2DCAF98B70164C97A2DD98F5CFF6142E0F7C8B204911F9271F0F3ECEF8C2701C307E8E4C9E183115A1554062CFB"));
            return new X9ECParameters(curve, g, n, h, null);
        }
    }
}
