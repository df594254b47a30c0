/*
 * Holds the configurations of one project at a time, keyed by project handle and target id. Add
 * and Update ignore configurations from any other project, and switching to a new handle with
 * SetProjectHandle empties the cache.
 */
using CodeObject;
using System.Collections.Generic;
using System.Linq;

namespace Evsatro.Devices.DeviceData
{
	internal class ConfigurationCache
	{
		public void Add(Configuration configuration)
		{
			if (projectHandle != configuration.ProjectHandle)
			{
				return;
			}

			var reference = GetConfigurationRef(configuration);
			// Dictionary.Add throws if a configuration with the same project handle and target id
			// is already cached; Update replaces the entry instead.
			configurations.Add(reference, configuration);
		}

		public void Update(Configuration configuration)
		{
			if (projectHandle != configuration.ProjectHandle)
			{
				return;
			}

			var reference = GetConfigurationRef(configuration);
			configurations[reference] = configuration;
		}

		public IEnumerable<Configuration> GetConfigurations()
		{
			return configurations.Values.ToList();
		}

		public static ObjectRef GetConfigurationRef(Configuration configuration)
		{
			return new ObjectRef(configuration.ProjectHandle, configuration.TargetId);
		}

		public void SetProjectHandle(int projectHandle)
		{
			if(this.projectHandle == projectHandle)
			{
				return;
			}

			this.projectHandle = projectHandle;
			configurations.Clear();
		}

		private readonly Dictionary<ObjectRef, Configuration> configurations =
			new Dictionary<ObjectRef, Configuration>();

		private int projectHandle = -1;
	}
}
