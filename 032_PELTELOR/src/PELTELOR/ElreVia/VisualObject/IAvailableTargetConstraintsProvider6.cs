/*
 * Adds no members, so implementing it means implementing exactly version 5's members.
 */
namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableTargetConstraintsProvider6 : IAvailableTargetConstraintsProvider5
    {
    }
}
