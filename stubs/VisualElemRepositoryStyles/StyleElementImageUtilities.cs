// Stand-in for the host platform: the element repository's utilities for the image ids elements take from the style,
// answered from the style the object's visualisation is shown in (the visualisation plug-in's style utilities derive it).
using System;
using System.Globalization;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualElemRepository
{
    [TypeGuid("{0B15AAB9-6B65-4269-8359-34B861D0DE48}")]
    public class StyleElementImageUtilities : IStyleElementImageUtilities2
    {
        /// <summary>The visualisation plug-in's style utilities, which derive the style an object is shown in.</summary>
        private static readonly Guid s_gdStyleUtilities = new Guid("{7E7C31CB-C794-49bf-9B2C-A600D0E832E8}");

        /// <summary>The style last derived for an object; the default values are taken from it.</summary>
        private IVisualizationStyle _style;

        public bool ElementColorExistsInStyle(string stId, int nProjectHandle, Guid objectGuid)
        {
            IVisualizationStyleEntry entry = FindEntry(stId, nProjectHandle, objectGuid);
            return entry != null && entry.Type == VisualizationStyleEntryType.Color;
        }

        public bool AdditionalTypeInfosExist(string stId, int nProjectHandle, Guid objectGuid)
        {
            return FindEntry(stId, nProjectHandle, objectGuid) != null;
        }

        /// <summary>The value of the style entry of that name as text; the id itself where the style has none.</summary>
        public string GetDefaultInitValue(string stId)
        {
            IVisualizationStyleEntry entry;
            if (_style != null && stId != null && _style.TryGetEntry(stId, out entry) && entry.Value != null)
                return Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
            return stId;
        }

        private IVisualizationStyleEntry FindEntry(string stId, int nProjectHandle, Guid objectGuid)
        {
            IStyleUtilities2 utilities = ComponentManager.Singleton?.CreateInstance(s_gdStyleUtilities) as IStyleUtilities2;
            string stError;
            _style = utilities?.DeriveStyle(nProjectHandle, objectGuid, out stError);
            IVisualizationStyleEntry entry;
            return _style != null && stId != null && _style.TryGetEntry(stId, out entry) ? entry : null;
        }
    }
}
