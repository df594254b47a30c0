/*
 * Exposes a profile's name alongside its localized display name.
 */
namespace CodeBase.Customization
{
    public interface ILocalizedProfile
    {
        string Name { get; }
        string LocalizedName { get; }
    }
}
