using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// The rounds of each wave scene and the spawners of each round, read from the WaveSpawnerInfo
	/// file.
	/// </summary>
	public class WaveSpawnerInfo
	{
		public class Spawner
		{
			/// <summary>
			/// The name of the marker under the scene's "/Spawners" object.
			/// </summary>
			public string ScriptObject;
			public string[] Robots;
			public int Totality;
			public int MaxAlive;
			public float FirstTime;
			public float IntervalMin;
			public float IntervalMax;
			public float SpawnRadio;
			public string SpawnEffect;

			public Spawner(XmlElement element)
			{
				ScriptObject = element.GetAttribute("ScriptObject");
				Robots = element.GetAttribute("Robots").Split(',');
				Totality = int.Parse(element.GetAttribute("Totality"));
				MaxAlive = int.Parse(element.GetAttribute("MaxAlive"));
				FirstTime = ParseFloat(element, "FirstTime");
				IntervalMin = ParseFloat(element, "IntervalMin");
				IntervalMax = ParseFloat(element, "IntervalMax");
				SpawnRadio = ParseFloat(element, "SpawnRadio");
				SpawnEffect = element.GetAttribute("SpawnEffect");
			}
		}

		public class RoundInfo
		{
			public float EnemyHpFactor;
			public float EnemyAttackPowerFactor;
			public float EnemyScoreFactor;
			public float PropsAttackPowerFactor;
			public List<Spawner> ListSpawner = new List<Spawner>();

			public RoundInfo(XmlElement element)
			{
				EnemyHpFactor = ParseFloat(element, "EnemyHpFactor");
				EnemyAttackPowerFactor = ParseFloat(element, "EnemyAttackPowerFactor");
				EnemyScoreFactor = ParseFloat(element, "EnemyScoreFactor");
				PropsAttackPowerFactor = ParseFloat(element, "PropsAttackPowerFactor");
				foreach (XmlNode node in element.ChildNodes)
				{
					XmlElement child = node as XmlElement;
					if (child != null && child.Name == "Spawner")
					{
						ListSpawner.Add(new Spawner(child));
					}
				}
			}
		}

		public class WaveSpawner
		{
			/// <summary>
			/// The scene this wave plan belongs to.
			/// </summary>
			public string Name;
			/// <summary>
			/// Seconds of the countdown before the first round.
			/// </summary>
			public float CountTime;
			/// <summary>
			/// Seconds the victory text shows after a round.
			/// </summary>
			public int VictoryTime;
			public List<RoundInfo> ListRoundInfo = new List<RoundInfo>();

			public WaveSpawner(XmlElement element)
			{
				Name = element.GetAttribute("Name");
				CountTime = ParseFloat(element, "CountTime");
				VictoryTime = int.Parse(element.GetAttribute("VictoryTime"));
				foreach (XmlNode node in element.ChildNodes)
				{
					XmlElement child = node as XmlElement;
					if (child != null && child.Name == "Round")
					{
						ListRoundInfo.Add(new RoundInfo(child));
					}
				}
			}
		}

		private List<WaveSpawner> m_waveSpawners = new List<WaveSpawner>();

		public WaveSpawnerInfo(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == "WaveSpawner")
				{
					m_waveSpawners.Add(new WaveSpawner(element));
				}
			}
		}

		/// <summary>
		/// The wave plan of this scene, or null.
		/// </summary>
		public WaveSpawner GetWaveSpawnerByName(string name)
		{
			return m_waveSpawners.Find(w => w.Name == name);
		}

		static float ParseFloat(XmlElement element, string name)
		{
			return float.Parse(element.GetAttribute(name), CultureInfo.InvariantCulture);
		}
	}
}
