using System;
using System.IO;
using CALVEFEN.Common;
using CALVEFEN.Protocols;
using CALVEFEN.Protocols.ManifestProtocol;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace CALVEFEN.Examples.Manifest
{
	/// <summary>
	/// Builds a client manifest with one container item per file given, shows its bytes and their
	/// inspection, then reads it back and lists the items.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			// With no files, the run stops with exit code 2 before any protocol setup.
			if (args.Length == 0)
			{
				Console.Error.WriteLine("usage: dotnet run --project examples/Manifest -- FILE...");
				return 2;
			}

			// Protocols are set up before any ClientManifest is built or serialized.
			ProtocolsInitializer.Initialize();
			var manifest = new ClientManifest { Name = "example", Version = new ProtoVersion(1, 0, 0, 1), Timestamp = DateTime.UtcNow };
			int missing = 0;
			foreach (string path in args)
			{
				byte[] hash = HashUtility.ComputeHashValue(path);
				// A null hash counts as a missing file and is skipped, so ids stay consecutive:
				// with the second of three missing, ids are 1 and 2.
				if (hash == null)
				{
					Console.Error.WriteLine("missing file: {0}", path);
					missing++;
					continue;
				}
				var info = new FileInfo(path);
				manifest.Containers.Add(new ContainerManifestItem
				{
					Id = manifest.Containers.Count + 1,
					Name = info.Name,
					FilePath = PathEx.FormalizePath(path),
					Size = info.Length,
					Timestamp = info.LastWriteTimeUtc,
					HashValue = hash,
					ItemType = FileType.AssetBundle,
				});
			}

			byte[] bytes = ProtoSerializer<ClientManifest>.Serialize(manifest);
			Console.WriteLine("{0} bytes: {1}", bytes.Length, FormatUtility.BinaryToString(bytes));
			Console.WriteLine(ProtoSerializer<ClientManifest>.Instance.Inspect(bytes));

			ClientManifest back = ProtoSerializer<ClientManifest>.Deserialize(bytes);
			Console.WriteLine("{0} {1}: {2} item(s)", back.Name, back.Version, back.Containers.Count);
			foreach (ContainerManifestItem item in back.Containers)
			{
				Console.WriteLine("#{0} {1} {2} bytes {3} {4}", item.Id, item.Name, item.Size,
					FormatUtility.DateTimeToString(item.Timestamp), FormatUtility.BinaryToString(item.HashValue));
			}
			// Exit code 1 if any file was missing, even though the rest were still listed.
			return missing == 0 ? 0 : 1;
		}
	}
}
