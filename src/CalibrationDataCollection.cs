/*
 * Keeps a typed list of CalibrationDataClass items over CollectionBase and writes or reads the
 * whole list as XML with XmlSerializer, so SaveAsXML output can be read back by LoadFromXML.
 */
namespace CrimpControlSoftware
{
	public class CalibrationDataCollection : System.Collections.CollectionBase
	{
		public CalibrationDataClass this[int index]
		{
			get
			{
				return (CalibrationDataClass)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(CalibrationDataClass value)
		{
			return List.Add(value);
		}

		public int IndexOf(CalibrationDataClass value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, CalibrationDataClass value)
		{
			List.Insert(index, value);
		}

		public void Remove(CalibrationDataClass value)
		{
			List.Remove(value);
		}

		public bool Contains(CalibrationDataClass value)
		{
			return List.Contains(value);
		}
		public void SaveAsXML(System.IO.Stream s)
		{
			// Takes the runtime type, so a derived collection is serialized as itself.
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(this.GetType());
			ser.Serialize(s, this);
		}
		public static CalibrationDataCollection LoadFromXML(System.IO.Stream s)
		{
			return LoadFromXML(s, typeof(CalibrationDataCollection));
		}
		protected static CalibrationDataCollection LoadFromXML(System.IO.Stream s, System.Type t)
		{
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(t);

			try
			{
				return (CalibrationDataCollection)ser.Deserialize(s);
			}
			catch
			{
				// Any deserialization error, or a result that does not cast to this collection,
				// returns null rather than throwing, so callers must check for it.
				return null;
			}
		}
	}
}
