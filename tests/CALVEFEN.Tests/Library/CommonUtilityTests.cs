/*
 * Checks the shared helpers against fixed inputs: FormatUtility's hex, platform, file type and
 * date conversions and what its parsers reject, HashUtility over bytes and a temporary file,
 * PathEx joining and normalising, and the stream copy, enumerator and XML attribute extensions.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using CALVEFEN.Common;
using CALVEFEN.Protocols;
using Xunit;

namespace CALVEFEN.Tests.Library
{
	/// <summary>
	/// The utilities of 001_CALVEFENCommon.
	/// </summary>
	public class CommonUtilityTests
	{
		[Fact]
		public void FormatUtilityConvertsBothWays()
		{
			// Hex output is uppercase with two digits per byte; the offset-and-count overload
			// encodes only the byte at index 1, and parsing accepts lowercase digits.
			Assert.Equal("0AFF00", FormatUtility.BinaryToString(new byte[] { 0x0A, 0xFF, 0x00 }));
			Assert.Equal("FF", FormatUtility.BinaryToString(new byte[] { 0x0A, 0xFF, 0x00 }, 1, 1));
			Assert.Equal(new byte[] { 0x0A, 0xFF, 0x00 }, FormatUtility.ParseBinary("0aFF00"));

			foreach (Platform platform in new[] { Platform.Windows, Platform.Windows64, Platform.iOS, Platform.Android })
			{
				// Upper-casing the lowercase name before parsing shows ParsePlatform ignores case.
				Assert.Equal(platform, FormatUtility.ParsePlatform(FormatUtility.PlatformToString(platform).ToUpperInvariant()));
			}
			Assert.Equal("ios", FormatUtility.PlatformToString(Platform.iOS));

			foreach (FileType fileType in new[] { FileType.AssetBundle, FileType.Level, FileType.Manifest })
			{
				Assert.Equal(fileType, FormatUtility.ParseFileType(FormatUtility.FileTypeToString(fileType)));
				// A file type parses back from both its short name and its content type.
				Assert.Equal(fileType, FormatUtility.ParseFileType(FormatUtility.FileTypeToContentType(fileType)));
			}
			Assert.Equal(FormatUtility.ContentTypeBundle, FormatUtility.FileTypeToContentType(FileType.AssetBundle));

			// The UTC value carries 1234567 extra ticks, so the round trip must keep sub-second
			// precision as well as the Kind.
			foreach (DateTime time in new[] { new DateTime(2021, 5, 6, 7, 8, 9, DateTimeKind.Utc).AddTicks(1234567), new DateTime(2021, 5, 6, 7, 8, 9, DateTimeKind.Local) })
			{
				DateTime back = FormatUtility.ParseDateTime(FormatUtility.DateTimeToString(time));
				Assert.Equal(time, back);
				Assert.Equal(time.Kind, back.Kind);
			}
		}

		[Fact]
		public void FormatUtilityRejectsEmptyOrUnknownNames()
		{
			foreach (string text in new[] { null, "", "psp" })
			{
				Assert.Throws<FormatException>(() => FormatUtility.ParsePlatform(text));
				Assert.Throws<FormatException>(() => FormatUtility.ParseFileType(text));
				Assert.Throws<FormatException>(() => FormatUtility.ParseDateTime(text));
			}
			Assert.Throws<FormatException>(() => FormatUtility.ParseDateTime("2021-05-06"));
			// Odd-length hex fails as an argument error, while a non-hex digit fails as out of
			// range.
			Assert.Throws<ArgumentException>(() => FormatUtility.ParseBinary("ABC"));
			Assert.Throws<ArgumentOutOfRangeException>(() => FormatUtility.ParseBinary("0G"));
		}

		[Fact]
		public void HashUtilityHashesDataAndFiles()
		{
			byte[] data = Encoding.ASCII.GetBytes("abc");
			byte[] hash = HashUtility.ComputeHashValue(data);
			Assert.Equal("900150983CD24FB0D6963F7D28E17F72", FormatUtility.BinaryToString(hash));

			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(file, data);
				Assert.True(HashUtility.BytesEqual(hash, HashUtility.ComputeHashValue(file)));
			}
			finally
			{
				File.Delete(file);
			}
			// With the file deleted, hashing the path returns null instead of throwing.
			Assert.Null(HashUtility.ComputeHashValue(file));
			Assert.False(HashUtility.BytesEqual(hash, HashUtility.ComputeHashValue(new byte[0])));
			// BytesEqual is false on a length mismatch, and even for two nulls.
			Assert.False(HashUtility.BytesEqual(hash, hash.Take(8).ToArray()));
			Assert.False(HashUtility.BytesEqual(null, null));
		}

		[Fact]
		public void PathExJoinsAndReplacesNames()
		{
			Assert.Equal("/data/bundles/hero.unity3d", PathEx.JoinPath("/data", "bundles", "hero.unity3d"));
			// A segment starting with a slash restarts the path at the root, dropping the parts
			// before it.
			Assert.Equal("/other/x", PathEx.JoinPath("/data", "/other", "x"));
			Assert.Equal("/data/bundles/level.unity3d", PathEx.ReplaceFileName("/data/bundles/hero.unity3d", "level"));
			// Relative input is resolved against the current directory, and b/.. collapses away.
			Assert.Equal(PathEx.JoinPath(Directory.GetCurrentDirectory(), "a"), PathEx.FormalizePath("a/b/.."));
			Assert.Equal(string.Empty, PathEx.FormalizePath(null));
		}

		[Fact]
		public void StreamIterateAndXmlHelpers()
		{
			// BlockSize plus 100 bytes makes the copy span more than one block; WriteStream
			// returns the number of bytes copied.
			byte[] data = Enumerable.Range(0, StreamUtility.BlockSize + 100).Select(i => (byte)i).ToArray();
			var dest = new MemoryStream();
			Assert.Equal(data.Length, new MemoryStream(data).WriteStream(dest));
			Assert.Equal(data, dest.ToArray());

			Assert.Equal(new object[] { 1, 2, 3 }, new[] { 1, 2, 3 }.GetEnumerator().Iterate().Cast<object>());
			Assert.Empty(Utility.Iterate(null).Cast<object>());

			XElement element = XElement.Parse("<item name=\"hero\" />");
			Assert.Equal("hero", element.GetAttributeValue("name"));
			// A missing attribute and a null element both give null.
			Assert.Null(element.GetAttributeValue("size"));
			Assert.Null(((XElement)null).GetAttributeValue("name"));
		}
	}
}
