/*
 * Substitutes a wrapper for the stock device properties editor. The selector removes the stock
 * factory's GUID from the candidate list whenever the edited type implements IDeviceObject. The
 * wrapper passes its name, description, icons and type check straight to a stock factory instance
 * created from that same GUID. For each view it builds, it hides the control named "groupBox1".
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;

namespace Evsatro.DiagramEditor.Plugin.Reflections.DevicePropertiesEditor
{
    [TypeGuid("{d911843e-195e-47c2-9fb9-60413ebaf4b4}")]
    public class CustomizedEditorViewFactorySelector : ICustomizedEditorViewFactorySelector
    {
        /// <summary>
        /// The caller's list is changed in place. For types not assignable to IDeviceObject it is
        /// left as is, and Remove does nothing when the GUID is not in the list.
        /// </summary>
        public void EditEditorViewFactoryList(IList<Guid> editorViewFactoryGuids, Type objectType, Type[] embeddedObjectTypes)
        {
            if (typeof(_3S.ElreVia.DeviceObject.IDeviceObject).IsAssignableFrom(objectType))
            {
                editorViewFactoryGuids.Remove(CustomFactory.DevicePropertiesEditorFactoryGuid);
            }
        }
    }

    [TypeGuid("{6b61675b-c6a3-4644-accd-08381a35f216}")]
    public class CustomFactory : IPropertiesEditorViewFactory
    {
        public string Name
        {
            get { return ((IEditorViewFactory)_defaultFactory).Name; }
        }

        public string Description
        {
            get { return ((IEditorViewFactory)_defaultFactory).Description; }
        }

        public Icon LargeIcon
        {
            get { return ((IEditorViewFactory)_defaultFactory).LargeIcon; }
        }

        public Icon SmallIcon
        {
            get { return ((IEditorViewFactory)_defaultFactory).SmallIcon; }
        }

        public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return ((IEditorViewFactory)_defaultFactory).AcceptsObjectType(objectType, embeddedObjectTypes);
        }

        internal static readonly Guid DevicePropertiesEditorFactoryGuid = new Guid("{5f7dc621-5615-4996-9e5f-028d9d6612dc}");

        /// <summary>
        /// The field initializer runs for each CustomFactory construction, so every wrapper owns
        /// its own stock factory instance, and every forwarding member above depends on it.
        /// </summary>
        private readonly IPropertiesEditorViewFactory _defaultFactory =
            ComponentManager.Singleton.CreateInstance<IPropertiesEditorViewFactory>(DevicePropertiesEditorFactoryGuid);

        /// <summary>
        /// A null view from the stock factory is returned without searching. Otherwise the named
        /// control is looked up under the view's root control and hidden, and a missing control is
        /// ignored.
        /// </summary>
        public IPropertiesEditorView Create(IMetaObjectStub mos)
        {
            IPropertiesEditorView view = _defaultFactory.Create(mos);
            if (view != null)
            {
                Control gb = Plugin.ViewReflections.Util.FindControlByName(view.Control, "groupBox1");
                if (gb != null) { gb.Visible = false; }
            }
            return view;
        }
    }
}
