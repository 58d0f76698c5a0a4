/*
 * Base for configuration entries; ToXML throws NotSupportedException unless overridden.
 */
namespace AvaloniapelraRo.Models;

public abstract class ConfigurationItem
{
    public virtual string ToXML() => throw new System.NotSupportedException();
}
