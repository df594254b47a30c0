// Stand-in for the host platform: the evaluator of the style entries an installed element type requires, read from
// the element type's attribute "RequiredStyleEntries" in the element repository.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualElemRepository
{
    [TypeGuid("{08C77AF1-81AE-481c-A350-839D6B136966}")]
    public class StyleEntriesVisualElementAttributesEvaluator : IStyleEntriesVisualElementAttributesEvaluator
    {
        /// <summary>
        /// The attribute of an installed element type that names the style entries it requires, as items
        /// "Type:Name" (the type as the style names it) separated by ';', e.g. "Image:ButtonOn;Color:Frame".
        /// No file gives its name or form; chosen here.
        /// </summary>
        public const string RequiredStyleEntriesAttribute = "RequiredStyleEntries";

        private IVisualElementIdentification5 _ident;

        public void Intialize(string stTypeName)
        {
            _ident = new VisualElementRepository().FindInstalledElement(stTypeName) as IVisualElementIdentification5;
        }

        public IReferencedStyleEntry[] AllRequiredStyleEntries()
        {
            List<IReferencedStyleEntry> entries = new List<IReferencedStyleEntry>();
            if (_ident == null || !_ident.HasAttribute(RequiredStyleEntriesAttribute))
                return entries.ToArray();
            foreach (string stItem in (_ident.GetAttributeValue(RequiredStyleEntriesAttribute) ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = stItem.Split(new[] { ':' }, 2);
                VisualizationStyleEntryType type;
                if (parts.Length == 2 && Enum.TryParse(parts[0].Trim(), out type))
                    entries.Add(new ReferencedStyleEntry(type, parts[1].Trim()));
            }
            return entries.ToArray();
        }

        private sealed class ReferencedStyleEntry : IReferencedStyleEntry
        {
            public ReferencedStyleEntry(VisualizationStyleEntryType type, string stName)
            {
                Type = type;
                StyleEntryName = stName;
            }

            public VisualizationStyleEntryType Type { get; }

            public string StyleEntryName { get; }
        }
    }
}
