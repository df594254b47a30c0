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

        IObject Create(string[] stBatchArguments);

        void ObjectCreated(int nProjectHandle, Guid guidObject);
    }
}
