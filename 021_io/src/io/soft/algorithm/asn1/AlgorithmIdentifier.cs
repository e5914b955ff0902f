/*
 * Represents an ASN.1 algorithm identifier, a SEQUENCE holding an object identifier and optional
 * parameters. getInstance either returns an existing instance or parses a sequence through the
 * private constructor. toASN1Primitive turns the two fields back into a DER sequence and leaves
 * the parameters out when they are absent.
 */
namespace io.soft.algorithm.asn1
{
    public class AlgorithmIdentifier : ASN1Object
    {
        private ASN1ObjectIdentifier algorithm;
        private ASN1Encodable parameters;
        /// <summary>
        /// Passes existing instances through unchanged, parses any other non-null object as a
        /// sequence, and maps null to null.
        /// </summary>
        public static AlgorithmIdentifier getInstance(object obj)
        {
            if (obj is AlgorithmIdentifier)
            {
                return (AlgorithmIdentifier)obj;
            }
            if (obj != null)
            {
                return new AlgorithmIdentifier(ASN1Sequence.getInstance(obj));
            }
            return null;
        }
        private AlgorithmIdentifier(ASN1Sequence sequence)
        {
            // Only one or two elements are accepted: element 0 must be the OID, and element 1, if
            // present, is kept as the raw parameters without further checks.
            if (sequence.size() < 1 || sequence.size() > 2)
            {
                string text = new java.lang.StringBuilder().append("Bad sequence size: ").append(sequence.size()).ToString();
                throw new java.lang.IllegalArgumentException(text);
            }
            algorithm = ASN1ObjectIdentifier.getInstance((object)sequence.getObjectAt(0));
            if (sequence.size() == 2)
            {
                parameters = sequence.getObjectAt(1);
            }
            else
            {
                parameters = null;
            }
        }
        public static AlgorithmIdentifier getInstance(ASN1TaggedObject obj, bool @explicit)
        {
            // The explicit flag is forwarded to ASN1Sequence.getInstance, which decides how the
            // tag wraps the sequence.
            return getInstance((object)ASN1Sequence.getInstance(obj, @explicit));
        }
        public AlgorithmIdentifier(ASN1ObjectIdentifier algorithm)
        {
            this.algorithm = algorithm;
        }
        public AlgorithmIdentifier(ASN1ObjectIdentifier algorithm, ASN1Encodable parameters)
        {
            this.algorithm = algorithm;
            this.parameters = parameters;
        }
        public virtual ASN1ObjectIdentifier getAlgorithm()
        {
            return algorithm;
        }
        public virtual ASN1Encodable getParameters()
        {
            return parameters;
        }
        public override ASN1Primitive toASN1Primitive()
        {
            ASN1EncodableVector aSN1EncodableVector = new ASN1EncodableVector();
            aSN1EncodableVector.add(algorithm);
            // Null parameters are left out rather than encoded, so an instance built with the
            // one-argument constructor encodes as a one-element sequence.
            if (parameters != null)
            {
                aSN1EncodableVector.add(parameters);
            }
            return new DERSequence(aSN1EncodableVector);
        }
    }
}
