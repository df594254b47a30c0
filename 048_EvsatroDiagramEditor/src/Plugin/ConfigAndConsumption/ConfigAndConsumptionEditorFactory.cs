/*
 * Creates a fresh, unbound configuration-and-consumption editor on each call and passes the type
 * check to the shared rules, so factory and object accept the same types.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.DiagramEditor.Plugin.ConfigAndConsumption
{
    [TypeGuid("{6C880A80-BC31-4C32-8C00-25453C052D51}")]
    public class ConfigAndConsumptionEditorFactory : IEditorFactory
    {
        #region IEditorFactory Members
        public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return ConfigAndConsumptionCommon.AcceptsObjectType(objectType, embeddedObjectTypes);
        }

        public IEditor Create()
        {
            return new ConfigAndConsumptionEditor();
        }
        #endregion
    }
}
