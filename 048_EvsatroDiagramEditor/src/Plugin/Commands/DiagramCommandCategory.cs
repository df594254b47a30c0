/*
 * Command category whose text and description are localized resource strings, identified by its
 * TypeGuid attribute.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using Evsatro.Resources;

    [TypeGuid("{583a948d-1fff-4c44-8eed-ff3e7d350e39}")]
    public class DiagramCommandCategory : ICommandCategory
    {
        /// <summary>
        /// Gets the category description.
        /// </summary>
        public string Description
        {
            // Both values are read from Strings on each access rather than stored.
            get { return Strings.DiagramCommandCategory_Description; }
        }

        /// <summary>
        /// Gets the category text.
        /// </summary>
        public string Text
        {
            get { return Strings.DiagramCommandCategory_Text; }
        }
    }
}
