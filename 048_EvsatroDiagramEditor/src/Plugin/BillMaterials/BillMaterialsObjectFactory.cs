/*
 * Creates new bill-of-materials objects and gives the host their type, namespace, name, icons and
 * wizard controls. One NewObjectWizardPage is built per factory instance; it serves both as the
 * wizard page and as the source of the object-name control. Creation ignores batch arguments, and
 * nothing further is done once the object exists.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core;

using Evsatro.Forms.BasePages;
using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.Plugin.BillMaterials
{
    [TypeGuid("232EBFC8-17C5-430F-9CFD-D934F1E7A82A")]
    public class BillMaterialsObjectFactory : IObjectFactory
    {
        private NewObjectWizardPage _wizardPage;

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
            // Returns a new empty array on each call, since these objects embed no other types.
            get { return new Type[] { }; }
        }

        public Icon LargeIcon
        {
            get { return Icons.BillMaterials; }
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
            // The base name for new objects is the same default name the factory reports as its
            // own.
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

        public Icon SmallIcon
        {
            get { return Icons.BillMaterials; }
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
        /// Batch arguments are ignored, so both Create overloads yield the same default-initialised
        /// object.
        /// </summary>
        public IObject Create(string[] stBatchArguments)
        {
            return Create();
        }

        public IObject Create()
        {
            return new BillMaterialsObject();
        }

        public void ObjectCreated(int nProjectHandle, Guid guidObject)
        { }
    }
} // Evsatro.DiagramEditor.Plugin.BillMaterials
