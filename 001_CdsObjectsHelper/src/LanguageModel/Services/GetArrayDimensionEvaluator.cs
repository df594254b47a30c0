using _3S.ElreVia.Core.Components;

namespace CdsObjectsHelper.LanguageModel.Services
{
    /// <summary>
    /// The implementation the non-optional injection of AP needs.
    /// </summary>
    [TypeGuid("{166f1f1f-59c2-4320-9931-538b2e7e90a1}")]
    internal class GetArrayDimensionEvaluator : IGetArrayDimensionEvaluator
    {
    }
}
