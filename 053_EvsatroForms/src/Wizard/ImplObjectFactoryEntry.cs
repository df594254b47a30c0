/*
 * Pairs a factory GUID with a factory for display in a list; ToString shows the factory's name, or
 * the WizardForm_DotNotCreate resource string when no factory is set.
 */
using System;
using _3S.ElreVia.ImplementationObject;
using Evsatro.Resources;

namespace Evsatro.Forms.Wizard
{
	public class ImplObjectFactoryEntry
	{
		Guid _factoryGuid;
		IImplementationObjectFactory _factory;

		public ImplObjectFactoryEntry(Guid factoryGuid, IImplementationObjectFactory factory)
		{
			_factoryGuid = factoryGuid;
			_factory = factory;
		}

		public Guid FactoryGuid
		{
			get { return _factoryGuid; }
		}

		public IImplementationObjectFactory Factory
		{
			get { return _factory; }
		}

		public override string ToString()
		{
			if (_factory == null)
			{
				return Strings.WizardForm_DotNotCreate;
			}

			return _factory.Name;
		}
	}
}
