/*
 * Keeps an ordered list of UserSettingsClass objects on top of CollectionBase and saves or loads
 * the whole list as XML through a Stream. The typed indexer and Add give XmlSerializer the element
 * type it needs for a collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CrimpControlSoftware
{
	/// <summary>
	/// Trida, kolekce uzivatelskych nastaveni
	/// </summary>
	public class UserSettingsCollection : CollectionBase
	{
		public UserSettingsClass this[int index]
		{
			get { return ((UserSettingsClass) List[index]); }
			set { List[index] = value; }
		} 

		/// <summary>
		/// Pridani
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int Add(UserSettingsClass value)
		{
			return (List.Add(value));
		}

		/// <summary>
		/// Hledani
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int IndexOf(UserSettingsClass value)
		{ 
			return (List.IndexOf(value));
		}

		/// <summary>
		/// Vkladani
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void Insert(int index, UserSettingsClass value)
		{ 
			List.Insert(index, value);
		}

		/*
		 * Odstraneni
		 */
		public void Remove(UserSettingsClass value)
		{
        
			List.Remove(value);
		}
                 
		/*
		 * Hledani
		 */
		public bool Contains(UserSettingsClass value)
		{
			return (List.Contains(value));
		}

		public void SaveAsXML(System.IO.Stream s)
		{
			// GetType() makes a subclass instance serialize under its own runtime type.
			XmlSerializer serializer = new XmlSerializer(this.GetType());
			serializer.Serialize(s,this);
		}

		public static UserSettingsCollection LoadFromXML(System.IO.Stream s)
		{
			return LoadFromXML(s,typeof(UserSettingsCollection));
		}

		protected static UserSettingsCollection LoadFromXML(System.IO.Stream s,Type t)
		{
			// The serializer is built outside the try, so errors from its construction still
			// propagate. Only deserialization failures turn into null, and so does a result that
			// is not a UserSettingsCollection.
			XmlSerializer serializer = new XmlSerializer(t);

			try
			{
				return (UserSettingsCollection)serializer.Deserialize(s);
			}
			catch
			{
				return null;
			}
		}
	}
}
