using System;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;

namespace AvaloniapelraRo.Models;

public class TemperatureDisplayConfiguration : ConfigurationItem
{
    /// <summary>
    /// Having a ratio element turns the display on; a missing element throws. The file's ratio has
    /// a decimal point whatever the culture.
    /// </summary>
    public TemperatureDisplayConfiguration(XElement e)
    {
        XElement? ratio = e.XPathSelectElement("ratio");

        Ratio = float.Parse(ratio.Value, CultureInfo.InvariantCulture);
        TemperatureDisplayEnabled = true;
    }

    /// <summary>
    /// Defaults are ratio 0 and display disabled.
    /// </summary>
    public TemperatureDisplayConfiguration()
    {
    }

    public float Ratio
    {
        get;
        set;
    }

    public bool TemperatureDisplayEnabled
    {
        get;
        set;
    }

    public override string ToXML()
    {
        throw new NotSupportedException();
    }
}
