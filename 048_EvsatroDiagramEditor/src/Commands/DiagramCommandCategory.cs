namespace Evsatro.DiagramEditor.Commands
{
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using Evsatro.Resources;

    /// <inheritdoc />
    [TypeGuid("{583a948d-1fff-4c44-8eed-ff3e7d350e39}")]
    public class DiagramCommandCategory : ICommandCategory
    {
        /// <inheritdoc />
        public string Description => Strings.DiagramCommandCategory_Description;

        /// <inheritdoc />
        public string Text => Strings.DiagramCommandCategory_Text;
    }
}
