// Stand-in for the host platform: the main window the engine shows.
namespace _3S.ElreVia.Core
{
    public interface IFrame
    {
        /// <summary>Sets the main window's caption again from the product and the primary project.</summary>
        void UpdateCaption();
    }
}
