using System.Runtime.Serialization;

namespace io.soft.algorithm.exception
{
	/// <summary>
	/// Thrown when an algorithm call fails or is given illegal arguments.
	/// </summary>
	[System.Serializable]
	public class AlgorithmCallingException : java.lang.Exception
	{
		public AlgorithmCallingException(string message) : base(message)
		{
		}

		/// <summary>
		/// The message is a format (%s, %d) filled from the arguments.
		/// </summary>
		public AlgorithmCallingException(string message, params object[] arguments) : base(java.lang.String.format(message, arguments))
		{
		}

		public AlgorithmCallingException(System.Exception cause) : base(cause)
		{
		}

		public AlgorithmCallingException(string message, System.Exception cause) : base(message, cause)
		{
		}

		protected AlgorithmCallingException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
