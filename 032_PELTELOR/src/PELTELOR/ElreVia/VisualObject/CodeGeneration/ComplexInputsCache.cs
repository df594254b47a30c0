using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The complex inputs one code generation run has looked up, by their block's name: written from
	/// its caller, the inputs generator, which asks for each complex input of an element and reports
	/// the input as not installed where none is found.
	/// </summary>
	internal class ComplexInputsCache
	{
		/// <summary>Block name (IEC names ignore case) to its wrapper; null where none is installed.</summary>
		private readonly Dictionary<string, ComplexInputFbWrapper> _byFbName = new Dictionary<string, ComplexInputFbWrapper>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The installed complex input implemented by that block, or null.</summary>
		internal ComplexInputFbWrapper GetByFbName(string stFbName)
		{
			if (stFbName == null)
			{
				throw new ArgumentNullException("stFbName");
			}
			ComplexInputFbWrapper wrapper;
			if (!_byFbName.TryGetValue(stFbName, out wrapper))
			{
				IVisualElementRepository repository = APEnvironment.VisualElementRepository;
				IVisualElementInput input = repository != null ? repository.FindInstalledComplexInput(stFbName) : null;
				wrapper = input != null ? new ComplexInputFbWrapper(input) : null;
				_byFbName.Add(stFbName, wrapper);
			}
			return wrapper;
		}
	}
}
