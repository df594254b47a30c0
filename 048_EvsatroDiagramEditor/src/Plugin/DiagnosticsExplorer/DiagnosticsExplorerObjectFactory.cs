/*
 * Creates diagnostics explorer objects for the object manager. The name, base name, namespace,
 * type and parent rule all come from the shared diagnostics helper, so the factory and the object
 * agree. The factory supplies no wizard page, name control or embedded types, and does nothing
 * after an object is created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.DiagnosticsExplorer
{
    [TypeGuid("A4BC0EA7-F8AE-4628-AC57-F4391DE19BE6")]
    public class DiagnosticsExplorerObjectFactory : IObjectFactory
    {
        #region From IObjectFactory
        public string Description
        {
            get { return "Diagnostics Explorer Object factory"; }
        }

        public Type[] EmbeddedObjectTypes
        {
            get { return null; }
        }

        /// <summary>
        /// Both icons resolve to the diagnostic icon through SmallIcon.
        /// </summary>
        public Icon LargeIcon
        {
            get { return ((IObjectFactory)this).SmallIcon; }
        }

        public string Name
        {
            get { return DiagnosticsExplorerCommon.DefaultName; }
        }

        public Guid Namespace
        {
            get { return DiagnosticsExplorerCommon.Namespace; }
        }

        public string ObjectBaseName
        {
            get { return DiagnosticsExplorerCommon.DefaultName; }
        }

        public Control ObjectNameControl
        {
            get { return null; }
        }

        public Type ObjectType
        {
            get { return DiagnosticsExplorerCommon.ObjectType; }
        }

        public Icon SmallIcon
        {
            get { return Icons.Diagnostic; }
        }

        public Control WizardPage
        {
            get { return null; }
        }

        public bool AcceptsParentObject(IObject parentObject)
        {
            return DiagnosticsExplorerCommon.AcceptsParentObject(parentObject);
        }

        /// <summary>
        /// Batch arguments are ignored. The call goes through the interface's parameterless Create,
        /// so both paths return a new object.
        /// </summary>
        public IObject Create(string[] stBatchArguments)
        {
            return ((IObjectFactory)this).Create();
        }

        public IObject Create()
        {
            return new DiagnosticsExplorerObject();
        }

        public void ObjectCreated(int nProjectHandle, Guid guidObject)
        {
        }
        #endregion
    }
}
