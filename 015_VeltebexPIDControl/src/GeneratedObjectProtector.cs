/*
 * Blocks edits to one generated object. The event's project handle and GUID are turned into a
 * stub, and if PIDControlObjectFactory.IsPidRetainGVL returns true for it, args.Cancel is called
 * with an ApplicationException carrying a resource message.
 */
using System;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.PlcLogicObject;
using CodeObject;
using Veltebex.PIDControl.Properties;

namespace Veltebex.PIDControl
{
    /// <summary>
    /// Prevents modifying generated objects like the GeneratedObject and the GlobalVariableList.
    /// </summary>
    [TypeGuid("{87AD83B6-EFDF-4AD0-ABFE-A86CDC68402E}")]
    public class GeneratedObjectProtector : IGeneratedObjectProtector
    {
        public void CheckPermissionToModify(object editor, MetaObjectCancelEventArgs args)
        {
            if (PIDControlObjectFactory.IsPidRetainGVL(Stubber.ToStub(args.ProjectHandle, args.ObjectGuid)))
                args.Cancel(new System.ApplicationException(Properties.Resources.PreventModificationObject_Modify));
        }
    }
}
