// Stand-in for the host platform: where a watched expression stands in reading its value.
namespace PELTELOR.ElreVia.Core.Online
{
    public enum VarRefState
    {
        /// <summary>The value was read.</summary>
        Value,
        /// <summary>The value is being read and is not there yet.</summary>
        ReadingValue,
        /// <summary>The application is not logged in.</summary>
        NotLoggedIn,
        /// <summary>The application has no value for the expression.</summary>
        Unknown
    }
}
