/*
 * Tests the manifest protocol messages and the ProtoSharp layer under them. Most tests build one
 * manifest through the shared factories, serialize it, and read it back directly, through text
 * inspection, or through a second loaded copy of the protocols assembly. The class constructor
 * registers the protocols before each test runs. The last tests write and read raw fields with
 * ProtoWriter and ProtoReader, and feed damaged buffers to check that each fault raises its own
 * exception type.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CALVEFEN.Protocols;
using CALVEFEN.Protocols.ManifestProtocol;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;
using Xunit;

namespace CALVEFEN.Tests.Library
{
	/// <summary>
	/// The manifest protocol (002) through ProtoSharp (003): serializers, inspection, module loading
	/// and the error paths.
	/// </summary>
	public class ProtoLibraryTests
	{
		/// <summary>
		/// A fixed UTC instant shared by every factory and assertion, so times written and read
		/// back can be compared exactly.
		/// </summary>
		static readonly DateTime Stamp = new DateTime(2021, 5, 6, 7, 8, 9, DateTimeKind.Utc);

		/// <summary>
		/// xUnit builds a new instance for each test, so Initialize runs once per test and is
		/// called many times in one process.
		/// </summary>
		public ProtoLibraryTests()
		{
			ProtocolsInitializer.Initialize();
		}

		/// <summary>
		/// Every field is set to a non-default value, with one-entry and two-entry lists, so a
		/// field that is dropped shows up in the round trip.
		/// </summary>
		static ContainerManifestItem MakeContainer(int id, string name)
		{
			return new ContainerManifestItem
			{
				Id = id, Name = name, Size = 10, Timestamp = Stamp, HashValue = new byte[] { 9, 8 },
				ItemType = FileType.Level, Group = "g", DownloadLink = "http://cdn/" + name,
				ModifiedTime = Stamp.AddDays(1), Assets = { 7 }, Dependencies = { 9 }, Impacts = { 10, 11 },
			};
		}

		/// <summary>
		/// Size of 5000000000 is above the int range, so it checks 64-bit encoding; the dependency
		/// -2 checks negative list entries.
		/// </summary>
		static ClientManifest MakeClientManifest()
		{
			var manifest = new ClientManifest { Name = "client", Version = new ProtoVersion(1, 2, 3, 4), Timestamp = Stamp };
			manifest.Assets.Add(new AssetManifestItem
			{
				Id = 7, Name = "hero", FilePath = "a/hero.prefab", Version = new ProtoVersion("42"), Timestamp = Stamp,
				Size = 5000000000L, HashValue = new byte[] { 1, 2, 3 }, ItemType = AssetManifestItemType.DependencyAsset,
				Dependencies = { 1, -2 },
			});
			manifest.Containers.Add(MakeContainer(8, "level1"));
			return manifest;
		}

		/// <summary>
		/// Writing the decoded message again gives the same bytes, so every field came back.
		/// </summary>
		static T RoundTrip<T>(T message)
		{
			byte[] bytes = ProtoSerializer<T>.Serialize(message);
			T back = ProtoSerializer<T>.Deserialize(bytes);
			// If reading drops a field, the second write lacks it, so this byte comparison fails
			// before any per-field assertion runs.
			Assert.Equal(bytes, ProtoSerializer<T>.Serialize(back));
			return back;
		}

		[Fact]
		public void ClientManifestRoundTrips()
		{
			ClientManifest back = RoundTrip(MakeClientManifest());

			Assert.Equal("client", back.Name);
			Assert.Equal(new ProtoVersion(1, 2, 3, 4), back.Version);
			Assert.Equal(Stamp, back.Timestamp);
			// DateTime equality compares ticks only and ignores Kind, so the Utc kind needs its
			// own check.
			Assert.Equal(DateTimeKind.Utc, back.Timestamp.Kind);
			AssetManifestItem asset = back.Assets.Single();
			// Several fields are packed into object arrays so one assertion covers them; the
			// version is compared as text because it was built from the string "42".
			Assert.Equal(new object[] { 7, "hero", "a/hero.prefab", "42", 5000000000L, AssetManifestItemType.DependencyAsset },
				new object[] { asset.Id, asset.Name, asset.FilePath, asset.Version.ToString(), asset.Size, asset.ItemType });
			Assert.Equal(new byte[] { 1, 2, 3 }, asset.HashValue);
			Assert.Equal(new[] { 1, -2 }, asset.Dependencies);
			ContainerManifestItem container = back.Containers.Single();
			Assert.Equal(new object[] { 8, "level1", FileType.Level, "http://cdn/level1", Stamp.AddDays(1) },
				new object[] { container.Id, container.Name, container.ItemType, container.DownloadLink, container.ModifiedTime });
			Assert.Equal(new[] { 10, 11 }, container.Impacts);
		}

		[Fact]
		public void BuildManifestAndFileListRoundTrip()
		{
			// Container id 12 has no matching entry in Containers, yet the round trip keeps it.
			var build = new BuildManifest { AssetListPath = "assets.txt", OutputDirectory = "out/", Version = new ProtoVersion(2, 0), Timestamp = Stamp, TopLevelFileContainers = { 8, 12 } };
			build.Assets.AddRange(MakeClientManifest().Assets);
			build.Containers.Add(MakeContainer(8, "level1"));
			BuildManifest buildBack = RoundTrip(build);
			Assert.Equal("out/", buildBack.OutputDirectory);
			Assert.Equal(new[] { 8, 12 }, buildBack.TopLevelFileContainers);
			Assert.Equal(5000000000L, buildBack.Assets.Single().Size);

			var list = new FileList { FileCount = 3 };
			list.Files.Add(new PlatformFileList { Platform = Platform.iOS, Files = { MakeContainer(1, "a"), MakeContainer(2, "b") } });
			list.Files.Add(new PlatformFileList { Platform = Platform.Android, Files = { MakeContainer(3, "c") } });
			FileList listBack = RoundTrip(list);
			Assert.Equal(3, listBack.FileCount);
			// Platforms come back in the order they were added.
			Assert.Equal(new[] { Platform.iOS, Platform.Android }, listBack.Files.Select(f => f.Platform));
			Assert.Equal(new[] { "a", "b", "c" }, listBack.Files.SelectMany(f => f.Files).Select(f => f.Name));
		}

		[Fact]
		public void DecodeBufferShowsFieldsWithoutMetadata()
		{
			byte[] bytes = ProtoSerializer<FileList>.Serialize(new FileList { FileCount = 3, Files = { new PlatformFileList { Platform = Platform.iOS } } });

			string text = ProtoInspector.DecodeBuffer(bytes);

			// Files sit at tag 1 as a nested message and FileCount at tag 2 as a varint.
			Assert.Contains("Tag 1 - LengthDelimited", text);
			Assert.Contains("Tag 2 - Varint", text);
			// The raw varint 6 read as zigzag gives 3, which shows that FileCount is written with
			// zigzag encoding.
			Assert.Contains("Typed value: int(6), int_zz(3), uint(6)", text);
			// The end line gives the offset in four hex digits and then in decimal; a 20-byte
			// buffer would end with "0014:20 End" and a newline.
			Assert.EndsWith(string.Format("{0:X4}:{0} End\n", bytes.Length), text);
		}

		[Fact]
		public void InspectionNamesFieldsThroughSerializerAndCache()
		{
			ClientManifest manifest = MakeClientManifest();
			// An empty Group checks that an empty string is still printed, as a bare value
			// followed by a newline (see the Group assertion).
			manifest.Containers[0].Group = "";
			byte[] bytes = ProtoSerializer<ClientManifest>.Serialize(manifest);

			string text = ProtoSerializer<ClientManifest>.Instance.Inspect(bytes);

			// Message and enum types appear under the names their metadata records, while
			// ProtoVersion appears under its CLR namespace.
			Assert.StartsWith("AFM.Protocols.ManifestProtocol.ClientManifest", text);
			Assert.Contains("Name : string = client", text);
			Assert.Contains("Version : CALVEFEN.Protocols.ProtoVersion = 1.2.3.4", text);
			Assert.Contains("Size : long = 5000000000", text);
			Assert.Contains("ItemType : AFM.Protocols.ManifestProtocol.AssetManifestItemType = DependencyAsset", text);
			Assert.Contains("ItemType : AFM.Protocols.FileType = Level", text);
			Assert.Contains("Dependencies[2] : System.Collections.Generic.List<int> = {1, -2}", text);
			// Times print as year/month/day and time of day with milliseconds.
			Assert.Contains("Timestamp : System.DateTime = 2021/05/06 07:08:09.000", text);
			Assert.Contains("ModifiedTime : System.DateTime = 2021/05/07 07:08:09.000", text);
			Assert.Contains("Group : string = " + Environment.NewLine, text);
			// A field that the message does not define, tag 100, is shown by its tag.
			string unknown = ProtoSerializer<ClientManifest>.Instance.Inspect(bytes.Concat(new byte[] { 0xA0, 0x06, 0x01 }).ToArray());
			Assert.Contains("(field)100 = ", unknown);

			// The metadata travels as a sync would send it, through a saved file.
			var cache = new ProtoMetaCache();
			// Each meta entry from the sync is new to the empty cache, so Add must accept every
			// one.
			foreach (ProtoMetaInfo info in new ProtoMetaSyncFilter().Sync(ClientManifest_Serializer.Instance))
			{
				Assert.True(cache.Add(info));
			}
			string file = Path.GetTempFileName();
			try
			{
				cache.SaveToFile(file);
				// Inspection from the reloaded cache, keyed by the static meta id, must match the
				// serializer's own inspection text exactly.
				Assert.Equal(text, ProtoMetaCache.CreateFromFile(file).Inspect(ClientManifest_Serializer.MetaId_Static, bytes));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void ModuleLoaderLoadsProtocolsAssemblyFile()
		{
			string file = typeof(ClientManifest).Assembly.Location;

			// A wrong module name is refused, and the file can then be loaded with the right one.
			Assert.Throws<ArgumentException>(() => ProtoModuleLoader.Load(file, "CALVEFEN.Protocols.NoSuchModule"));
			// Because the refused name is tried first, this call also checks that a failed load
			// leaves the file loadable.
			ProtoModuleLoader.Load(file, "CALVEFEN.Protocols.SerializerModule");
			ProtoModuleLoader.RegisterCustomInspectors(typeof(ClientManifest).Assembly);

			// The file loads as a copy of its own, whose module registered the copy's types.
			Type copy = Assembly.LoadFile(file).GetType("CALVEFEN.Protocols.ManifestProtocol.ClientManifest");
			Assert.NotEqual(typeof(ClientManifest), copy);
			// The copy's type is only known at run time, so its serializer is fetched through
			// reflection on the generic Instance property.
			var serializer = (IProtoSerializer)typeof(ProtoSerializer<>).MakeGenericType(copy).GetProperty("Instance").GetValue(null);
			byte[] bytes = ProtoSerializer<ClientManifest>.Serialize(MakeClientManifest());
			// Bytes written by the original type decode into the copy and are written back
			// identically, so both share one wire format.
			object back = serializer.Deserialize(bytes);
			Assert.Equal("client", copy.GetField("Name").GetValue(back));
			Assert.Equal(bytes, serializer.Serialize(back));
			Assert.Contains("Version : CALVEFEN.Protocols.ProtoVersion = 1.2.3.4", serializer.Inspect(bytes));
		}

		[Fact]
		public void CustomSerializersRoundTripInsideMessage()
		{
			// The values cover awkward cases: a negative fractional TimeSpan, a Uri with a space
			// and a query, and a Version with three parts (unset revision) and with four parts.
			var cases = new (IProtoSerializer Serializer, object Value)[]
			{
				(ProtoDateTimeSerializer.Instance, Stamp),
				(ProtoGuidSerializer.Instance, Guid.NewGuid()),
				(ProtoTimeSpanSerializer.Instance, TimeSpan.FromMinutes(-90.5)),
				(ProtoUriSerializer.Instance, new Uri("http://cdn/a b?c=1")),
				(ProtoVersionSerializer.Instance, new Version(1, 2, 3)),
				(ProtoVersionSerializer.Instance, new Version(1, 2, 3, 4)),
				(ProtoVersionCustomSerializer.Instance, new ProtoVersion(0, 0, 0, 42)),
			};
			var writer = new ProtoWriter();
			for (int i = 0; i < cases.Length; i++)
			{
				// Each value becomes a bytes field tagged with its 1-based index, which lets the
				// reader find its case again through Tag - 1.
				writer.WriteBytes(i + 1, cases[i].Serializer.Serialize(cases[i].Value));
			}

			int count = 0;
			foreach (ProtoFieldReader field in new ProtoReader(writer.ToBytesBuffer()))
			{
				// The value arrives as a slice of the shared buffer, so Deserialize is checked on
				// a non-zero start and length.
				ProtoBufferRef value = field.ToBytesRef();
				var expected = cases[field.Tag - 1];
				Assert.Equal(expected.Value, expected.Serializer.Deserialize(value.Buffer, value.Start, value.Length));
				count++;
			}
			// The count proves that every field was read and none was skipped.
			Assert.Equal(cases.Length, count);
		}

		[Fact]
		public void BadBuffersRaiseTheirOwnExceptions()
		{
			byte[] bytes = ProtoSerializer<ClientManifest>.Serialize(MakeClientManifest());

			Assert.Throws<ProtoTruncatedMessageException>(() => ProtoSerializer<ClientManifest>.Deserialize(bytes.Take(bytes.Length - 3).ToArray()));
			// Tag 1, the name, holding a varint instead of a string.
			Assert.Throws<ProtoIncorrectWireTypeException>(() => ProtoSerializer<ClientManifest>.Deserialize(new byte[] { 0x08, 0x01 }));
			// Tag 2, the file count, whose varint never ends within ten bytes.
			byte[] malformed = new byte[] { 0x10 }.Concat(Enumerable.Repeat((byte)0xFF, 10)).Concat(new byte[] { 0x01 }).ToArray();
			// The final 0x01 would end the varint only at its eleventh byte, beyond the ten bytes
			// a 64-bit varint may take.
			Assert.Throws<ProtoMalformedVarintException>(() => ProtoSerializer<FileList>.Deserialize(malformed));
			// A reader over the first two bytes, whose string field claims five more bytes that lie
			// beyond the reader's end though still within the array.
			Assert.Throws<ProtoTruncatedMessageException>(() => new ProtoReader(new byte[] { 0x0A, 0x05, 1, 2, 3, 4, 5 }, 0, 2).First());
		}
	}
}
