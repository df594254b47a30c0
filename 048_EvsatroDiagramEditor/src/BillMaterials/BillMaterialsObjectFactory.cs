/*
 * Supplies the framework's object factory for bill-of-materials objects. Display text, icons,
 * naming and the accepted-parent check come from shared resources or BillMaterialsCommon, and
 * Create returns a fresh BillMaterialsObject. One wizard page is made per factory instance and
 * serves both as the wizard page and as the source of the object-name control.
 */
using System;
using Evsatro.Resources;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using Evsatro.Forms.BasePages;

namespace Evsatro.DiagramEditor.BillMaterials
{
    [_3S.ElreVia.Core.Components.TypeGuid("232ebfc8-17c5-430f-9cfd-d934f1e7a82a")]
    public class BillMaterialsObjectFactory : _3S.ElreVia.Core.Objects.IObjectFactory
    {
        /// <summary>
        /// The page is built here, so WizardPage and ObjectNameControl return the same instance for
        /// the whole life of the factory.
        /// </summary>
        public BillMaterialsObjectFactory()
        {
            _wizardPage = new NewObjectWizardPage();
        }

        public string Description
        {
            get { return Strings.BillMaterials_Description; }
        }

        public Type[] EmbeddedObjectTypes
        {
            // Returns a new empty array on each call, so the object declares no embedded object
            // types.
            get { return new Type[] { }; }
        }

        public System.Drawing.Icon LargeIcon
        {
            get { return Evsatro.Resources.Icons.BillMaterials; }
        }

        public string Name
        {
            get { return BillMaterialsCommon.DefaultName; }
        }

        public Guid Namespace
        {
            get { return BillMaterialsCommon.DefaultNameSpace; }
        }

        public string ObjectBaseName
        {
            get { return BillMaterialsCommon.DefaultName; }
        }

        public Control ObjectNameControl
        {
            get { return _wizardPage.ObjectNameControl; }
        }

        public Type ObjectType
        {
            get { return BillMaterialsCommon.Type; }
        }

        public System.Drawing.Icon SmallIcon
        {
            get { return Evsatro.Resources.Icons.BillMaterials; }
        }

        public Control WizardPage
        {
            get { return _wizardPage; }
        }

        public bool AcceptsParentObject(IObject parentObject)
        {
            return BillMaterialsCommon.AcceptsParentObject(parentObject);
        }

        /// <summary>
        /// The batch arguments are ignored, and the result is the same as from the parameterless
        /// Create.
        /// </summary>
        public IObject Create(string[] stBatchArguments)
        {
            return this.Create();
        }

        public IObject Create()
        {
            return new BillMaterialsObject();
        }

        public void ObjectCreated(int nProjectHandle, Guid guidObject)
        {
        }

        private NewObjectWizardPage _wizardPage; // Page in the ObjectWizard
    }
}
