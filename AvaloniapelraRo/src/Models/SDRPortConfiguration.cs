/*
 * Holds SDR port settings. The base constructor reads PortName and PortSpeed even when the port is
 * disabled, so both are required. Only an enable attribute of exactly "true" turns it on; App then
 * comes from its App element, otherwise "SDRCONSOLE".
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace AvaloniapelraRo.Models;

public class SdrPortConfiguration : RadioPortConfiguration
{
    public SdrPortConfiguration(XElement e) : base(e)
    {
        if (e != null && e.HasAttributes && e.Attribute("enable")?.Value == "true")
        {
            Enabled    = true;
            XElement? tApp = e.XPathSelectElement("App");
            App = tApp != null ? tApp.Value : "SDRCONSOLE";
        }
        else
        {
            Enabled = false;
            App     = "SDRCONSOLE";
        }
    }

    public bool Enabled { get; set; }
    public string App { get; set;  }
}
