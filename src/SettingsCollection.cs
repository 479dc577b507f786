using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using System.Xml.Serialization;


namespace CrimpControlSoftware
{
    /// <summary>
    /// Default operating settings of a device. Apart from the enable flags, every value is held as
    /// text. Nothing here checks a value's format or range.
    /// </summary>
    public class SettingsClass
    {
        // Parameters_Name
        public string Parameters_Name;

        // 1 Battery_U_Nominal
        public string Battery_U_Nominal;
        // 2 Battery_U_High
        public string Battery_U_High;
        // 3 Battery_U_Low
        public string Battery_U_Low;
        // 4 Battery_U_Cutoff
        public string Battery_U_Cutoff;
        // 5 Motor_I_High
        public string Motor_I_High;
        // 6 Motor_dI_High
        public string Motor_dI_High;
        // 7 Motor_dI_Low
        public string Motor_dI_Low;
        // 8 Motor_I_Over
        public string Motor_I_Over;
        // 9 Crimps_number (OEM)
        public string Crimps_number;
        // 10 Crimps_servicing (service)
        public string Crimps_servicing;
        // 11 Crimps_blocking (blocking)
        public string Crimps_blocking;
        // 12 Time_Measure (ms)
        public string Time_Measure;
        // 13 Time_OverProtection (us)
        public string Time_OverProtection;
        // 14 Pressure_Enable
        public bool Pressure_Enable;
        // 15 Pressure_Type
        public string Pressure_Type;
        // 16 Pressure
        public string Pressure;
        // 17 Decompression_Enable
        public bool Decompression_Enable;
        // 18 Decompression_Type
        public string Decompression_Type;
        // 19 Decompression_Time (us)
        public string Decompression_Time;
        // 20 ReedSensor_Enable
        public bool ReedSensor_Enable;
        // 21 ReedSensor_Type
        public string ReedSensor_Type;
        // 22 ReedSensor
        public string ReedSensor;
        //23 Time_Disjunction (ms)
        public string Time_Disjunction;
       //24 Time_Cycle_Start (s)
        public string Time_Cycle_Start;
        //25 Time_Crimp_Start (s)
        public string Time_Crimp_Start;
        //26 Time_Cycle_End
        public string Time_Cycle_End;
        //27 Time_Led
        public string Time_Led;
        //28 Time_Shutdown
        public string Time_Shutdown;
        //29 Temperature_Min
        public string Temperature_Min;
        //30 Temperature_Max
        public string Temperature_Max;

        /// <summary>
        /// XmlSerializer calls this constructor before reading a file. Any element missing from the
        /// file keeps the default set here.
        /// </summary>
        public SettingsClass()
        {
            // 1 Parameters_Name
            Parameters_Name = "DefaultSettings";
            // 2 Battery_U_Nominal
            Battery_U_Nominal = "14";
            // 3 Battery_U_High
            Battery_U_High = "15";
            // 4 Battery_U_Low
            Battery_U_Low = "11";
            //5 Battery_U_Cutoff
            Battery_U_Cutoff = "8";
            //6 Motor_I_High
            Motor_I_High = "20";
            //7 Motor_dI_High
            Motor_dI_High = "10";
            // 8 Motor_dI_Low
            Motor_dI_Low = "-2";
            // 9 Motor_I_Over
            Motor_I_Over = "80";
            // 10 Crimps_number (OEM)
            Crimps_number = "0";
            // 11 Crimps_servicing (service)
            Crimps_servicing = "50000";
            // 12 Crimps_blocking (blocking)
            Crimps_blocking = "52000";
            // 13 Time_Measure (ms)
            Time_Measure = "10";
            // 14 Time_OverProtection (ms)
            Time_OverProtection = "30";
            // 15 Pressure_Enable
            Pressure_Enable = false;
            // 16 Pressure_Type
            Pressure_Type = "0";
            // 17 Pressure
            Pressure = "2";
            // 18 Decompression_Enable
            Decompression_Enable = false;
            // 19 Decompression_Type
            Decompression_Type = "0";
            // 20 Decompression_Time (us)
            Decompression_Time = "10000";
            // 21 ReedSensor_Enable
            ReedSensor_Enable = false;
            // 22 ReedSensor_Type
            ReedSensor_Type = "0";
            // 23 ReedSensor
            ReedSensor = "0";
            // 24 Time_Disjunction (ms)
            Time_Disjunction = "20";
            // 25 Time_Cycle_Start (s)
            Time_Cycle_Start = "5";
            // 26 Time_Crimp_Start (s)
            Time_Crimp_Start = "5";
            // 27 Time_Cycle_End
            Time_Cycle_End = "5";
            // 28 Time_Led
            Time_Led = "5";
            // 29 Time_Shutdown
            Time_Shutdown = "300";
            // 30 Temperature_Min
            Temperature_Min = "-10";
            // 31 Temperature_Max
            Temperature_Max = "70";

        }
    }

    /// <summary>
    /// Typed list of settings sets. XmlSerializer reads and writes the items through the public int
    /// indexer and Add(SettingsClass). Changing those signatures breaks loading and saving.
    /// </summary>
    public class SettingsCollection : CollectionBase
    {
        // --------------------------------------------------
        // Indexer; extends the base class Item Property
        // --------------------------------------------------
        public SettingsClass this[int index]
        {
            get { return (SettingsClass)(List[index]); }
            set { List[index] = value; }
        }
        // --------------------------------------------------
        // Extends the base class Add method to add the object
        // as a parameter
        // --------------------------------------------------
        public int Add(SettingsClass value)
        {
            // Returns the index of the new item. CollectionBase rejects null with
            // ArgumentNullException.
            return (List.Add(value));
        }

        // --------------------------------------------------
        // Extends base class IndexOf method to allow the 
        // object as a parameter
        // --------------------------------------------------
        public int IndexOf(SettingsClass value)
        {
            // Matching is by reference because SettingsClass does not override Equals. A copy with
            // equal values is not found, and the result is -1.
            return (List.IndexOf(value));
        }

        // --------------------------------------------------
        // Extends base class Insert method to allow the 
        // object as a parameter
        // --------------------------------------------------
        public void Insert(int index, SettingsClass value)
        {
            List.Insert(index, value);
        }

        // --------------------------------------------------
        // Extends base class Remove method to allow the 
        // object as a parameter
        // --------------------------------------------------
        public void Remove(SettingsClass value)
        {
            // CollectionBase throws ArgumentException when the item is not in the list. Matching
            // is by reference.
            List.Remove(value);
        }

        // --------------------------------------------------
        // Extends base class Contains method to allow the
        // object as a parameter 
        // --------------------------------------------------
        public bool Contains(SettingsClass value)
        {
            // Matching is by reference, as in IndexOf.
            return (List.Contains(value));
        }

        public void SaveAsXML(Stream s)
        {
            XmlSerializer xs = new XmlSerializer(this.GetType());
            xs.Serialize(s, this);
        }

        public static SettingsCollection LoadFromXML(Stream s)
        {
            return LoadFromXML(s, typeof(SettingsCollection));
        }
        /// <summary>
        /// Any deserialization failure returns null instead of throwing, so callers must check for
        /// null.
        /// </summary>
        protected static SettingsCollection LoadFromXML(Stream s, Type t)
        {
            XmlSerializer xs = new XmlSerializer(t);
            try
            {
                return (SettingsCollection)xs.Deserialize(s);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
