/*
 * Reads the size, position and visibility of several windows from an XML file in the user's
 * application data folder. The constructor loads the file when it exists and builds one
 * WindowGeometry per window through GetWindowGeometry, which uses defaults for anything missing.
 * Save writes to the same path the document that ToXml builds.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace AvaloniapelraRo.Utilities;

internal class WindowGeometry {
    public WindowGeometry(int top, int left, int height, int width, bool isVisible)
    {
        Top = top;
        Left = left;
        Height = height;
        Width = width;
        this.isVisible = isVisible;
    }

    public int Top { get; }
    public int Left { get; }
    public int Height { get; }
    public int Width { get; }
    
    public bool isVisible { get; set; } = false;
}

internal class TransientConfiguration
{
    public TransientConfiguration()
    {
        XDocument config;
        string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        // The path is fixed here and reused by Save.
        Path = appDataFolder + "/IXRINOR/pelraRo/transient_config.xml";
        try
        {
            // The geometry properties are set only in this branch; if the file is missing or
            // loading throws, they stay null and Loaded shows whether they were read.
            if (File.Exists(Path))
            {
                config = XDocument.Load(Path);
                Loaded = true;
                MainWindowGeometry = GetWindowGeometry("main_window", config);
                MacroWindowGeometry = GetWindowGeometry("macro_window", config);
                HistoryWindowGeometry = GetWindowGeometry("history_window", config);
                ClusterWindowGeometry = GetWindowGeometry("cluster_window", config);
                SpectrumWindowGeometry = GetWindowGeometry("spectrum_window", config);
                MemoryWindowGeometry = GetWindowGeometry("memory_keyer_window", config);
            }
            else
            {
                Directory.CreateDirectory(appDataFolder + "/IXRINOR/pelraRo");
                config = new XDocument();
            }
        }
        catch 
        {
            // Any load or parse error is swallowed, leaving the object as if no file existed.
            config = new XDocument();
        }
    }

    public bool Loaded { get; } = false;

    private string Path { get; set; }

    public WindowGeometry MainWindowGeometry { get; }
    public WindowGeometry MemoryWindowGeometry { get; }
    public WindowGeometry SpectrumWindowGeometry { get; }
    public WindowGeometry ClusterWindowGeometry { get; }
    public WindowGeometry HistoryWindowGeometry { get; }
    public WindowGeometry MacroWindowGeometry { get; }

    private WindowGeometry GetWindowGeometry(string key, XDocument config)
    {
        // "//" matches the first element with this name anywhere in the document, at any depth.
        XElement? ele = config.XPathSelectElement("//" + key);
        // Provide defaults just in case
        int top = 50;
        int left = 50;
        int width = 200;
        int height = 200;
        bool visible = false;
        
        if (ele != null && ele.HasAttributes)
        {
            string? widthText = ele.Attribute("width")?.Value;
            string? heightText = ele.Attribute("height")?.Value;
            string? topText = ele.Attribute("top")?.Value;
            string? leftText = ele.Attribute("left")?.Value;
            // Visibility is true only for the exact lowercase text "true".
            visible = ele.Attribute("visible")?.Value == "true";
            try
            {
                // The four parses run in order inside one try, so a bad width keeps the parsed
                // height but leaves width, top and left at their defaults.
                if(heightText != null) height = int.Parse(heightText);
                if(widthText != null) width = int.Parse(widthText);
                if(topText != null) top = int.Parse(topText);
                if(leftText != null) left = int.Parse(leftText);
            }
            catch(Exception e) { }
        }

        return new WindowGeometry(top, left, height, width, visible);
    }

    public bool Save()
    {
        var config = ToXml();

        // The file is overwritten; the method returns true once the writer closes, and write
        // errors come out as exceptions.
        XmlTextWriter tw = new XmlTextWriter(this.Path, null) {Formatting = Formatting.Indented};
        config.Save(tw);
        tw.Close();
        return true;

    }
    private static XDocument ToXml()
    {
        XDocument config = new XDocument();
        return config;
    }


}
