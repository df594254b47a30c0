// Stand-in for the host platform: a factory the frame's add-object dialog lists and calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectFactory
    {
        string Name { get; }

        string Description { get; }

        string ObjectBaseName { get; }

        Icon SmallIcon { get; }

        Icon LargeIcon { get; }

        Guid Namespace { get; }

        Type ObjectType { get; }

        Type[] EmbeddedObjectTypes { get; }

        Control WizardPage { get; }

        Control ObjectNameControl { get; }

        bool AcceptsParentObject(IObject parentObject);

        IObject Create();

        /// <summary>Creates an object from batch arguments (for devices: type, id, version, module id).</summary>
        IObject Create(string[] stBatchArguments);

        /// <summary>Told once the created object has been added to the project.</summary>
        void ObjectCreated(int nProjectHandle, Guid guidObject);
    }
}
