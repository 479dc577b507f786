using System;
using System.Collections;

namespace CrimpControlSoftware
{
    /// <summary>
    /// One crimp cycle of the tool's history: its number and the tool's verdict, 0 for a conform
    /// cycle and any other value for a non-conform one.
    /// </summary>
    public class HistoryClass
    {
        public int nb_worksite;
        public int cycle_conformity;

        public HistoryClass()
        {
        }

        /// <summary>
        /// One line of the tool's history reply split on ';': the cycle number, then the
        /// conformity.
        /// </summary>
        public HistoryClass(string[] fields)
        {
            nb_worksite = Convert.ToInt32(fields[0]);
            cycle_conformity = Convert.ToInt32(fields[1]);
        }
    }

    /// <summary>
    /// Typed list of history cycles, serialized inside each HistoryRecordClass.
    /// </summary>
    public class HistoryCollection : CollectionBase
    {
        public HistoryClass this[int index]
        {
            get { return (HistoryClass)(this.List[index]); }
            set { this.List[index] = value; }
        }

        public int Add(HistoryClass value)
        {
            return (this.List.Add(value));
        }

        public int GetTotalCycleHistory()
        {
            return this.Count;
        }

        /// <summary>
        /// The cycles whose cycle_conformity equals conform.
        /// </summary>
        public HistoryCollection GetConformityHistory(int conform)
        {
            HistoryCollection result = new HistoryCollection();
            foreach (HistoryClass h in this.List)
            {
                if (h.cycle_conformity == conform)
                    result.Add(h);
            }
            return result;
        }

        /// <summary>
        /// The cycles whose cycle_conformity differs from conform.
        /// </summary>
        public HistoryCollection GetUnConformityHistory(int conform)
        {
            HistoryCollection result = new HistoryCollection();
            foreach (HistoryClass h in this.List)
            {
                if (h.cycle_conformity != conform)
                    result.Add(h);
            }
            return result;
        }
    }
}
