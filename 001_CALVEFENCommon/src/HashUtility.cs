/*
 * Computes MD5 digests of byte arrays or files and compares digests byte by byte. A null array is
 * hashed as if empty, a missing file gives a null digest, and BytesEqual treats any null as
 * unequal, so a missing file's digest never matches anything.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO;

namespace CALVEFEN.Common
{
	public static class HashUtility
	{
		public static byte[] ComputeHashValue(byte[] data)
		{
			if (data == null)
				data = new byte[0];

			var md5 = MD5.Create();
			return md5.ComputeHash(data);
		}

		public static byte[] ComputeHashValue(string filePath)
		{
			if (File.Exists(filePath))
			{
				var md5 = MD5.Create();
				using (var stream = File.OpenRead(filePath))
				{
					return md5.ComputeHash(stream);
				}
			}
			else
				return null;
		}

		public static bool BytesEqual(byte[] hashValue1, byte[] hashValue2)
		{
			if (hashValue1 == null || hashValue2 == null)
				return false;
			if (hashValue1.Length != hashValue2.Length)
				return false;
			return hashValue1.SequenceEqual(hashValue2);
		}
	}
}
