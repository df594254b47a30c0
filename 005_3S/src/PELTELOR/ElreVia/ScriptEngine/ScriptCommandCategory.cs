/*
 * Names the menu category under which script commands appear; its type identity comes from the
 * TypeGuid attribute, and its text and description are read from the resources on each access.
 */
using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.ScriptEngine
{
    /// <summary>The command category (menu) the script commands are listed under.</summary>
    [TypeGuid("{4E0D6B8A-61F3-4C5B-9A0E-2D8F1C7B5A31}")]
    public class ScriptCommandCategory : ICommandCategory
    {
        public static readonly Guid TypeGuid = TypeGuidAttribute.FromType(typeof(ScriptCommandCategory)).Guid;

        public string Text
        {
            get { return Resources.CommandCategoryText; }
        }

        public string Description
        {
            get { return Resources.CommandCategoryDescription; }
        }
    }
}
