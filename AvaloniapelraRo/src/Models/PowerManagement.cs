/*
 * Holds two power flags, both false by default. When read from XML, each is true only when its
 * attribute reads exactly "true", so "True", a missing attribute or a null element leave it false.
 */
using System.Xml.Linq;

namespace AvaloniapelraRo.Models;

public class PowerManagement
{
    public PowerManagement()
    {
        OnAtStart  = false;
        OffAtEnd   = false;
    }
    
    public PowerManagement(XElement powerElement)
    {
        if (powerElement != null && powerElement.HasAttributes && powerElement.Attribute("OnAtStart")?.Value == "true") OnAtStart = true;
        if (powerElement != null && powerElement.HasAttributes && powerElement.Attribute("OffAtEnd")?.Value == "true") OffAtEnd = true;
        
    }

    public bool OnAtStart { get; set; }
    public bool OffAtEnd { get; set; }
}
