/*
 * Masks phone numbers, Chinese names, English names and 18-character ID numbers for display, with
 * the masking chosen by the rule string passed to sensitive. Each rule first validates the value
 * and throws WelrarexApiException with a rule-specific code when a check fails, then rewrites the
 * value with a regex replacement that keeps some leading or trailing characters and stars out the
 * rest. ID numbers go through the longest chain: a format check, a prefix lookup in provinceCode,
 * a strict date parse of the eight characters from index 6, and a weighted check-digit comparison
 * built from power and refNumber, before the final pattern match and mask. The static constructor
 * fills the three lookup arrays once, and the methods only read them afterwards.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using com.welrarex.opensdk.exception;

#pragma warning disable 1591

namespace com.welrarex.opensdk.util
{
	/// <summary>
	/// Static entry point that masks one value according to a rule name. Every validation failure
	/// is raised as a WelrarexApiException whose code identifies the failed check. The input value is
	/// echoed into the error message.
	/// </summary>
	public class SensitiveInfoUtil : object
	{
		/// <summary>
		/// Weights for the first 17 ID digits, matched by index. sumPower iterates over this
		/// array's length, so its 17 entries set how many digits are read.
		/// </summary>
		[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final)]
		private static int[] power;
		
		/// <summary>
		/// Check characters indexed by the weighted sum modulo 11. The index can range from 0 to
		/// 10, which matches the 11 entries.
		/// </summary>
		[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final)]
		private static string[] refNumber;
		
		/// <summary>
		/// Accepted values for the first two characters of an ID number. The comparison is exact
		/// string equality, so a prefix is rejected unless it appears here.
		/// </summary>
		[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final)]
		private static string[] provinceCode;
		
		/// <summary>
		/// Applied last in idCkeck, after the length, prefix, date and check-digit tests have
		/// already passed. The first alternative requires an 18-character value whose year starts
		/// with 18, 19 or 20 and that ends in a digit, X or x.
		/// </summary>
		private const string regularExpression = "(^[1-9]\\d{5}(18|19|20)\\d{2}((0[1-9])|(10|11|12))(([0-2][1-9])|10|20|30|31)\\d{3}[0-9Xx]$)|(^[1-9]\\d{5}\\d{2}((0[1-9])|(10|11|12))(([0-2][1-9])|10|20|30|31)\\d{3}$)";
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				26, 104, 147
			})]
		private static string mobileEncrypt(string mobile)
		{
			// isPhone itself throws when the length is not 11, so this branch only sees
			// 11-character values. Both failure paths use the same code, OP00011008.
			if (isPhone(mobile))
			{
				// Keeps the first three and last four digits. For example, "13812345678" becomes
				// "138****5678".
				return java.lang.String.instancehelper_replaceAll(mobile, "(\\d{3})\\d{4}(\\d{4})", "$1****$2");
			}
			string code = "OP00011008";
			string errorMsg = new java.lang.StringBuilder("当前脱敏手机号[").append(mobile).append("]格式不规范").toString();
			throw new WelrarexApiException(code, errorMsg);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				59, 102
			})]
		private static string cnNameCkeck(string name)
		{
			// Validation throws on bad input, so masking only runs on values that passed. The
			// return value is not used because failure is signalled by the exception.
			isChineseName(name);
			return desensitizationByRealName(name);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				70, 102
			})]
		private static string enNameCkeck(string name)
		{
			isEnName(name);
			return desensitizationByRealEnName(name);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				40, 102, 109, 110, 102, 108, 131, 147
			})]
		private static string idCkeck(string idNumber)
		{
			// The pattern used by isNumber requires exactly 18 characters, which keeps the
			// substrings below within range. The checks run in order, so the first failing check
			// decides the error code.
			isNumber(idNumber);
			checkProvinceId(java.lang.String.instancehelper_substring(idNumber, 0, 2));
			// substring(6, 14) takes the eight characters at indexes 6 to 13, which isValidDate
			// reads as yyyyMMdd.
			isValidDate(java.lang.String.instancehelper_substring(idNumber, 6, 14));
			checkCardIdLastNum(idNumber);
			if (java.lang.String.instancehelper_matches(idNumber, regularExpression))
			{
				// Keeps the first three characters and the last four, including the check
				// character, and replaces the 11 between them with stars (3 + 11 + 4 = 18).
				return java.lang.String.instancehelper_replaceAll(idNumber, "(\\d{3})\\d{11}(\\d{3}[0-9Xx])", "$1***********$2");
			}
			string code = "OP00011009";
			string errorMsg = new java.lang.StringBuilder("当前脱敏身份证[").append(idNumber).append("]格式不规范").toString();
			throw new WelrarexApiException(code, errorMsg);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				4, 102, 106, 159, 16, 103, 121, 105,
				100, 130
			})]
		private static bool isPhone(string mobile)
		{
			// matches tests the whole string, so the anchors add nothing beyond documenting the
			// intent.
			string regex = "^((13[0-9])|(14[5|7])|(15([0-3]|[5-9]))|(17[013678])|(18[0,5-9]))\\d{8}$";
			// A wrong length throws here rather than returning false, so the caller's false branch
			// only handles 11-character values that fail the pattern.
			if (java.lang.String.instancehelper_length(mobile) != 11)
			{
				string code = "OP00011008";
				string errorMsg = new java.lang.StringBuilder("当前脱敏手机号[").append(mobile).append("]格式不规范").toString();
				throw new WelrarexApiException(code, errorMsg);
			}
			bool e = java.lang.String.instancehelper_matches(mobile, regex);
			if (e)
			{
				return true;
			}
			return false;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				122, 125, 129
			})]
		private static void isNumber(string idNumber)
		{
			if (java.lang.String.instancehelper_matches(idNumber, "[^[0-9]+$]{18}"))
			{
				return;
			}
			string errorMsg = new java.lang.StringBuilder("当前脱敏身份证[").append(idNumber).append("]格式不规范").toString();
			throw new WelrarexApiException("OP00011009", errorMsg);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				160, 138, 113, 105, 1, 232, 69
			})]
		private static void checkProvinceId(string province)
		{
			string[] codes = provinceCode;
			// Linear scan over the prefix table. The first match returns, and falling out of the
			// loop means the prefix is not in the table.
			for (int i = 0; i < codes.Length; i++)
			{
				if (java.lang.String.instancehelper_equals(codes[i], province))
				{
					return;
				}
			}
			string errorMsg = new java.lang.StringBuilder("当前脱敏身份证中省份信息[").append(province).append("]格式不规范").toString();
			throw new WelrarexApiException("OP00011012", errorMsg);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				160, 195, 99, 159, 16, 107, 120, 159,
				16, 135, 120, 99, 159, 16
			})]
		private static void isValidDate(string date)
		{
			if (date == null)
			{
				string errorMsg = new java.lang.StringBuilder("当前脱敏身份证中日期[").append(date).append("]格式不规范").toString();
				throw new WelrarexApiException("OP00011014", errorMsg);
			}
			java.text.SimpleDateFormat dateFormat = new java.text.SimpleDateFormat("yyyyMMdd");
			// Compares the trimmed length with the pattern length, which is 8. A parse of shorter
			// or longer text never runs.
			if (java.lang.String.instancehelper_length(java.lang.String.instancehelper_trim(date)) != java.lang.String.instancehelper_length(dateFormat.toPattern()))
			{
				string errorMsg = new java.lang.StringBuilder("当前脱敏身份证中日期[").append(date).append("]格式不规范").toString();
				throw new WelrarexApiException("OP00011014", errorMsg);
			}
			// Non-lenient parsing rejects impossible dates instead of rolling them over. For
			// example, "19900230" fails rather than becoming 2 March.
			dateFormat.setLenient(false);
			try
			{
				dateFormat.parse(java.lang.String.instancehelper_trim(date));
			}
			catch (java.text.ParseException)
			{
				string errorMsg = new java.lang.StringBuilder("当前脱敏身份证中日期[").append(date).append("]格式不规范").toString();
				throw new WelrarexApiException("OP00011014", errorMsg);
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				160, 152, 106, 159, 16, 103, 106, 98,
				100, 58, 171, 103, 119, 110, 137, 106,
				159, 17
			})]
		private static void checkCardIdLastNum(string idNumber)
		{
			// Failing the length check gives code OP00011009, while a wrong check character gives
			// OP00011013.
			if (java.lang.String.instancehelper_length(idNumber) != 18)
			{
				string errorMsg = new java.lang.StringBuilder("当前脱敏身份证[").append(idNumber).append("]格式不规范").toString();
				throw new WelrarexApiException("OP00011009", errorMsg);
			}
			char[] charr = java.lang.String.instancehelper_toCharArray(idNumber);
			// Converts only the first 17 characters to digits, because the last character is the
			// check character being verified.
			int[] digits = new int[charr.Length - 1];
			for (int i = 0; i < charr.Length - 1; i++)
			{
				digits[i] = java.lang.Integer.parseInt(new java.lang.StringBuilder(java.lang.String.valueOf(charr[i])).toString());
			}
			string expectedCheckCode = sumPower(digits);
			string checkCode = new java.lang.StringBuilder(java.lang.String.valueOf(charr[charr.Length - 1])).toString();
			// refNumber stores an uppercase "X", so a lowercase x is uppercased before the
			// comparison and both cases are accepted.
			if (java.lang.String.instancehelper_equals(checkCode, "x"))
			{
				checkCode = java.lang.String.instancehelper_toUpperCase(checkCode);
			}
			if (!java.lang.String.instancehelper_equals(expectedCheckCode, checkCode))
			{
				string errorMsg = new java.lang.StringBuilder("当前脱敏身份证第18位[").append(checkCode).append("]格式不规范").toString();
				throw new WelrarexApiException("OP00011013", errorMsg);
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				160, 85, 125, 129
			})]
		private static void isChineseName(string name)
		{
			if (java.lang.String.instancehelper_matches(name, "[一-龥|·]{2,15}"))
			{
				return;
			}
			string errorMsg = new java.lang.StringBuilder("当前脱敏中文名[").append(name).append("]格式不规范").toString();
			throw new WelrarexApiException("OP00011011", errorMsg);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
			{
				81, 105, 147, 105, 102, 102, 100, 55,
				168
			})]
		private static string desensitizationByRealName(string name)
		{
			// A single character cannot match the three-character pattern, so replaceAll returns
			// it unchanged.
			if (java.lang.String.instancehelper_length(name) == 1)
			{
				return java.lang.String.instancehelper_replaceAll(name, "\\D{2}(\\D{1})", "**$1");
			}
			// Masks every character except the last one. For a 3-character name, maskLength is 2, the
			// pattern is \D{2}(\D{1}), and the replacement is "**$1".
			int maskLength = java.lang.String.instancehelper_length(name) - 1;
			string star = "*";
			string mask = "";
			for (int i = 0; i < maskLength; i++)
			{
				mask = new java.lang.StringBuilder(java.lang.String.valueOf(mask)).append(star).toString();
			}
			return java.lang.String.instancehelper_replaceAll(name, new java.lang.StringBuilder("\\D{").append(maskLength).append("}(\\D{1})").toString(), new java.lang.StringBuilder(java.lang.String.valueOf(mask)).append("$1").toString());
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				160, 71, 125, 129
			})]
		private static void isEnName(string name)
		{
			if (java.lang.String.instancehelper_matches(name, "[^[a-zA-Z]+$]{1,30}"))
			{
				return;
			}
			string errorMsg = new java.lang.StringBuilder("当前脱敏英文名[").append(name).append("]格式不规范").toString();
			throw new WelrarexApiException("OP00011010", errorMsg);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				103, 105, 130, 105, 102, 102, 100, 55,
				168
			})]
		private static string desensitizationByRealEnName(string name)
		{
			// Names of four characters or fewer have nothing between the kept first two and last
			// two, so they are returned unmasked.
			if (java.lang.String.instancehelper_length(name) <= 4)
			{
				return name;
			}
			// Keeps the first two and last two characters. For example, "Jonatha" (length 7) gives
			// maskLength 3 and becomes "Jo***ha".
			int maskLength = java.lang.String.instancehelper_length(name) - 4;
			string star = "*";
			string mask = "";
			for (int i = 0; i < maskLength; i++)
			{
				mask = new java.lang.StringBuilder(java.lang.String.valueOf(mask)).append(star).toString();
			}
			return java.lang.String.instancehelper_replaceAll(name, new java.lang.StringBuilder("(\\D{2})\\D{").append(maskLength).append("}(\\D{2})").toString(), new java.lang.StringBuilder("$1").append(mask).append("$2").toString());
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				160, 178, 98, 100, 46, 173, 127, 13,
				97
			})]
		private static string sumPower(int[] digits)
		{
			try
			{
				int weightedSum = 0;
				// Example: seventeen 1s give a weighted sum equal to the total of the weights,
				// 100. Since 100 % 11 = 1, refNumber[1] gives an expected check character of "0".
				for (int i = 0; i < power.Length; i++)
				{
					weightedSum += power[i] * digits[i];
				}
				return refNumber[weightedSum % 11];
			}
			catch (System.Exception ex) when (ByteCodeHelper.MapException<java.lang.Exception>(ex, ByteCodeHelper.MapFlags.Unused) != null)
			{
				string code = "OP00011009";
				string errorMsg = "当前脱敏身份证格式不规范";
				throw new WelrarexApiException(code, errorMsg);
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(18)]
		public SensitiveInfoUtil()
		{
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] { "com.welrarex.opensdk.exception.WelrarexApiException" })]
		[LineNumberTable(new byte[]
			{
				159, 171, 99, 159, 16, 109, 105, 109,
				105, 109, 105, 109, 137
			})]
		public static string sensitive(string data, string rule)
		{
			// A null rule is rejected up front with the same code as an unknown rule, OP00012009.
			if (rule == null)
			{
				string errorMsg = new java.lang.StringBuilder("当前脱敏规则[").append(rule).append("]不存在").toString();
				throw new WelrarexApiException("OP00012009", errorMsg);
			}
			// Rule names are compared exactly and are case-sensitive, so "Phone" falls through to
			// the unknown-rule error.
			if (java.lang.String.instancehelper_equals(rule, "phone"))
			{
				return mobileEncrypt(data);
			}
			if (java.lang.String.instancehelper_equals(rule, "cnName"))
			{
				return cnNameCkeck(data);
			}
			if (java.lang.String.instancehelper_equals(rule, "enName"))
			{
				return enNameCkeck(data);
			}
			if (java.lang.String.instancehelper_equals(rule, "idNumber"))
			{
				return idCkeck(data);
			}
			string unknownRuleMessage = new java.lang.StringBuilder("当前脱敏规则[").append(rule).append("]不存在").toString();
			throw new WelrarexApiException("OP00012009", unknownRuleMessage);
		}
		
		/// <summary>
		/// Runs once before any static member is used, so the lookup arrays are filled before any
		/// check method reads them.
		/// </summary>
		static SensitiveInfoUtil()
		{
			power = new int[]
			{
				7,
				9,
				10,
				5,
				8,
				4,
				2,
				1,
				6,
				3,
				7,
				9,
				10,
				5,
				8,
				4,
				2
			};
			refNumber = new string[]
			{
				"1",
				"0",
				"X",
				"9",
				"8",
				"7",
				"6",
				"5",
				"4",
				"3",
				"2"
			};
			provinceCode = new string[]
			{
				"11",
				"12",
				"13",
				"14",
				"15",
				"21",
				"22",
				"23",
				"31",
				"32",
				"33",
				"34",
				"35",
				"36",
				"37",
				"41",
				"42",
				"43",
				"44",
				"45",
				"46",
				"50",
				"51",
				"52",
				"53",
				"54",
				"61",
				"62",
				"63",
				"64",
				"65",
				"71",
				"81",
				"82",
				"91"
			};
		}
	}
}
