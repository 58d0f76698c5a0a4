namespace AvaloniapelraRo.Models;

/// <summary>
/// Base for configuration sections read from XML.
/// </summary>
public abstract class ConfigurationItem
{
    public abstract string ToXML();
}
