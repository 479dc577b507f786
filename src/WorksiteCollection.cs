namespace CrimpControlSoftware
{
	/// <summary>
	/// The worksite a history record is made for: its title and the company and contact the
	/// certificate prints.
	/// </summary>
	public class WorksiteClass
	{
		public string title;
		public string firstname;
		public string lastname;
		public string company_name;
		public string company_address1;
		public string company_address2;
		public string company_address3;
		public string company_zip;
		public string company_city;
		public string company_country;
		public string phone;
		public string mail;

		public WorksiteClass() : this("")
		{
		}

		public WorksiteClass(string title)
		{
			this.title = title;
			firstname = "";
			lastname = "";
			company_name = "";
			company_address1 = "";
			company_address2 = "";
			company_address3 = "";
			company_zip = "";
			company_city = "";
			company_country = "";
			phone = "";
			mail = "";
		}
	}

	/// <summary>
	/// Typed wrapper over CollectionBase so XmlSerializer writes each item as WorksiteClass;
	/// the typed Add and indexer are what the serializer uses.
	/// </summary>
	public class WorksiteCollection : System.Collections.CollectionBase
	{
		public WorksiteClass this[int index]
		{
			get
			{
				return (WorksiteClass)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(WorksiteClass value)
		{
			return List.Add(value);
		}

		public int IndexOf(WorksiteClass value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, WorksiteClass value)
		{
			List.Insert(index, value);
		}

		public void Remove(WorksiteClass value)
		{
			List.Remove(value);
		}

		public bool Contains(WorksiteClass value)
		{
			return List.Contains(value);
		}
		public void SaveAsXML(System.IO.Stream s)
		{
			// Uses the runtime type, so subclasses keep their own root element.
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(this.GetType());
			ser.Serialize(s, this);
		}
		public static WorksiteCollection LoadFromXML(System.IO.Stream s)
		{
			return LoadFromXML(s, typeof(WorksiteCollection));
		}
		protected static WorksiteCollection LoadFromXML(System.IO.Stream s, System.Type t)
		{
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(t);

			try
			{
				// Every exception ends as null; callers must test for it.
				return (WorksiteCollection)ser.Deserialize(s);
			}
			catch
			{
				return null;
			}
		}
	}
}
