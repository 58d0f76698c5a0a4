/*
 * A static table maps two-letter control codes to three flags: whether each code can be sent as a
 * command, queried, or sent automatically as status. FindCommand looks a code up exactly as given.
 * GenRegexp upper-cases the text of an outgoing query and takes its first two characters as the
 * code. It returns null for codes that are unknown or not queryable, and otherwise picks a
 * per-code pattern for the expected reply. Many patterns copy one or two parameter characters from
 * the sent text, so a reply only matches the query that produced it. The table is built once, when
 * the class is first used, and is shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Microsoft.Extensions.DependencyInjection;

namespace AvaloniapelraRo.Utilities
{
    /// <summary>
    /// Table of known two-letter control codes and whether each can be sent as a command, queried,
    /// or sent automatically as status.
    /// </summary>
    internal class CatCommand
    {
        /// <summary>
        /// Keys are kept sorted; each key must equal the Cmd of its entry for lookups to return the
        /// right command.
        /// </summary>
        public static SortedDictionary<string, CatCommand> Commands = new SortedDictionary<string, CatCommand>(new Dictionary<string, CatCommand>
        {
            { "AB", new CatCommand("AB", true, false, false) },
            { "AC", new CatCommand("AC", true, true, true) },
            { "AG", new CatCommand("AG", true, true, true) },
            { "AI", new CatCommand("AI", true, true, true) },
            { "AM", new CatCommand("AM", true, false, false) },
            { "AN", new CatCommand("AN", true, true, true) },
            { "AO", new CatCommand("AO", true, true, true) },
            { "AV", new CatCommand("AV", true, true, true) },
            { "BA", new CatCommand("BA", true, false, false) },
            { "BC", new CatCommand("BC", true, true, true) },
            { "BD", new CatCommand("BD", true, false, false) },
            { "BI", new CatCommand("BI", true, true, true) },
            { "BM", new CatCommand("BM", true, false, false) },
            { "BP", new CatCommand("BP", true, true, true) },
            { "BS", new CatCommand("BS", true, false, false) },
            { "BU", new CatCommand("BU", true, false, false) },
            { "BY", new CatCommand("BY", false, true, true) },
            { "CF", new CatCommand("CF", true, true, true) },
            { "CH", new CatCommand("CH", true, false, false) },
            { "CN", new CatCommand("CN", true, true, true) },
            { "CO", new CatCommand("CO", true, true, true) },
            { "CS", new CatCommand("CS", true, true, true) },
            { "CT", new CatCommand("CT", true, true, true) },
            { "DA", new CatCommand("DA", true, true, false) },
            { "DN", new CatCommand("DN", true, false, false) },
            { "DT", new CatCommand("DT", true, true, true) },
            { "ED", new CatCommand("ED", true, false, false) },
            { "EM", new CatCommand("EM", true, true, false) },
            { "EN", new CatCommand("EN", true, false, false) },
            { "EU", new CatCommand("EU", true, false, false) },
            { "EX", new CatCommand("EX", true, true, true) },
            { "FA", new CatCommand("FA", true, true, true) },
            { "FB", new CatCommand("FB", true, true, true) },
            { "FD", new CatCommand("FD", false, true, true) },
            { "FN", new CatCommand("FN", true, true, true) },
            { "FR", new CatCommand("FR", true, true, true) },
            { "FS", new CatCommand("FS", true, true, true) },
            { "FT", new CatCommand("FT", true, true, true) },
            { "GT", new CatCommand("GT", true, true, true) },
            { "ID", new CatCommand("ID", false, true, true) },
            { "IF", new CatCommand("IF", false, true, true) },
            { "IS", new CatCommand("IS", true, true, true) },
            { "KM", new CatCommand("KM", true, true, false) },
            { "KP", new CatCommand("KP", true, true, true) },
            { "KR", new CatCommand("KR", true, true, true) },
            { "KS", new CatCommand("KS", true, true, true) },
            { "KY", new CatCommand("KY", true, false, false) },
            { "LK", new CatCommand("LK", true, true, true) },
            { "LM", new CatCommand("LM", true, true, false) },
            { "MA", new CatCommand("MA", true, false, false) },
            { "MB", new CatCommand("MB", true, false, false) },
            { "MC", new CatCommand("MC", true, true, false) },
            { "MD", new CatCommand("MD", true, true, true) },
            { "MG", new CatCommand("MG", true, true, true) },
            { "ML", new CatCommand("ML", true, true, true) },
            { "MR", new CatCommand("MR", false, true, false) },
            { "MS", new CatCommand("MS", true, true, true) },
            { "MT", new CatCommand("MT", true, true, false) },
            { "MW", new CatCommand("MW", true, false, false) },
            { "MX", new CatCommand("MX", true, true, true) },
            { "NA", new CatCommand("NA", true, true, true) },
            { "NB", new CatCommand("NB", true, true, true) },
            { "NL", new CatCommand("NL", true, true, true) },
            { "NR", new CatCommand("NR", true, true, true) },
            { "OI", new CatCommand("OI", false, true, true) },
            { "OS", new CatCommand("OS", true, true, true) },
            { "PA", new CatCommand("PA", true, true, true) },
            { "PB", new CatCommand("PB", true, true, false) },
            { "PC", new CatCommand("PC", true, true, true) },
            { "PL", new CatCommand("PL", true, true, true) },
            { "PR", new CatCommand("PR", true, true, true) },
            { "PS", new CatCommand("PS", true, true, false) },
            { "QI", new CatCommand("QI", true, false, false) },
            { "QR", new CatCommand("QR", true, false, false) },
            { "QS", new CatCommand("QS", true, false, false) },
            { "RA", new CatCommand("RA", true, true, true) },
            { "RC", new CatCommand("RC", true, false, false) },
            { "RD", new CatCommand("RD", true, false, false) },
            { "RF", new CatCommand("RF", true, true, true) },
            { "RG", new CatCommand("RG", true, true, true) },
            { "RI", new CatCommand("RI", false, true, true) },
            { "RL", new CatCommand("RL", true, true, true) },
            { "RM", new CatCommand("RM", false, true, true) },
            { "RS", new CatCommand("RS", false, true, true) },
            { "RT", new CatCommand("RT", true, true, true) },
            { "RU", new CatCommand("RU", true, false, false) },
            { "SC", new CatCommand("SC", true, true, true) },
            { "SD", new CatCommand("SD", true, true, true) },
            { "SF", new CatCommand("SF", true, true, true) },
            { "SH", new CatCommand("SH", true, true, true) },
            { "SM", new CatCommand("SM", false, true, false) },
            { "SQ", new CatCommand("SQ", true, true, true) },
            { "SS", new CatCommand("SS", true, true, true) },
            { "ST", new CatCommand("ST", true, true, true) },
            { "SV", new CatCommand("SV", true, false, false) },
            { "SY", new CatCommand("SY", true, true, true) },
            { "TX", new CatCommand("TX", true, true, true) },
            { "UL", new CatCommand("UL", false, true, true) },
            { "UP", new CatCommand("UP", true, false, false) },
            { "VD", new CatCommand("VD", true, true, true) },
            { "VG", new CatCommand("VG", true, true, true) },
            { "VM", new CatCommand("VM", true, false, false) },
            { "VS", new CatCommand("VS", true, true, true) },
            { "VT", new CatCommand("VT", true, true, true) },
            { "VX", new CatCommand("VX", true, true, true) },
            { "XT", new CatCommand("XT", true, true, true) },
            { "ZI", new CatCommand("ZI", true, false, false) },
        });
        /// <summary>
        /// Flags are passed in the order command, query, automatic status. For example, "BY" is
        /// built with false, true, true, so it can be queried and reported but not sent as a
        /// command.
        /// </summary>
        public CatCommand(string cmd, bool isCmd, bool isQuery, bool isAutoInfo)
        {
            Cmd = cmd;
            IsCmd = isCmd;
            IsQuery = isQuery;
            IsAutoInfo = isAutoInfo;
        }

        /// <summary>
        /// Lookups go through the dictionary key, not this value, so a mismatched key would still
        /// return this entry under the wrong name.
        /// </summary>
        public string Cmd { get; }

        /// <summary>
        /// False for read-only entries such as BY, FD, ID, IF and RM.
        /// </summary>
        public bool IsCmd { get; }
        /// <summary>
        /// GenRegexp returns null when this is false. "AB" has it false, so GenRegexp("AB;") gives
        /// null.
        /// </summary>
        public bool IsQuery { get; }
        /// <summary>
        /// Some queryable codes are not automatic status in the table, for example DA, EM, KM, MC
        /// and MT.
        /// </summary>
        public bool IsAutoInfo { get; }

        /// <summary>
        /// Returns null for an unknown code, including a code in the wrong case.
        /// </summary>
        public static CatCommand FindCommand(string code)
        {
            // The lookup is case-sensitive, so "fa" gives null while "FA" finds its entry. A null
            // code throws from the dictionary rather than returning null.
            return Commands.GetValueOrDefault(code);
        }

        /// <summary>
        /// Builds a regular expression for the reply to a query; null when the code is unknown or
        /// cannot be queried, "??" when it can be queried but has no pattern here.
        /// </summary>
        public static string GenRegexp(string cmd)
        {
            // Upper-casing first lets lower-case input match the upper-case keys; input shorter
            // than two characters throws.
            cmd = cmd.ToUpper();
            // "fa;" becomes "FA;", which gives the code "FA". Any characters after the first two
            // are used only by cases that copy parameters.
            string code = cmd.Substring(0, 2);
            CatCommand c = FindCommand(code);
            // Two-character text that is not in the table, such as "ZZ;", stops here with null
            // before any indexing past the code.
            if (c == null || !c.IsQuery)
                return null;
            // No pattern carries start or end anchors, so whether a pattern must match a whole
            // reply or only part of one is up to the caller.
            switch (code)
            {
                // The sent parameters are ignored. The reply must be "AC00" followed by 0, 1 or 2.
                case "AC":
                    return "AC00[012];";
                case "AG":
                case "RG":
                case "SH":
                case "SQ":
                    // Echoes the parameter character from the sent text, so "AG0;" gives
                    // "AG0\d{3};" and only matches the reply for that parameter.
                    return code + cmd[2] + @"\d{3};";
                // One digit follows the code. "TX;" gives "TX\d;", which matches "TX1;".
                case "AI":
                case "BI":
                case "FS":
                case "FT":
                case "KR":
                case "LK":
                case "MX":
                case "RS":
                case "RT":
                case "SC":
                case "ST":
                case "SY":
                case "TX":
                case "UL":
                case "VS":
                case "VX":
                case "XT":
                    return code + @"\d;";
                case "AN":
                    // These cases read cmd[2], and some also cmd[3], so the sent text must carry
                    // those characters or the indexing throws.
                    return "AN" + cmd[2] + "[123]0;";
                // Three digits with no copied parameter. "PC;" gives "PC\d{3};", which matches
                // "PC100;".
                case "AO":
                case "AV":
                case "MG":
                case "KS":
                case "MC":
                case "PC":
                case "PL":
                case "VG":
                    return code + @"\d{3};";
                // One copied character, then 0 or 1. "BC0;" gives "BC0[01];".
                case "BC":
                    return "BC" + cmd[2] + "[01];";
                // Two copied characters, so the text needs at least four characters. "BP00;" gives
                // "BP00\d{3};".
                case "BP":
                    return "BP" + cmd[2] + cmd[3] + @"\d{3};";
                // Two digits with no copied parameter.
                case "BY":
                case "FR":
                case "SD":
                    return code + @"\d{2};";
                // Eight digits with no copied parameter.
                case "CF":
                    return code + @"\d{8};";
                // One copied character, a literal 0, then three digits. "CN0;" gives "CN00\d{3};".
                case "CN":
                    return "CN" + cmd[2] + @"0\d{3};";
                // Two copied characters, then four digits.
                case "CO":
                    return "CO" + cmd[2] + cmd[3] + @"\d{4};";
                case "CS":
                case "FN":
                    return code + @"[01];";
                // The sent parameters are ignored. The reply must start with "DA0000" and end with
                // four digits.
                case "DA":
                    return "DA0000" + @"\d{4};";
                case "CT":
                    return "CT" + cmd[2] + @"[012];";
                // \d* also allows zero digits, so "DT0;" itself matches the pattern built from
                // "DT0;".
                case "DT":
                    return "DT" + cmd[2] + @"\d*;";
                // Two copied characters, then any run of non-semicolon characters, which may be
                // empty.
                case "EM":
                    return "EM" + cmd[2] + cmd[3] + @"[^;]*;";
                case "EX":
                    // Takes a four-character parameter, so the text needs at least six characters,
                    // e.g. "EX0301;" gives "EX0301[^;]*;".
                    return "EX" + cmd.Substring(2, 4) + @"[^;]*;";
                // Nine digits. "FA;" gives "FA\d{9};", which matches "FA014074000;".
                case "FA":
                case "FB":
                    return code + @"\d{9};";
                // One copied character, then a single digit from 0 to 6.
                case "GT":
                    return "GT" + cmd[2] + "[0-6];";
                // Four digits. Anything after "ID" in the sent text is ignored.
                case "ID":
                    return "ID" + @"\d{4};";
                // Any non-semicolon text is accepted, including none.
                case "IF":
                case "OI":
                    return code + @"[^;]*;";
                // One copied character, a literal 0, a sign, then four digits. "IS0;" gives a
                // pattern that matches "IS00+0100;".
                case "IS":
                    return "IS" + cmd[2] + @"0[\+\-]\d{4};";
                // One copied character, then free text up to the semicolon.
                case "KM":
                    return "KM" + cmd[2] + @"[^;]*;";
                case "KP":
                    return "KP" + @"\d{2};";
                // One copied character, then one digit. "LM0;" gives "LM0\d;".
                case "LM":
                case "RI":
                    return code + cmd[2] + @"\d;";
                case "MD":
                    // Unlike most patterns this allows any single non-semicolon character rather
                    // than a digit.
                    return code + cmd[2] + @"[^;];";
                // Same shape as LM and RI: one copied character, then one digit.
                case "NA":
                case "NB":
                case "NR":
                case "OS":
                case "PA":
                case "PB":
                    return code + cmd[2] + @"\d;";
                // One copied character, then three digits.
                case "ML":
                    return "ML" + cmd[2] + @"\d{3};";
                case "MR":
                    // Substring(2, 1) throws like the indexer when the character is missing.
                    return "MR" + cmd.Substring(2, 1) + @"\d{22};";
                // Two digits. Anything after "MS" in the sent text is ignored.
                case "MS":
                    return "MS" + @"\d{2};";
                // One copied character, then exactly 35 digits. A shorter or longer run does not
                // match.
                case "MT":
                    return "MT" + cmd.Substring(2, 1) + @"\d{35};";
                // The sent parameters are ignored. The reply must be "NL0" followed by three
                // digits.
                case "NL":
                    return "NL0" + @"\d{3};";
                // One copied character, then one digit, the same shape as RA.
                case "PR":
                    return "PR" + cmd[2] + @"\d;";
                case "RA":
                    return code + cmd[2] + @"\d;";
                case "RF":
                    // Accepts the digits 6 to 9 or the letter A only.
                    return code + cmd[2] + @"[6789A];";
                // One copied character, then two digits.
                case "RL":
                    return code + cmd[2] + @"\d{2};";
                // One copied character, then six digits.
                case "RM":
                    return code + cmd[2] + @"\d{6};";
                // One copied character, then a digit or a letter from A to E only.
                case "SF":
                    return code + cmd[2] + @"[0123456789ABCDE];";
                // Two copied characters, then five digits. "SS05;" gives "SS05\d{5};".
                case "SS":
                    return "SS" + cmd[2] + cmd[3] + @"\d{5};";
                // Four digits with no copied parameter.
                case "VD":
                    return code + @"\d{4};";
                // One copied character, then five digits.
                case "VT":
                    return code + cmd[2] + @"\d{5};";
            }
            // Reached by queryable codes with no case above, such as FD.
            return "??";
        }
    }
}
