// Stand-in for the host platform: the online device as the visualisation plug-ins are handed it (the joined
// device of both namespaces): service requests written as tags, its file directory, and files downloaded to it.
using System;
using System.IO;
using System.Text;

namespace PELTELOR.ElreVia.Core.Online
{
    public enum ContentAlignment
    {
        Align00,
        Align40,
        Align80
    }

    public interface IDataNodeWriter
    {
        void Write(uint value);

        /// <summary>Writes the text in the encoding.</summary>
        void Write(string value, Encoding encoding);

        void AlignWithFillByte(byte fill);
    }

    /// <summary>A service request to the device, written as a tree of tags.</summary>
    public interface ITaggedServiceWriter
    {
        IDataNodeWriter AddDataTag(uint nTagId, ContentAlignment alignment);
    }

    public interface IDirInfo
    {
        string Name { get; }
    }

    /// <summary>The step a file download is at.</summary>
    public enum DownloadProgress
    {
        Init,
        Download,
        Close
    }

    /// <summary>A file to be downloaded to the device.</summary>
    public interface IFileDownload
    {
    }

    /// <summary>A file download that runs asynchronously, telling its progress, and can be cancelled.</summary>
    public interface IFileDownload2 : IFileDownload
    {
        IAsyncResult BeginDownload(bool bOverwrite, AsyncCallback callback, object state);

        void GetProgress(IAsyncResult result, ref DownloadProgress progress, ref long lDownloaded, ref long lTotal);

        void CancelDownload(IAsyncResult result);

        void EndDownload(IAsyncResult result);
    }

    public interface IFileDownload3 : IFileDownload2
    {
        /// <summary>Whether the device held the file as it is already (nothing was transferred).</summary>
        bool AlreadyUpToDate { get; }
    }

    /// <summary>A transfer that checks the file on the device after it (which can be turned off).</summary>
    public interface ICheckedFileTransfer
    {
        void DisableCheckedFileTransfer();
    }

    public interface IOnlineDevice
    {
        bool IsConnected { get; }

        ITaggedServiceWriter CreateService(ushort nServiceGroup, ushort nServiceId);

        void ExecuteService(ITaggedServiceWriter service);
    }

    public interface IOnlineDevice3 : IOnlineDevice
    {
        /// <summary>Connects for the key (the device stays connected while any key holds it).</summary>
        void SharedConnect(object oKey);

        void SharedDisconnect(object oKey);

        IDirectoryFunctionService CreateDirFunctionService();

        /// <summary>A download of what the stream holds to the file of the name on the device.</summary>
        IFileDownload CreateFileDownload(Stream stream, string stTargetFileName);
    }
}
