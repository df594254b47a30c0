// Stand-in for the host platform: providers of files the download copies to a device, and the files they list.
using System;
using System.Collections.Generic;
using System.IO;

namespace PELTELOR.ElreVia.Core.Online
{
    public enum SyncOnlineFileTiming
    {
        BeforeApplication,
        AfterApplication,
        /// <summary>Transferred before the application where the file is on the device already, else after it.</summary>
        DependingOnFileExists
    }

    public interface ISyncOnlineFileProvider
    {
        string Name { get; }
        bool IsVisible { get; }
        bool IsUpToDate(Guid guidDeviceObject);
        IList<ISyncOnlineFile> UpdateFileInformation(Guid guidDeviceObject);
        bool PrepareTransfer(Guid guidDeviceObject, Guid guidApplication, SyncOnlineFileTiming timing);
        void CleanUpTransfer(Guid guidDeviceObject, Guid guidApplication);
        FileStream GetFileStream(Guid guidDeviceObject, Guid guidApplication, string stFileName, object tag);
    }

    public interface ISyncOnlineFileProvider2 : ISyncOnlineFileProvider
    {
        Stream GetStream(Guid guidDeviceObject, Guid guidApplication, string stFileName, object tag);
        bool PrepareTransfer(Guid guidDeviceObject, Guid guidApplication, SyncOnlineFileTiming timing, bool bIsOnlineChange);
    }

    public interface ISyncOnlineFile
    {
        ISyncOnlineFileProvider Provider { get; }
        string Name { get; }
        string RtsFileName { get; }
        string Description { get; }
        string RtsFilePath { get; }
        string HostFilePath { get; }
        Guid DeviceObject { get; }
        Guid Application { get; }
        bool IsDynamicStream { get; }
        SyncOnlineFileTiming Timing { get; }
        object Tag { get; }
    }

    public interface ISyncOnlineFile2 : ISyncOnlineFile
    {
        /// <summary>Whether the file stands at its path of an older host rather than at HostFilePath.</summary>
        bool UseLegacyHostPath { get; }

        string LegacyHostPath { get; }

        /// <summary>Whether the file on the device was up to date already before the transfer.</summary>
        bool AlreadyUpToDate { get; }
    }
}
