/*
 * Records one frequency, mode and time for the shared history list, turning the mode character
 * into a label when the entry is built. ToString joins the time of day, frequency, label and
 * annotation into one display line.
 */
using System;
using System.Collections.Generic;

namespace AvaloniapelraRo.Models
{
    public class HistoryEntry
    {
        public char mode_c;
        private readonly Dictionary<char, string> modeDictionary = new()
        {
            ['1'] = "LSB",
            ['2'] = "USB",
            ['3'] = "CW-U",
            ['4'] = "FM",
            ['5'] = "AM",
            ['6'] = "RTTY-L",
            ['7'] = "CW-L",
            ['8'] = "DATA-L",
            ['9'] = "RTTY-U",
            ['A'] = "DATA-FM",
            ['B'] = "FM-N",
            ['C'] = "DATA-U",
            ['D'] = "AM-N",
            ['E'] = "PSK",
            ['F'] = "DATA-FM-N"
        };

        public HistoryEntry(int frequency, char mode, DateTime time)
        {
            Frequency = frequency;
            // Unknown mode characters display as "?", while mode_c keeps the raw character.
            Mode = modeDictionary.GetValueOrDefault(mode, "?");
            mode_c = mode;
            Time = time;
            Annotation = "";
        }

        public DateTime Time { get; }
        public int Frequency { get; }

        public string Mode { get; }

        public string Annotation { get; set; }

        public override string ToString()
        {
            var timeStr = Time.TimeOfDay.ToString(@"hh\:mm\:ss");
            var modeStr = Mode;
            // With an en-US culture, 14074000 at 13:05:09 in mode '2' gives "13:05:09 :
            // 14,074,000.0 : USB : ".
            return $"{timeStr} : {Frequency:N1} : {modeStr} : {Annotation}";
        }
    }
}
