// Stands in for the shaded BouncyCastle-Java EC math, ASN.1, named-curve and util classes the SDK (021)
// uses (io.soft.algorithm.math.ec / asn1 / jce / util), handing on to BouncyCastle.Cryptography.
using System.Linq;
using BcEC = Org.BouncyCastle.Math.EC;
using Bc1 = Org.BouncyCastle.Asn1;

namespace io.soft.algorithm.math.ec
{
    public class ECCurve : java.lang.Object
    {
        internal readonly BcEC.ECCurve V;
        internal ECCurve(BcEC.ECCurve v) { V = v; }
        internal static ECCurve Of(BcEC.ECCurve v) => v == null ? null : new ECCurve(v);
        public ECPoint createPoint(java.math.BigInteger x, java.math.BigInteger y) => ECPoint.Of(V.CreatePoint(x, y));
        public ECPoint decodePoint(byte[] encoded) => io.soft.algorithm.crypto.Shade.Run(() => ECPoint.Of(V.DecodePoint(encoded)));
        public override bool Equals(object o) => o is ECCurve c && V.Equals(c.V);
        public override int GetHashCode() => V.GetHashCode();

        public class Fp : ECCurve
        {
            public Fp(java.math.BigInteger q, java.math.BigInteger a, java.math.BigInteger b) : base(new BcEC.FpCurve(q, a, b, null, null)) { }
        }
    }

    public class ECFieldElement : java.lang.Object
    {
        internal readonly BcEC.ECFieldElement V;
        internal ECFieldElement(BcEC.ECFieldElement v) { V = v; }
        public java.math.BigInteger toBigInteger() => V.ToBigInteger();

        public class Fp : ECFieldElement
        {
            public Fp(java.math.BigInteger q, java.math.BigInteger x) : base(new BcEC.FpCurve(q, Org.BouncyCastle.Math.BigInteger.Zero, Org.BouncyCastle.Math.BigInteger.Zero, null, null).FromBigInteger(x)) { }
        }
    }

    public class ECPoint : java.lang.Object
    {
        internal readonly BcEC.ECPoint V;
        internal ECPoint(BcEC.ECPoint v) { V = v; }
        internal static ECPoint Of(BcEC.ECPoint v) => v == null ? null : new ECPoint(v);
        public ECPoint multiply(java.math.BigInteger k) => Of(V.Multiply(k));
        public ECPoint add(ECPoint p) => Of(V.Add(p.V));
        /// <summary>The affine coordinates (the point is normalised first, as the old Java API did).</summary>
        public ECFieldElement getX() => new ECFieldElement(V.Normalize().AffineXCoord);
        public ECFieldElement getY() => new ECFieldElement(V.Normalize().AffineYCoord);
        public byte[] getEncoded(bool compressed) => V.GetEncoded(compressed);
        public override bool Equals(object o) => o is ECPoint p && V.Equals(p.V);
        public override int GetHashCode() => V.GetHashCode();

        public class Fp : ECPoint
        {
            public Fp(ECCurve curve, ECFieldElement x, ECFieldElement y) : base(curve.V.CreatePoint(x.V.ToBigInteger(), y.V.ToBigInteger())) { }
        }
    }
}

namespace io.soft.algorithm.asn1
{
    using io.soft.algorithm.math.ec;

    public interface ASN1Encodable { Bc1.Asn1Encodable ToBc(); }

    public class ASN1Primitive : java.lang.Object, ASN1Encodable
    {
        internal readonly Bc1.Asn1Object V;
        internal ASN1Primitive(Bc1.Asn1Object v) { V = v; }
        public Bc1.Asn1Encodable ToBc() => V;
        public byte[] getEncoded() => V.GetEncoded();
        public byte[] getEncoded(string encoding) => V.GetEncoded(encoding);
        public static ASN1Primitive fromByteArray(byte[] data)
        {
            try { return Of(Bc1.Asn1Object.FromByteArray(data)); }
            catch (System.IO.IOException e) { throw new java.io.IOException(e.Message); }
        }
        /// <summary>
        /// Only INTEGER and SEQUENCE get their own classes; every other ASN.1 type comes back as a
        /// plain ASN1Primitive, so casts to its specific class fail, unlike BouncyCastle-Java.
        /// </summary>
        internal static ASN1Primitive Of(Bc1.Asn1Object o)
        {
            switch (o)
            {
                case null: return null;
                case Bc1.DerInteger i: return new ASN1Integer(i);
                case Bc1.Asn1Sequence s: return new ASN1Sequence(s);
                default: return new ASN1Primitive(o);
            }
        }
    }

