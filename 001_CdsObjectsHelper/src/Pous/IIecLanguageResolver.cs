/*
 * Declares an interface with no members, so any class can implement it.
 */
namespace CdsObjectsHelper.Pous
{
    public interface IIecLanguageResolver
    {
    }
}
