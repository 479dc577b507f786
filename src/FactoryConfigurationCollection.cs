namespace CrimpControlSoftware
{
	/// <summary>
	/// One factory configuration: the tool's name, its firmware version and the names of the
	/// settings set and calibration set that the factory run writes and tests.
	/// </summary>
	public class FactoryConfigurationClass
	{
		public string name;
		public string toolname;
		public string firmware;
		public string settings;
		public string calibration;

		public FactoryConfigurationClass()
		{
			name = "";
			toolname = "";
			firmware = "";
			settings = "";
			calibration = "";
		}
	}

	/// <summary>
	/// Typed wrapper over CollectionBase so XmlSerializer writes each item as FactoryConfigurationClass;
	/// the typed Add and indexer are what the serializer uses.
	/// </summary>
	public class FactoryConfigurationCollection : System.Collections.CollectionBase
	{
		public FactoryConfigurationClass this[int index]
		{
			get
			{
				return (FactoryConfigurationClass)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(FactoryConfigurationClass value)
		{
			return List.Add(value);
		}

		public int IndexOf(FactoryConfigurationClass value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, FactoryConfigurationClass value)
		{
			List.Insert(index, value);
		}

		public void Remove(FactoryConfigurationClass value)
		{
			List.Remove(value);
		}

		public bool Contains(FactoryConfigurationClass value)
		{
			return List.Contains(value);
		}
		public void SaveAsXML(System.IO.Stream s)
		{
			// Uses the runtime type, so subclasses keep their own root element.
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(this.GetType());
			ser.Serialize(s, this);
		}
		public static FactoryConfigurationCollection LoadFromXML(System.IO.Stream s)
		{
			return LoadFromXML(s, typeof(FactoryConfigurationCollection));
		}
		protected static FactoryConfigurationCollection LoadFromXML(System.IO.Stream s, System.Type t)
		{
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(t);

			try
			{
				// Every exception ends as null; callers must test for it.
				return (FactoryConfigurationCollection)ser.Deserialize(s);
			}
			catch
			{
				return null;
			}
		}
	}
}
