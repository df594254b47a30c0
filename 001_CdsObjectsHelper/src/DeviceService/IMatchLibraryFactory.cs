/*
 * Turns a company name into a criteria that matches library companies.
 */
namespace DeviceService
{
    public interface IMatchLibraryFactory
    {
        MatchLibraryCriteria Create(string company);
    }
}
