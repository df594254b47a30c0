// Stand-in for the host platform: an object whose content is generated code; the host asks its state and lets the
// generated-object protectors guard its changes.
namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IGenerateableObject
    {
        /// <summary>The state of the generated content (not created, up to date, changed).</summary>
        int GetStatusCode();
    }
}
