namespace CrimpControlSoftware
{
	/// <summary>
	/// Display scale of the calibration scope as DisplaySettings.xml keeps it: each value an
	/// integer count of tenths (see UserSettingsClass.LoadFromDisplayClass).
	/// </summary>
	public class DisplaySettingsClass
	{
		public string imin;
		public string imax;
		public string dimin;
		public string dimax;
		public string tmax;
		public string majorX;
		public string minorX;
		public string major_i;
		public string minor_i;
		public string major_di;
		public string minor_di;

		public DisplaySettingsClass()
		{
			// The tenths of UserSettingsClass's defaults.
			imin = "-50";
			imax = "250";
			dimin = "-400";
			dimax = "400";
			tmax = "100";
			majorX = "100";
			minorX = "10";
			major_i = "100";
			minor_i = "10";
			major_di = "100";
			minor_di = "10";
		}
	}

	/// <summary>
	/// Typed wrapper over CollectionBase so XmlSerializer writes each item as DisplaySettingsClass;
	/// the typed Add and indexer are what the serializer uses.
	/// </summary>
	public class DisplaySettingsCollection : System.Collections.CollectionBase
	{
		public DisplaySettingsClass this[int index]
		{
			get
			{
				return (DisplaySettingsClass)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(DisplaySettingsClass value)
		{
			return List.Add(value);
		}

		public int IndexOf(DisplaySettingsClass value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, DisplaySettingsClass value)
		{
			List.Insert(index, value);
		}

		public void Remove(DisplaySettingsClass value)
		{
			List.Remove(value);
		}

		public bool Contains(DisplaySettingsClass value)
		{
			return List.Contains(value);
		}
		public void SaveAsXML(System.IO.Stream s)
		{
			// Uses the runtime type, so subclasses keep their own root element.
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(this.GetType());
			ser.Serialize(s, this);
		}
		public static DisplaySettingsCollection LoadFromXML(System.IO.Stream s)
		{
			return LoadFromXML(s, typeof(DisplaySettingsCollection));
		}
		protected static DisplaySettingsCollection LoadFromXML(System.IO.Stream s, System.Type t)
		{
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(t);

			try
			{
				// Every exception ends as null; callers must test for it.
				return (DisplaySettingsCollection)ser.Deserialize(s);
			}
			catch
			{
				return null;
			}
		}
	}
}
