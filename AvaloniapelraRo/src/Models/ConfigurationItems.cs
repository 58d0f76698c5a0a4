/*
 * Defines the settings objects, each a subclass of ConfigurationItem. Most are plain holders whose
 * fields start at fixed defaults. VirtualPortConfiguration and RunProgramConfiguration can also
 * fill themselves from an XElement by reading named child elements and parsing their text.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using Avalonia.Themes.Fluent;

namespace AvaloniapelraRo.Models
{
    public class VirtualPortConfiguration : ConfigurationItem
    {
        internal string Description;

        /// <summary>
        /// Enabled is not assigned here, so a port built this way starts with Enabled false until
        /// the property is set.
        /// </summary>
        public VirtualPortConfiguration(string portName, int portSpeed, bool autoInformationRequired, string desc)
        {
            PortName = portName;
            PortSpeed = portSpeed;
            AutoInformationRequired = autoInformationRequired;
            Description = desc;
        }
        /// <summary>
        /// Each child is looked up by name directly under e, so all five must exist: a missing one
        /// makes element null and the .Value access throws. int.Parse and bool.Parse throw
        /// FormatException on malformed text. For example, &lt;PortSpeed&gt;9600&lt;/PortSpeed&gt;
        /// yields 9600, and &lt;Enabled&gt;True&lt;/Enabled&gt; yields true because bool.Parse
        /// ignores case.
        /// </summary>
        public VirtualPortConfiguration(XElement e)
        {
            var element = e.XPathSelectElement("PortName");
            PortName = element.Value;

            element = e.XPathSelectElement("PortSpeed");
            PortSpeed = int.Parse(element.Value);

            element = e.XPathSelectElement("Enabled");
            Enabled = bool.Parse(element.Value);

            element = e.XPathSelectElement("AutoInformation");
            AutoInformationRequired = bool.Parse(element.Value);

            element = e.XPathSelectElement("Description");
            Description = element.Value;

        }

        public bool Enabled { get; set; }
        public string PortName { get; set; }
        public int PortSpeed { get; set; }
        public bool AutoInformationRequired { get; set; }
    }

    internal class VoiceMeeterConfiguration : ConfigurationItem
    {

        public int MainStrip { get; set; }
        public int SubStrip { get; set; }
        public bool Enabled { get; set; }
    }

    public class RunProgramConfiguration : ConfigurationItem
    {
        public string Path;

        /// <summary>
        /// Path comes from the child element named Path, and if that child is absent the lookup
        /// returns null and reading its value throws.
        /// </summary>
        public RunProgramConfiguration(XElement e)
        {
            var p = e.XPathSelectElement("Path");
            Path = p.Value.ToString();
        }
    }

    public class Ant3Configuration : ConfigurationItem
    {

        public bool EnableTx { get; set; }
        public bool WarnTx { get; set; }
    }

    public class ReactiveThrottleConfiguration : ConfigurationItem
    {
        /// <summary>
        /// Throttle has only a getter, so this constructor is the only place its value is set.
        /// </summary>
        public ReactiveThrottleConfiguration(int throttle)
        {
            Throttle = throttle;
        }

        public int Throttle { get; }
    }

    internal class VideoConfiguration : ConfigurationItem
    {
        public bool Enabled;
        public string DeviceName = "";
    }

    internal class ApoConfiguration : ConfigurationItem
    {
        public bool Enabled;
        public int Timeout = 60;
    }

    internal class TuningConfiguration : ConfigurationItem
    {
        public int SpinThreshold;        
    }

    internal class ClusterConfig : ConfigurationItem
    {
        public bool Enabled;
        public string UserName { get; set; } = "XYZ123";
        public bool SetFt8 { get; set; } = true;
        public bool SetBeacon { get; set; } = true;
        public bool SetSkimmer { get; set; } = true;

        /// <summary>
        /// Script starts as an empty list rather than null, so callers can add to it or enumerate
        /// it without a null check.
        /// </summary>
        public List<string> Script { get; set; } = new List<string>();

        public string ServerName = "cluster.example";
        public int ServerPort = 23;
    }

    internal class WindowConfiguration : ConfigurationItem
    {
        public int Width { get; set; } = 1300; 
        public int Height { get; set; } = 640;
    }

    public class ScreenDisplayConfiguration : ConfigurationItem
    {
        public string Path;
        /// <summary>
        /// Path starts as an empty string instead of null.
        /// </summary>
        public ScreenDisplayConfiguration()
        {
            Path = string.Empty;
        }
    }

    internal class ThemeConfiguration : ConfigurationItem
    {
        public string ThemeName = "Dark.Steel";
    }

    public class SpeechConfiguration : ConfigurationItem
    {
        public bool Enabled;
    }

    public class BandUnits : ConfigurationItem
    {
        public BandUnits(string unit)
        {
            Unit = unit;
        }

        public string Unit { get; set; }
    }

    internal class SWRWarning : ConfigurationItem
    {
        public bool Enabled;
        public int Timeout = 1;
    }
}
