/*
 * Editor view factory for Configuration and Consumption objects. It takes its name from
 * ConfigAndConsumptionCommon, uses the same icon for both sizes, builds a new
 * ConfigAndConsumptionEditorView on every Create call, and leaves the choice of which objects it
 * edits to ConfigAndConsumptionCommon.AcceptsObjectType.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using System.Drawing;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.ConfigAndConsumption
{
    [TypeGuid("{13B4C5D8-AF88-45FA-A05C-263A518F738E}")]
    public class ConfigAndConsumptionEditorViewFactory : IModelessEditorViewFactory
    {
        #region IEditorViewFactory Members

        public string Description
        {
            get { return "Shows an editor for Configurantion and Consumption objects"; }
        }

        public Icon LargeIcon
        {
            get { return Icons.ConfigAndConsumption; }
        }

        public string Name
        {
            get { return ConfigAndConsumptionCommon.DefaultName; }
        }

        public Icon SmallIcon
        {
            get { return Icons.ConfigAndConsumption; }
        }

        #endregion

        #region IEditorViewFactory Members

        /// <summary>
        /// Every call returns a separate view instance; nothing is shared between views.
        /// </summary>
        public IEditorView Create()
        {
            return new ConfigAndConsumptionEditorView();
        }

        public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return  ConfigAndConsumptionCommon.AcceptsObjectType(objectType, embeddedObjectTypes);
        }

        #endregion
    }
}
