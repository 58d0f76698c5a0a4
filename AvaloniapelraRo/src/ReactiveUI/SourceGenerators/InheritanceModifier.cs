/*
 * Lists the inheritance keywords a member may carry, with None for none.
 */
namespace ReactiveUI.SourceGenerators
{
    internal enum InheritanceModifier
    {
        None,
        Virtual,
        Override,
        New,
    }
}
