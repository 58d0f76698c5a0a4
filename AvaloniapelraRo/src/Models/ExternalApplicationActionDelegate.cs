/*
 * Callback type that maps one input string to a string result.
 */
namespace AvaloniapelraRo.Models
{
    internal delegate string ExternalApplicationActionDelegate(string s);
    
}
