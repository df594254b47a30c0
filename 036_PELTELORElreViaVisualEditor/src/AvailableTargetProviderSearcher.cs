using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// Finds what the target of a visualisation offers (its hotkeys and its constraints) for the editor (written from its
	/// caller, the compound visual editor, which hands the providers to the visual editor and the hotkeys tab): the target
	/// properties of the visualisation manager of the application the visualisation is in. A visualisation outside an
	/// application with a manager gets the provider of all standard keys.
	/// </summary>
	internal class AvailableTargetProviderSearcher
	{
		private readonly int _nProjectHandle;
		private readonly Guid _objectGuid;

		public AvailableTargetProviderSearcher(int nProjectHandle, Guid objectGuid)
		{
			_nProjectHandle = nProjectHandle;
			_objectGuid = objectGuid;
		}

		public IAvailableTargetProvider[] GetCurrentTargetProviders()
		{
			List<IAvailableTargetProvider> providers = new List<IAvailableTargetProvider>();
			IVisualizationTargetProperties2 targetProperties = FindTargetProperties();
			if (targetProperties != null)
			{
				if (targetProperties.AvailableHotkeys is IAvailableTargetProvider)
					providers.Add((IAvailableTargetProvider)targetProperties.AvailableHotkeys);
				if (targetProperties.AvailableTargetConstraints is IAvailableTargetProvider)
					providers.Add((IAvailableTargetProvider)targetProperties.AvailableTargetConstraints);
			}
			else
			{
				IAvailableTargetProvider standardKeys = APEnvironment.CreateAllStandardKeysHotkeyProvider();
				if (standardKeys != null)
					providers.Add(standardKeys);
			}
			return providers.ToArray();
		}

		private IVisualizationTargetProperties2 FindTargetProperties()
		{
			if (!APEnvironment.ObjectMgr.ExistsObject(_nProjectHandle, _objectGuid))
				return null;
			Guid gdParent = APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, _objectGuid).ParentObjectGuid;
			while (gdParent != Guid.Empty)
			{
				IMetaObjectStub parent = APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, gdParent);
				if (typeof(IApplicationObject).IsAssignableFrom(parent.ObjectType))
				{
					Guid gdVisuManager = Utilities.FindVisualManager(_nProjectHandle, gdParent);
					if (gdVisuManager == Guid.Empty)
						return null;
					VisualManagerObject manager = APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, gdVisuManager).Object as VisualManagerObject;
					return manager == null ? null : manager.TargetProperties as IVisualizationTargetProperties2;
				}
				gdParent = parent.ParentObjectGuid;
			}
			return null;
		}
	}
}
