/*
 * Lists C# accessibility levels, plus Init, as a set of selectable values.
 */
namespace ReactiveUI.SourceGenerators
{
    internal enum AccessModifier
    {
        Public,
        Protected,
        Internal,
        Private,
        InternalProtected,
        PrivateProtected,
        Init,
    }

}
