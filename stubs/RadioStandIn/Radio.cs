// Stand-in for the Yaesu FTdx101D transceiver (a device, so not rebuilt): its CAT state is a table
// of answers keyed by query. A query answers from the table; a set command replaces the entry whose
// key is its longest prefix and, while AI1 is on, is reported back as auto-information; anything
// else answers "?;".
namespace RadioStandIn;

public class Radio
{
    private readonly object _lock = new();
    private readonly Random _random = new();

    /// <summary>One answer for every query pelraRo's GetInitialValues and RefreshMenuParameters send.</summary>
    private readonly Dictionary<string, string> _answers = new[]
    {
        "ID0681;", "AI0;", "PS1;", "TX0;", "AG0128;", "AG1100;", "RG0255;", "RG1255;",
        "FA014074000;", "FB007100000;", "FR00;", "FT0;", "SS04+05.0;", "SS14+00.0;", "AO050;", "MG050;",
        "PL050;", "PR00;", "PR10;", "MD02;", "MD11;", "VS0;", "KP30;", "PC100;", "RL008;", "RL108;",
        "NR00;", "NR10;", "NB00;", "NB10;", "NL0005;", "CO000000;", "CO100000;", "CO011000;", "CO111000;",
        "CO020000;", "CO120000;", "CO030025;", "CO130025;", "CN00008;", "CN10008;", "CT00;", "CT10;",
        "EX03020310;", "EX030202+10;", "EX0301020;", "EX0301030;", "EX040105050;", "EX0302011;",
        "EX0101110;", "EX0101120;", "EX0304050;", "EX0102110;", "EX0103100;", "EX0104130;", "EX0102130;",
        "EX0103120;", "EX0104140;", "EX0403020;", "SH0010;", "SH1010;", "IS00+0000;", "IS10+0000;",
        "SS0600000;", "SS1600000;", "AC000;", "IF001014074000+000000200000;", "BP00000;", "BP01150;",
        "BP10000;", "BP11150;", "GT03;", "GT13;", "AN01;", "AN11;", "PA00;", "PA10;", "RF07;", "RF17;",
        "CS0;", "ML0000;", "ML1050;", "BI0;", "MS00;", "KS020;", "SS0530000;", "SS1530000;", "VT000000;",
        "VX0;", "VG050;", "AV050;", "CF00000000;", "CF10000000;", "CF001+0000;", "CF101+0000;", "BC00;",
        "BC10;", "KR0;", "RA00;", "RA10;", "SY0;", "FD000014074000;", "VD05;", "DT0;", "RM9092000;",
    }.ToDictionary(KeyOf);

    /// <summary>
    /// The key of an answer: the query that asks for it. The parameter digits that select a receiver
    /// or menu item are part of the key, the value is not.
    /// </summary>
    private static string KeyOf(string answer)
    {
        var code = answer[..2];
        var keyLength = code switch
        {
            "AG" or "RG" or "MD" or "PR" or "RL" or "NR" or "NB" or "NL" or "CT" or "SH" or "IS" or "GT"
                or "AN" or "PA" or "RF" or "ML" or "VT" or "BC" or "RA" or "DT" or "RM" => 3,
            "SS" or "CO" or "CN" or "BP" => 4,
            "CF" or "FD" => 5,
            "EX" => 8,
            _ => 2,
        };
        return answer[..keyLength];
    }

    public bool AutoInformation
    {
        get { lock (_lock) return _answers["AI"] == "AI1;"; }
    }

    /// <summary>Handles one command ending in ';' and returns what the radio sends back.</summary>
    public IReadOnlyList<string> Handle(string command)
    {
        var body = command.TrimEnd(';');
        lock (_lock)
        {
            if (_answers.TryGetValue(body, out var answer)) return [answer];
            var key = _answers.Keys.Where(k => body.StartsWith(k)).MaxBy(k => k.Length);
            if (key == null) return ["?;"];
            var wasOn = _answers["AI"] == "AI1;";
            _answers[key] = AnswerForm(key, command);
            return wasOn && _answers["AI"] == "AI1;" ? [_answers[key]] : [];
        }
    }

    /// <summary>
    /// Roofing filters are set as 1 to 5 and reported as 6 to A; the transmitting side is set as 2
    /// or 3 and reported as 0 or 1. Every other set command is reported as it was sent.
    /// </summary>
    private static string AnswerForm(string key, string command) => key switch
    {
        "RF0" or "RF1" when command.Length == 5 && command[3] is >= '1' and <= '5' =>
            key + "6789A"[command[3] - '1'] + ";",
        "FT" when command is "FT2;" or "FT3;" => $"FT{command[2] - '2'};",
        _ => command,
    };

    /// <summary>A meter reading for both receivers and the temperature, as sent while AI is on.</summary>
    public IReadOnlyList<string> MeterReadings()
    {
        lock (_lock)
            return [$"RM0{_random.Next(40, 200):000}{_random.Next(20, 160):000};", _answers["RM9"]];
    }

    /// <summary>
    /// Answers on the pty at <paramref name="path"/> until it closes, logging every command, and
    /// sends the meter readings about once a second while AI is on.
    /// </summary>
    public void Serve(string path)
    {
        using var port = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        var writeLock = new object();

        void Send(IEnumerable<string> lines)
        {
            lock (writeLock)
                foreach (var line in lines)
                {
                    port.Write(System.Text.Encoding.ASCII.GetBytes(line));
                    port.Flush();
                }
        }

        using var meters = new Timer(_ =>
        {
            if (AutoInformation) Send(MeterReadings());
        }, null, 1000, 1000);

        Console.WriteLine($"Radio stand-in listening on {path}");
        var received = new System.Text.StringBuilder();
        var buffer = new byte[256];
        int count;
        try
        {
            while ((count = port.Read(buffer, 0, buffer.Length)) > 0)
            {
                foreach (var b in buffer.AsSpan(0, count))
                {
                    received.Append((char)b);
                    if (b != ';') continue;
                    var command = received.ToString();
                    received.Clear();
                    var replies = Handle(command);
                    Console.WriteLine($"<- {command}  -> {string.Join(" ", replies)}");
                    Send(replies);
                }
            }
        }
        catch (IOException)
        {
            // the other end of the pty pair has gone
        }
    }
}
