namespace CdsObjectsHelper.Objects.Services
{
    using System;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;

    /// <summary>
    /// Adds a new object, made by the object factory of the given guid, below the active application.
    /// Without a name the object gets the factory's name; without a factory nothing is added.
    /// </summary>
    [TypeGuid("{E2B9476A-8959-4D61-9CCE-A1C6575AB9DE}")]
    internal class AddNewObjectToApplication : IAddNewObjectToApplication
    {
        public void Execute(string objectName, Guid objectFactoryGuid, AddOptions addingOption = AddOptions.None)
        {
            Execute<IObject>(objectName, objectFactoryGuid, addingOption, null, null);
        }

        public void Execute<T>(string objectName, Guid objectFactoryGuid, AddOptions addingOption, string[] optionalObjectFactoryArguments, Action<T> onAdded)
        {
            var factory = ComponentManager.Singleton.InstanceFactory.TryCreateInstance<IObjectFactory>(objectFactoryGuid, null);
            if (factory == null)
            {
                return;
            }

            var finder = AP.Deps.FinderFactory.CreateFromActiveApplication();
            var createdObject = optionalObjectFactoryArguments is null ? factory.Create() : factory.Create(optionalObjectFactoryArguments);

            // The callback runs before the object is added, so what it changes is stored.
            if (onAdded != null && createdObject is T typedObject)
            {
                onAdded(typedObject);
            }

            var guid = AP.Deps.ObjectMgr.AddObject(finder.ProjectHandle, finder.ApplicationStub.ObjectGuid, Guid.NewGuid(), createdObject, objectName ?? factory.Name, -1);
            factory.ObjectCreated(finder.ProjectHandle, guid);
        }
    }
}
