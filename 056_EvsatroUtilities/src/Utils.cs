/*
 * Groups three operation mode names as string constants, alongside a read-only boolean option
 * interface with a single Value getter.
 */
namespace Evsatro.Utilities
{
    public static class OperationModes
    {
        public const string Advanced = "Advanced";
        public const string Lite = "Lite";
        public const string Unsupported = "Unsupported";
    }

    public interface IBoolOption
    {
        bool Value { get; }
    }
}
