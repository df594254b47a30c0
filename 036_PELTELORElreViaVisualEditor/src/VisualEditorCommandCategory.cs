using System;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers: the command category (menu) every visual editor command names as
    /// its Category; the frame lists the commands under this category's text.
    /// </summary>
    [TypeGuid("{6F1C2B7E-3D84-4A59-9E0B-5C7A2D1F8B36}")]
    public class VisualEditorCommandCategory : ICommandCategory
    {
        public static readonly Guid Guid = TypeGuidAttribute.FromType(typeof(VisualEditorCommandCategory)).Guid;

        public string Text
        {
            get { return Strings.VisualEditorCommandCategory_Text; }
        }

        public string Description
        {
            get { return Strings.VisualEditorCommandCategory_Description; }
        }
    }
}
