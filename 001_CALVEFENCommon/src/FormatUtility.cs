/*
 * Converts between raw bytes and uppercase hex text, between the Platform and FileType enums and
 * their short or content-type names, and between DateTime values and round-trip text. Each
 * formatter has a matching parser, so text produced here parses back to the same value, and the
 * parsers match names case-insensitively by lowering the input first. Unknown enum values throw
 * InvalidOperationException when formatting, while empty or unknown text throws FormatException
 * when parsing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using CALVEFEN.Protocols;

namespace CALVEFEN.Common
{
	public static class FormatUtility
	{
		#region 周知文件类型
		/// <summary>
		/// 包体数据包
		/// </summary>
		public const string ContentTypeBundle = "application/x-calvefen-bundle";

		/// <summary>
		/// 资产层级信息文件
		/// </summary>
		public const string ContentTypeLevel = "application/x-calvefen-level";

		/// <summary>
		/// 资产清单文件
		/// </summary>
		public const string ContentTypeManifest = "application/x-calvefen-manifest";

		/// <summary>
		/// 文件名单类型
		/// </summary>
		public const string ContentTypeFileList = "application/x-calvefen-filelist";
		#endregion

		#region 二进制转换
		/// <summary>
		/// A null array yields an empty string instead of throwing; otherwise the whole array is
		/// formatted.
		/// </summary>
		public static string BinaryToString(byte[] data)
		{
			return data == null ? string.Empty : BinaryToString(data, 0, data.Length);
		}

		public static string BinaryToString(byte[] data, int index, int size)
		{
			// The empty cases are checked before the range checks, so a zero size returns an empty
			// string even with a negative index, and an index equal to the array length returns
			// empty even when size is non-zero.
			if (data == null || data.Length == 0 || (data.Length - index) == 0 || size == 0)
				return string.Empty;
			if (index < 0 || index >= data.Length)
				throw new ArgumentOutOfRangeException("index", index, "Invalid index number");
			if (size < 0 || (index + size) > data.Length)
				throw new ArgumentOutOfRangeException("size", size, "Invalid buffer size");

			var sb = new StringBuilder();
			// Each byte becomes two uppercase hex digits, so bytes 0x0A and 0xFF give "0AFF" and
			// the result is always twice size characters long.
			for (var i = index; i < (index + size); i++)
				sb.Append(data[i].ToString("X2"));
			return sb.ToString();
		}
		#endregion

		#region 二进制解析
		/// <summary>
		/// Inverse of BinaryToString: null or empty text gives a zero-length array, and each pair
		/// of characters becomes one byte.
		/// </summary>
		public static byte[] ParseBinary(string s)
		{
			if (string.IsNullOrEmpty(s))
				return new byte[0];

			// Two digits make a byte, so an odd length cannot be split into whole bytes and is
			// rejected before any digit is read.
			if ((s.Length % 2) == 1)
				throw new ArgumentException("Invalid input string length", "s");

			var data = new byte[s.Length / 2];
			for (var i = 0; i < (s.Length / 2); i++)
				data[i] = (byte)((GetHexDigitValue(s[i * 2]) << 4) + GetHexDigitValue(s[i * 2 + 1]));
			return data;
		}

		/// <summary>
		/// Maps one hex digit to 0 through 15, for example 'c' gives 'c' - 'a' + 10 = 12; any other
		/// character throws.
		/// </summary>
		private static byte GetHexDigitValue(char ch)
		{
			if (ch >= '0' && ch <= '9')
				return (byte)(ch - '0');
			if (ch >= 'A' && ch <= 'F')
				return (byte)(ch - 'A' + 10);
			if (ch >= 'a' && ch <= 'f')
				return (byte)(ch - 'a' + 10);
			throw new ArgumentOutOfRangeException("ch", ch, "Invalid hexidecimal digit");
		}
		#endregion

		#region 平台名称转换
		/// <summary>
		/// 转换平台类型为字符串
		/// </summary>
		/// <param name="platform">平台类型</param>
		/// <returns>平台字符串</returns>
		public static string PlatformToString(CALVEFEN.Protocols.Platform platform)
		{
			// The returned names are exactly the ones ParsePlatform accepts, so the two methods
			// round-trip for these four platforms.
			switch (platform)
			{
				case Platform.Windows:
					return "win";
				case Platform.Windows64:
					return "win64";
				case Platform.iOS:
					return "ios";
				case Platform.Android:
					return "android";
				default:
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown platform: {0}", platform));
			}
		}

		/// <summary>
		/// 解析平台名文本
		/// </summary>
		/// <param name="text">平台名文本</param>
		/// <returns>平台类型</returns>
		public static CALVEFEN.Protocols.Platform ParsePlatform(string text)
		{
			if (string.IsNullOrEmpty(text))
				throw new FormatException("The platform name cannot be null or empty.");

			// Lowering with the invariant culture lets "WIN64" and "Win64" both match "win64"
			// whatever the current culture is.
			switch (text.ToLowerInvariant())
			{
				case "win":
					return CALVEFEN.Protocols.Platform.Windows;
				case "win64":
					return CALVEFEN.Protocols.Platform.Windows64;
				case "ios":
					return CALVEFEN.Protocols.Platform.iOS;
				case "android":
					return CALVEFEN.Protocols.Platform.Android;
				default:
					throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unknown platform name: {0}", text));
			}
		}
		#endregion

		#region 文件类型转换
		/// <summary>
		/// 转换文件类型为内容类型名称
		/// </summary>
		/// <param name="fileType">文件类型</param>
		/// <returns>内容类型字符串</returns>
		public static string FileTypeToContentType(CALVEFEN.Protocols.FileType fileType)
		{
			// Only these three file types have content-type names here, and they are the same
			// constants ParseFileType accepts.
			switch (fileType)
			{
				case CALVEFEN.Protocols.FileType.AssetBundle:
					return ContentTypeBundle;
				case CALVEFEN.Protocols.FileType.Level:
					return ContentTypeLevel;
				case CALVEFEN.Protocols.FileType.Manifest:
					return ContentTypeManifest;
				default:
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown file type: {0}", fileType));
			}
		}

		/// <summary>
		/// 转换文件类型为字符串
		/// </summary>
		/// <param name="fileType">文件类型</param>
		/// <returns>文件类型字符串</returns>
		public static string FileTypeToString(CALVEFEN.Protocols.FileType fileType)
		{
			switch (fileType)
			{
				case CALVEFEN.Protocols.FileType.AssetBundle:
					return "bundle";
				case CALVEFEN.Protocols.FileType.Level:
					return "level";
				case CALVEFEN.Protocols.FileType.Manifest:
					return "manifest";
				default:
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown file type: {0}", fileType));
			}
		}

		/// <summary>
		/// 解析文件类型文本
		/// </summary>
		/// <param name="text">文件类型文本，可以是文件类型文本，也可以是内容类型文本</param>
		/// <returns>文件类型</returns>
		public static CALVEFEN.Protocols.FileType ParseFileType(string text)
		{
			if (string.IsNullOrEmpty(text))
				throw new FormatException("The file type name cannot be null or empty.");

			// The short name and the content-type constant map to the same value, and because the
			// constants are lowercase, input such as "APPLICATION/X-CALVEFEN-LEVEL" also matches
			// after lowering.
			switch (text.ToLowerInvariant())
			{
				case "bundle":
				case ContentTypeBundle:
					return CALVEFEN.Protocols.FileType.AssetBundle;
				case "level":
				case ContentTypeLevel:
					return CALVEFEN.Protocols.FileType.Level;
				case "manifest":
				case ContentTypeManifest:
					return CALVEFEN.Protocols.FileType.Manifest;
				default:
					throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unknown file type: {0}", text));
			}
		}
		#endregion

		#region 日期时间格式化
		/// <summary>
		/// The "O" round-trip format writes seven fractional-second digits and adds "Z" for UTC
		/// values, an offset for local values and no suffix for unspecified ones, which lets
		/// ParseDateTime restore the same Kind.
		/// </summary>
		public static string DateTimeToString(DateTime datetime)
		{
			return datetime.ToString("O", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// 解析日期时间文本
		/// </summary>
		/// <param name="text">日期时间文本</param>
		/// <returns>日期时间</returns>
		public static DateTime ParseDateTime(string text)
		{
			if (string.IsNullOrEmpty(text))
				throw new FormatException("The date time text cannot be null or empty.");

			DateTime result;
			// Only the exact "O" layout is accepted, and RoundtripKind keeps the Kind recorded in
			// the text instead of converting it to local time.
			if (DateTime.TryParseExact(text, "O", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out result))
				return result;

			throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unknown datetime format: {0}", text));
		}
		#endregion
	}
}
