/*
 * Holds the radio port's name and speed, given directly, defaulted to an empty name and 38400, or
 * read from XML.
 */
using System;
using System.Runtime;
using System.Xml.Linq;
using System.Xml.XPath;

namespace AvaloniapelraRo.Models;

public class RadioPortConfiguration : ConfigurationItem
{
    public RadioPortConfiguration(string portName, int portSpeed)
    {
        PortName  = portName;
        PortSpeed = portSpeed;
    }

    public RadioPortConfiguration()
    {
        PortName  = "";
        PortSpeed = 38400;
    }

    public RadioPortConfiguration(XElement e)
    {
        XElement? ePortName = e.XPathSelectElement("PortName");

        // Both child elements are required: a missing one throws here or below, and int.Parse
        // throws on text that is not a whole number.
        PortName = ePortName.Value;

        XElement? ePortSpeed = e.XPathSelectElement("PortSpeed");

        PortSpeed = int.Parse(ePortSpeed.Value);
    }

    public string PortName
    {
        get;
        set;
    }

    public int PortSpeed
    {
        get;
        set;
    }

    public override string ToXML()
    {
        throw new NotSupportedException();
    }
}
