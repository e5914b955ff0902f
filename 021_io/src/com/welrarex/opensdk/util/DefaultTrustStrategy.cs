/*
 * Provides two TLS hooks for Apache HttpClient. One is a trust strategy that never accepts a chain
 * by itself. The other is a hostname verifier that forwards each of its four overloads to one
 * shared StrictHostnameVerifier.
 */
using javax.net.ssl;
using org.apache.http.conn.ssl;

namespace com.welrarex.opensdk.util
{
	internal sealed class DefaultTrustStrategy : TrustStrategy
	{
		/// <summary>
		/// Returning false for every chain leaves the trust decision to the standard trust manager,
		/// so no certificate is accepted by this strategy alone.
		/// </summary>
		public bool isTrusted(java.security.cert.X509Certificate[] chain, string authType)
		{
			return false;
		}
	}

	internal sealed class StrictHostnameVerifierWrapper : X509HostnameVerifier
	{
		private static readonly X509HostnameVerifier verifier = new StrictHostnameVerifier();

		public bool verify(string host, SSLSession session)
		{
			return verifier.verify(host, session);
		}

		public void verify(string host, SSLSocket socket)
		{
			verifier.verify(host, socket);
		}

		public void verify(string host, java.security.cert.X509Certificate cert)
		{
			verifier.verify(host, cert);
		}

		public void verify(string host, string[] cns, string[] subjectAlts)
		{
			verifier.verify(host, cns, subjectAlts);
		}
	}
}
