/*
 * Two-value tag separating a primary entry from a secondary one.
 */
namespace AvaloniapelraRo.Utilities
{
    public enum EntryType
    {
        Primary,
        Secondary,
    }
}
