// Stand-in for the Unosquare Swan library, which no registry here serves: only the members that
// pelraRo calls (Swan.Threading.AtomicTypeBase<T>.Value and AtomicBoolean), thread-safe.

namespace Swan
{
    /// <summary>Makes the namespace <c>Swan</c> exist, as pelraRo's <c>using Swan;</c> needs.</summary>
    internal static class SwanNamespace
    {
    }
}

namespace Swan.Threading
{
    public abstract class AtomicTypeBase<T>
    {
        private readonly object _lock = new();
        private T _value;

        protected AtomicTypeBase(T initialValue) => _value = initialValue;

        public T Value
        {
            get { lock (_lock) return _value; }
            set { lock (_lock) _value = value; }
        }
    }

    public sealed class AtomicBoolean : AtomicTypeBase<bool>
    {
        public AtomicBoolean(bool initialValue = false) : base(initialValue)
        {
        }
    }
}
