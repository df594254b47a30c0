// Stand-in for the host platform: an element type installed in the element repository.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualElementIdentification
    {
        /// <summary>The IEC type name the element type is made from (e.g. "VisuFbElemTrend").</summary>
        string TypeName { get; }

        /// <summary>The name of the element's kind (e.g. "GroupBox"), as the target's element lists name it.</summary>
        string ElementName { get; }

        /// <summary>The element type's name in the user's language, as the toolbox shows it.</summary>
        string LocalizedName { get; }

        /// <summary>The small image of the element type.</summary>
        System.Drawing.Icon SmallIcon { get; }
    }
}
