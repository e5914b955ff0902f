/*
 * Guard for preconditions: when a condition is false it builds a message from a Java-style format
 * string and throws AlgorithmCallingException.
 */
using System.Runtime.CompilerServices;
using io.soft.algorithm.exception;
using IKVM.Attributes;
using IKVM.Runtime;
using java.io;
using java.lang;
using java.util.concurrent;
using StackTraceElement = java.lang.StackTraceElement;

namespace io.soft.algorithm.util
{
	public sealed class Checker : Object
	{
		[Throws(new string[] { "io.soft.algorithm.exception.AlgorithmCallingException" })]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			140,
			162,
			99,
			114
		})]
		public static void check(bool b, string format, params object[] args)
		{
			// The message is only formatted when the check fails, so a passing check pays nothing
			// for the String.format call.
			if (!b)
			{
				string message = String.format(format, args);
				throw new AlgorithmCallingException(message);
			}
		}

		/// <summary>
		/// Throwing here keeps the class from being created, even through reflection.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			148,
			102
		})]
		private Checker()
		{
			string message = "static class.";
			throw new AssertionError((object)message);
		}
	}
}
