using System;
using System.IO;
using System.Net.Sockets;
using CALVEFEN.Protocols;

namespace CALVEFEN.Common
{
	public static class StreamUtility
	{
		/// <summary>
		/// Block Size
		/// </summary>
		public const int BlockSize = 65536;

		/// <summary>
		/// Write the data from source stream to destination stream.
		/// </summary>
		/// <param name="sourceStream"></param>
		/// <param name="destStream"></param>
		public static long WriteStream(this Stream sourceStream, Stream destStream)
		{
			if (sourceStream == null)
				throw new ArgumentNullException("sourceStream");
			if (destStream == null)
				throw new ArgumentNullException("destStream");

			// One buffer is reused for every block; only the count bytes actually read are written
			// each pass.
			byte[] data = new byte[BlockSize];
			int count = 0;
			long total = 0;
			// Copies until Read returns zero, which marks the end of the source; the returned
			// total is the number of bytes copied.
			while ((count = sourceStream.Read(data, 0, BlockSize)) != 0)
			{
				destStream.Write(data, 0, count);
				total += count;
			}
			return total;
		}
	}
}
