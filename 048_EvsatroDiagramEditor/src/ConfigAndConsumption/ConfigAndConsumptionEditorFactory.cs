/*
 * Factory that hands the host a new, unbound editor on each call, which still needs SetObject, for
 * the object types the shared common rules accept.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.DiagramEditor.ConfigAndConsumption
{
	[TypeGuid("{6C880A80-BC31-4C32-8C00-25453C052D51}")]
	public class ConfigAndConsumptionEditorFactory : IEditorFactory
	{
		public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
		{
			return ConfigAndConsumptionCommon.AcceptsObjectType(objectType, embeddedObjectTypes);
		}

		public IEditor Create()
		{
			return new ConfigAndConsumptionEditor();
		}
	}
}
