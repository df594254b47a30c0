/*
 * Cancels any modification request whose object GUID equals the integrated I/O list GUID published
 * by UpdateIoMappings, raising an ApplicationException through the event args. Requests for every
 * other object are left untouched, so only that one generated global variable list is shielded
 * from editing.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Protocols.PreventModification.Extensions;
using RedundancyObject;
using System;
using System.Collections.Concurrent;
using Evsatro.DiagramEditor.Plugin.Commands;
using EvsatroResources = Evsatro.Resources.Resources;

namespace Evsatro.DiagramEditor.Plugin.Specials.IOsConnector
{
    /// <summary>
    /// Plugin <see cref="IGeneratedObjectProtector"/> to Generated Integrated I/O objects.
    /// </summary>
    [TypeGuid("53EDE313-38F0-44A0-9A4E-92556DE5117B")]
    public class GeneratedObjectProtector : IGeneratedObjectProtector
    {
        public void CheckPermissionToModify(object editor, MetaObjectCancelEventArgs args)
        {
            if (UpdateIoMappings.IntegratedIoGvlGuid == args.ObjectGuid)
            {
                args.Cancel(new ApplicationException());
            }
        }
    }
}
