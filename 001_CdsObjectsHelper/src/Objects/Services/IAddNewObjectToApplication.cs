namespace CdsObjectsHelper.Objects.Services
{
    using System;

    /// <summary>
    /// Adds a new object, made by the object factory of the given guid, to the application.
    /// </summary>
    public interface IAddNewObjectToApplication
    {
        void Execute(string objectName, Guid objectFactoryGuid, AddOptions addingOption = AddOptions.None);

        /// <summary>
        /// Adds the object with the factory arguments and hands the new object to <paramref name="onAdded"/>.
        /// </summary>
        void Execute<T>(string objectName, Guid objectFactoryGuid, AddOptions addingOption, string[] optionalObjectFactoryArguments, Action<T> onAdded);
    }
}
