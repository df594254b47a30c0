using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A text list an integer combo box shows, by name and object guid (in the primary project).</summary>
    public interface IComboboxTextlistInfo
    {
        string TextlistName { get; }

        Guid TextlistGuid { get; }
    }
}
