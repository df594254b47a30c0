using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A checker cache that keeps the text lists the integer combo boxes show.</summary>
    public interface IVisualConstraintCheckerCache4 : IVisualConstraintCheckerCache2
    {
        void StoreTextlistinfo(IComboboxTextlistInfo info);

        IEnumerable<IComboboxTextlistInfo> GetTextlistInfos { get; }
    }
}