    public class ASN1Integer : ASN1Primitive
    {
        internal ASN1Integer(Bc1.DerInteger v) : base(v) { }
        public ASN1Integer(java.math.BigInteger value) : base(new Bc1.DerInteger((Org.BouncyCastle.Math.BigInteger)value)) { }
        public java.math.BigInteger getValue() => ((Bc1.DerInteger)V).Value;
    }

    public class ASN1Sequence : ASN1Primitive
    {
        internal ASN1Sequence(Bc1.Asn1Sequence v) : base(v) { }
        Bc1.Asn1Sequence S => (Bc1.Asn1Sequence)V;
        public ASN1Encodable getObjectAt(int i) => Of(S[i].ToAsn1Object());
        public java.util.Enumeration getObjects() => java.util.Enumerations.Of(S.Cast<Bc1.Asn1Encodable>().Select(e => (object)Of(e.ToAsn1Object())));
    }

    public class DERSequence : ASN1Sequence
    {
        public DERSequence(ASN1EncodableVector v) : base(new Bc1.DerSequence(v.V)) { }
        public DERSequence(ASN1Encodable[] items) : base(new Bc1.DerSequence(items.Select(i => i.ToBc()).ToArray())) { }
    }

    public class ASN1EncodableVector : java.lang.Object
    {
        internal readonly Bc1.Asn1EncodableVector V = new Bc1.Asn1EncodableVector();
        public void add(ASN1Encodable e) => V.Add(e.ToBc());
    }

    public class ASN1InputStream : java.lang.Object
    {
        readonly Bc1.Asn1InputStream s;
        public ASN1InputStream(java.io.InputStream input) { s = new Bc1.Asn1InputStream(input.AsStream()); }
        public ASN1Primitive readObject()
        {
            try { return ASN1Primitive.Of(s.ReadObject()); }
            catch (System.IO.IOException e) { throw new java.io.IOException(e.Message); }
        }
    }

    public class X9ECParameters : java.lang.Object
    {
        internal readonly Bc1.X9.X9ECParameters V;
        internal X9ECParameters(Bc1.X9.X9ECParameters v) { V = v; }
        internal static X9ECParameters Of(Bc1.X9.X9ECParameters v) => v == null ? null : new X9ECParameters(v);
        public ECCurve getCurve() => ECCurve.Of(V.Curve);
        public ECPoint getG() => ECPoint.Of(V.G);
        public java.math.BigInteger getN() => V.N;
        public java.math.BigInteger getH() => V.H;
        public byte[] getSeed() => V.GetSeed();
    }

    public static class SECNamedCurves { public static X9ECParameters getByName(string name) => X9ECParameters.Of(Bc1.Sec.SecNamedCurves.GetByName(name)); }
    public static class NISTNamedCurves { public static X9ECParameters getByName(string name) => X9ECParameters.Of(Bc1.Nist.NistNamedCurves.GetByName(name)); }
}

namespace io.soft.algorithm.jce
{
    using io.soft.algorithm.math.ec;

    public class ECNamedCurveParameterSpec : java.lang.Object
    {
        readonly Bc1.X9.X9ECParameters v;
        internal ECNamedCurveParameterSpec(Bc1.X9.X9ECParameters v) { this.v = v; }
        public ECCurve getCurve() => ECCurve.Of(v.Curve);
        public ECPoint getG() => ECPoint.Of(v.G);
        public java.math.BigInteger getN() => v.N;
        public java.math.BigInteger getH() => v.H;
        public byte[] getSeed() => v.GetSeed();
    }

    public static class ECNamedCurveTable
    {
        public static ECNamedCurveParameterSpec getParameterSpec(string name)
        {
            var p = Bc1.X9.ECNamedCurveTable.GetByName(name);
            return p == null ? null : new ECNamedCurveParameterSpec(p);
        }
    }
}

namespace io.soft.algorithm.util
{
    public static class Arrays
    {
        public static bool areEqual(byte[] a, byte[] b) => Org.BouncyCastle.Utilities.Arrays.AreEqual(a, b);
        /// <summary>
        /// Gives a growable copy, so add works on it. Java's asList is fixed-size over the array
        /// and throws UnsupportedOperationException on add.
        /// </summary>
        public static java.util.List asList(params object[] items) { var l = new java.util.ArrayList(); foreach (var i in items) l.add(i); return l; }
    }

    public static class BigIntegers
    {
        public static byte[] asUnsignedByteArray(java.math.BigInteger v) => Org.BouncyCastle.Utilities.BigIntegers.AsUnsignedByteArray(v);
    }
}
