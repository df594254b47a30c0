/*
 * Vetoes edits to one generated object: when the object about to be modified has the GUID in
 * UpdateIoMappings.MappedGvlGuid, the modification is cancelled with an exception.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using System;

namespace Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads
{
    [TypeGuid("{006591b1-7038-4860-8a66-ee23f7e715ec}")]
    public class GeneratedObjectProtector : IGeneratedObjectProtector
    {
        public void CheckPermissionToModify(object editor, MetaObjectCancelEventArgs args)
        {
            if (UpdateIoMappings.MappedGvlGuid == args.ObjectGuid)
            {
                args.Cancel(new ApplicationException());
            }
        }
    }
}
