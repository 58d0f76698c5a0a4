/*
 * Keeps a list of frequency ranges sorted by lower bound and answers lookups against it. FindEntry
 * builds a text label from every entry covering a frequency, and GetVcMid returns one of two
 * midpoint values stored on the first primary entry that covers it. BandPlanEntry holds one range,
 * either from typed values or parsed from strings. Callers share the public Plan list, so the sort
 * order only holds if entries go through AddEntry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using System.IO.Ports;

namespace AvaloniapelraRo.Utilities
{
    public class BandPlan
    {
        public List<BandPlanEntry> Plan = new List<BandPlanEntry>();

        public BandPlan()
        {
        }

        /// <summary>
        /// Inserts the entry so Plan stays ordered by FLow, which makes the first match in later
        /// lookups the lowest-starting range.
        /// </summary>
        public void AddEntry(BandPlanEntry entry)
        {
            if (Plan.Count == 0) Plan.Add(entry);
            else
            {
                // The entry goes in front of the first entry with a strictly larger FLow, so an
                // entry whose FLow equals an existing one lands after it.
                int i = Plan.FindIndex(bp => bp.FLow > entry.FLow);

                if (i < 0)
                {
                    Plan.Add(entry);
                }
                else
                {
                    Plan.Insert(i, entry);
                }
            }
        }

        public string FindEntry(double f)
        {
            // Both bounds are inclusive, so a frequency equal to FLow or FHigh counts as inside
            // the range.
            List<BandPlanEntry> l = Plan.FindAll(f1 => (f1.FLow <= f) && (f1.FHigh >= f));
            if (l.Count > 0)
            {
                BandPlanEntry p = l.Find(e => (e.EntryType == EntryType.Primary));

                List<BandPlanEntry> ls = l.FindAll(e => e.EntryType == EntryType.Secondary);
                // With primary A and secondaries B and C covering f, the result is "A B C"; with
                // only B, it is "General B".
                string name = p != null ? p.Name : "General";
                ls.ForEach(e => name += " " + e.Name); 
                return name;
            }
            else return "None";
        }

        /// <summary>
        /// Only primary entries are searched. Side 0 gives the main midpoint, side 1 the sub
        /// midpoint; any other side, a non-positive f or no covering entry gives 0.
        /// </summary>
        public int GetVcMid(int f, int side = 0)
        {
            if (f > 0)
            {
                List<BandPlanEntry> l = Plan.FindAll(f1 => ((f >= f1.FLow) && (f <= f1.FHigh)) && (f1.EntryType == EntryType.Primary));
                if (l.Count > 0)
                {
                    BandPlanEntry p = l.First();
                    if (side == 0) return p.VCTMainMid;
                    if (side == 1) return p.VCTSubMid;
                }
            }
            return 0;
        }
    }

    public class BandPlanEntry
    {
        public EntryType EntryType;
        public int FHigh;
        public int FLow;
        public string Name;

        public int VCTMainMid;
        public int VCTSubMid;

        public BandPlanEntry(int fLow, int fHigh, int vcmmid, int vcsmid, EntryType entryType, string name)
        {
            FLow = fLow;
            FHigh = fHigh;
            VCTMainMid = vcmmid;
            VCTSubMid = vcsmid;
            EntryType = entryType;
            Name = name;
        }

        public BandPlanEntry(string low, string high, string vcmmid, string vcsmid, string type, string desc)
        {
            // Each value throws on null and also throws from int.Parse if the text is not an
            // integer; type must be exactly "Primary" or "Secondary".
            FLow = int.Parse(low ?? throw new ArgumentNullException(nameof(low)));
            FHigh = int.Parse(high ?? throw new ArgumentNullException(nameof(high)));
            VCTMainMid = int.Parse(vcmmid ?? throw new ArgumentNullException(nameof(vcmmid)));
            VCTSubMid = int.Parse(vcsmid ?? throw new ArgumentNullException(nameof(vcsmid)));
            EntryType = type switch
            {
                "Primary" => EntryType.Primary,
                "Secondary" => EntryType.Secondary,
                _ => throw new ArgumentOutOfRangeException(nameof(type), "Not expected entry type value: " + type)
            };
            Name = desc ?? throw new ArgumentNullException(nameof(desc));
        }
    }
}
