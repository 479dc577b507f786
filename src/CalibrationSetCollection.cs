/*
 * Holds CalibrationSetClass items in a typed list over CollectionBase and saves or restores the
 * whole list as XML with XmlSerializer.
 */
namespace CrimpControlSoftware
{
	public class CalibrationSetCollection : System.Collections.CollectionBase
	{
		public CalibrationSetClass this[int index]
		{
			get
			{
				// An index outside 0 to Count minus 1 throws ArgumentOutOfRangeException from the
				// underlying list.
				return (CalibrationSetClass)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(CalibrationSetClass value)
		{
			return List.Add(value);
		}

		public int IndexOf(CalibrationSetClass value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, CalibrationSetClass value)
		{
			List.Insert(index, value);
		}

		public void Remove(CalibrationSetClass value)
		{
			List.Remove(value);
		}

		public bool Contains(CalibrationSetClass value)
		{
			return List.Contains(value);
		}
		public void SaveAsXML(System.IO.Stream s)
		{
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(this.GetType());
			ser.Serialize(s, this);
		}
		public static CalibrationSetCollection LoadFromXML(System.IO.Stream s)
		{
			return LoadFromXML(s, typeof(CalibrationSetCollection));
		}
		/// <summary>
		/// Derived collections can pass their own type here; because the cast sits inside the try,
		/// a type that does not cast to this collection yields null rather than an exception.
		/// </summary>
		protected static CalibrationSetCollection LoadFromXML(System.IO.Stream s, System.Type t)
		{
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(t);

			try
			{
				return (CalibrationSetCollection)ser.Deserialize(s);
			}
			catch
			{
				return null;
			}
		}
	}
}
