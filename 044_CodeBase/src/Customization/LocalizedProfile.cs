namespace CodeBase.Customization
{
    /// <summary>
    /// A project profile's name with its text in the current language.
    /// </summary>
    public class LocalizedProfile : ILocalizedProfile
    {
        public LocalizedProfile(string name, string localizedName)
        {
            Name = name;
            LocalizedName = localizedName;
        }

        public string Name { get; }

        public string LocalizedName { get; }
    }
}
