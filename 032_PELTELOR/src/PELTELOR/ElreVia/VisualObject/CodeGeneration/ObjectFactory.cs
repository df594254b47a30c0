/*
 * Creates the code-generation helper objects behind ICodegenerationObjectFactory, and each method
 * is a single constructor call. The constructor keeps the context and reads its language-model
 * helper once. The blob element initialisation gets that helper, and the multiple-usage instances
 * get the stored context. The dynamic instances list gets the context passed to its own call, not
 * the stored one.
 */
namespace PELTELOR.ElreVia.VisualObject.CodeGeneration {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.Core.LanguageModel;
	using PELTELOR.ElreVia.POUObject;
	using PELTELOR.ElreVia.POUObject.CodeGeneration;
	using PELTELOR.ElreVia.LanguageModelUtilities.CodeGeneration;

	#region ObjectFactory
	internal class ObjectFactory : ICodegenerationObjectFactory
	{
		#region Members

		private LanguageModelHelper _lmHelp;

		// ReSharper disable NotAccessedField.Local
		private CodeGenContext _context;
		// ReSharper restore NotAccessedField.Local
		#endregion
		#region constructor

		internal ObjectFactory(CodeGenContext context)
		{
			// The assert runs only in debug builds. Elsewhere a null context fails with a
			// NullReferenceException when LMHelp is read two lines below.
			Debug.Assert(context != null, "context != null");
			_context = context;
			_lmHelp = context.LMHelp;
		}
		#endregion

		#region CreateBlobElemIdInit

		public VisuBlobElemIdInitialization_Base CreateBlobElemIdInit(string varName)
		{
			return new VisuBlobElemIdInitialization(_lmHelp, varName);
		}

		#endregion

		#region CreateMultipleUsageInstances

		public MultipleUsageInstances_Base CreateMultipleUsageInstances(IUniqueNameProvider namesProv)
		{
			return new MultipleUsageInstances(namesProv, _context);
		}
		#endregion

		#region CreateDynamicInstancesList

		public DynamicInstancesList_Base CreateDynamicInstancesList(CodeGenContext context, ComplexElementInitialization_Base complexElementInit)
		{
			return new DynamicInstancesList(context, complexElementInit);
		}
		#endregion

	}
	#endregion
}
