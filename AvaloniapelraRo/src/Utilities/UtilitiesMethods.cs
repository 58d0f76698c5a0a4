/*
 * Holds one static integer that the whole program shares.
 */
namespace AvaloniapelraRo.Utilities;

internal static class UtilitiesMethods
{

    public static int indx { get; set; }
}
