// Stand-in for the host platform: the manager of the project converters, telling before and after a project of
// an older version is converted on import.
using System;

namespace PELTELOR.ElreVia.Core.Objects
{
    public class ProjectBeforeImportEventArgs : EventArgs
    {
        public ProjectBeforeImportEventArgs(int nProjectHandle)
        {
            ProjectHandle = nProjectHandle;
        }

        public int ProjectHandle { get; }
    }

    public class ProjectAfterImportEventArgs : EventArgs
    {
        public ProjectAfterImportEventArgs(int nProjectHandle, Exception exception)
        {
            ProjectHandle = nProjectHandle;
            Exception = exception;
        }

        public int ProjectHandle { get; }

        /// <summary>What the conversion failed with, or null.</summary>
        public Exception Exception { get; }
    }

    public delegate void ProjectBeforeImportEventHandler(object sender, ProjectBeforeImportEventArgs e);
    public delegate void ProjectAfterImportEventHandler(object sender, ProjectAfterImportEventArgs e);

    public interface IProjectConverterFactoryManager
    {
    }

    public interface IProjectConverterFactoryManager2 : IProjectConverterFactoryManager
    {
        event ProjectBeforeImportEventHandler BeforeProjectConversion;
        event ProjectAfterImportEventHandler AfterProjectConversion;
    }

    public class ProjectConverterFactoryManager : IProjectConverterFactoryManager2
    {
        public event ProjectBeforeImportEventHandler BeforeProjectConversion;
        public event ProjectAfterImportEventHandler AfterProjectConversion;

        /// <summary>Runs a conversion of the project, telling before and after it (with what it failed with).</summary>
        public void Convert(int nProjectHandle, Action conversion)
        {
            BeforeProjectConversion?.Invoke(this, new ProjectBeforeImportEventArgs(nProjectHandle));
            Exception failure = null;
            try
            {
                conversion();
            }
            catch (Exception ex)
            {
                failure = ex;
            }
            AfterProjectConversion?.Invoke(this, new ProjectAfterImportEventArgs(nProjectHandle, failure));
        }
    }
}
