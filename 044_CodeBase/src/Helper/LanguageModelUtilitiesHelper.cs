namespace CodeBase.Helper
{
    using System;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.LanguageModelUtilities;

    /// <summary>
    /// Reaches the language model utilities of the platform.
    /// </summary>
    public static class LanguageModelUtilitiesHelper
    {
        /// <summary>
        /// Creates the evaluator of array bounds in the context of an object of an application.
        /// </summary>
        public static IArrayDimensionEvaluator CreateArrayDimensionEvaluator(Guid applicationGuid, Guid objectGuid)
        {
            IPreCompileUtilities preCompileUtilities = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ILanguageModelUtilities>().PreCompileUtils;
            return preCompileUtilities.CreateArrayDimensionEvaluator(preCompileUtilities.CreateContext(applicationGuid, objectGuid));
        }
    }
}
