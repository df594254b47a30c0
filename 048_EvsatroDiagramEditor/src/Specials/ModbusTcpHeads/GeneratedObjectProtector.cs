/*
 * Refuses modification of the one object whose guid equals UpdateIoMappings.MappedGvlGuid,
 * cancelling with a message-less exception; every other object proceeds.
 */
using System;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Utilities;

namespace Evsatro.DiagramEditor.Specials.ModbusTcpHeads
{
    [TypeGuid("{006591b1-7038-4860-8a66-ee23f7e715ec}")]
    public class GeneratedObjectProtector : IGeneratedObjectProtector
    {
        public void CheckPermissionToModify(
            object editor, MetaObjectCancelEventArgs args)
        {
            if (args.ObjectGuid == UpdateIoMappings.MappedGvlGuid)
            {
                args.Cancel(new ApplicationException());
            }
        }
    }
}
