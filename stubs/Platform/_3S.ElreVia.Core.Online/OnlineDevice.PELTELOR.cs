// Stand-in for the host platform: the online device (one for both namespaces) as the visualisation object
// downloads to it: its service requests, its file directory and files downloaded into it (held in memory).
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using P = PELTELOR.ElreVia.Core.Online;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineDevice : P.IOnlineDevice3
    {
        P.ITaggedServiceWriter P.IOnlineDevice.CreateService(ushort nServiceGroup, ushort nServiceId)
        {
            return new PeltelorServiceRequest((ServiceRequest)CreateService(nServiceGroup, nServiceId));
        }

        void P.IOnlineDevice.ExecuteService(P.ITaggedServiceWriter service)
        {
            ExecuteService(((PeltelorServiceRequest)service).Request);
        }

        P.IDirectoryFunctionService P.IOnlineDevice3.CreateDirFunctionService()
        {
            return new PeltelorDirectoryService(this);
        }

        P.IFileDownload P.IOnlineDevice3.CreateFileDownload(Stream stream, string stTargetFileName)
        {
            return new FileDownload(this, stream, stTargetFileName);
        }

        private sealed class PeltelorServiceRequest : P.ITaggedServiceWriter
        {
            internal PeltelorServiceRequest(ServiceRequest request)
            {
                Request = request;
            }

            internal ServiceRequest Request { get; }

            public P.IDataNodeWriter AddDataTag(uint nTagId, P.ContentAlignment alignment)
            {
                return new PeltelorDataNode(Request.AddDataTag(nTagId, (ContentAlignment)(int)alignment));
            }
        }

        private sealed class PeltelorDataNode : P.IDataNodeWriter
        {
            private readonly IDataNodeWriter _node;

            internal PeltelorDataNode(IDataNodeWriter node)
            {
                _node = node;
            }

            public void Write(uint value) => _node.Write(value);

            public void Write(string value, Encoding encoding) => _node.Write(encoding.GetBytes(value));

            public void AlignWithFillByte(byte fill) => _node.AlignWithFillByte(fill);
        }

        /// <summary>The files the device holds are named by their paths; a directory is what their paths begin with.</summary>
        private sealed class PeltelorDirectoryService : P.IDirectoryFunctionService
        {
            private readonly OnlineDevice _device;

            internal PeltelorDirectoryService(OnlineDevice device)
            {
                _device = device;
            }

            /// <summary>A directory stands as soon as a file is in it; there is nothing to make beforehand.</summary>
            public void CreateDirectory(string stPath)
            {
            }

            /// <summary>The files in the directory (with bRecursive, in its sub-directories too), by their names.</summary>
            public IAsyncResult BeginGetDirectoryInfos(AsyncCallback callback, object state, string stPath, bool bRecursive)
            {
                string stPrefix = string.IsNullOrEmpty(stPath) ? string.Empty : stPath.TrimEnd('/') + "/";
                P.IDirInfo[] infos = _device._files.Keys
                    .Where(name => name.StartsWith(stPrefix, StringComparison.Ordinal) && (bRecursive || name.IndexOf('/', stPrefix.Length) < 0))
                    .Select(name => (P.IDirInfo)new PeltelorDirInfo(name.Substring(name.LastIndexOf('/') + 1)))
                    .ToArray();
                Task<P.IDirInfo[]> task = Task.Factory.StartNew(s => infos, state);
                task.ContinueWith(t => callback?.Invoke(t));
                return task;
            }

            /// <summary>The device answers at once, so there is nothing left to cancel.</summary>
            public void CancelGetDirectoryInfo(IAsyncResult result)
            {
            }

            public P.IDirInfo[] EndGetDirectoryInfo(IAsyncResult result) => ((Task<P.IDirInfo[]>)result).Result;
        }

        private sealed class PeltelorDirInfo : P.IDirInfo
        {
            internal PeltelorDirInfo(string stName)
            {
                Name = stName;
            }

            public string Name { get; }
        }

        /// <summary>A download into the device's files; the device takes it at once.</summary>
        private sealed class FileDownload : P.IFileDownload3
        {
            private readonly OnlineDevice _device;
            private readonly Stream _stream;
            private readonly string _stTargetFileName;
            private long _lLength;

            internal FileDownload(OnlineDevice device, Stream stream, string stTargetFileName)
            {
                _device = device;
                _stream = stream;
                _stTargetFileName = stTargetFileName;
            }

            public bool AlreadyUpToDate { get; private set; }

            public IAsyncResult BeginDownload(bool bOverwrite, AsyncCallback callback, object state)
            {
                MemoryStream content = new MemoryStream();
                _stream.CopyTo(content);
                byte[] bytes = content.ToArray();
                _lLength = bytes.Length;
                byte[] existing;
                AlreadyUpToDate = _device._files.TryGetValue(_stTargetFileName, out existing) && existing.SequenceEqual(bytes);
                if (!AlreadyUpToDate && (bOverwrite || existing == null))
                    _device._files[_stTargetFileName] = bytes;
                Task task = Task.Factory.StartNew(s => { }, state);
                task.ContinueWith(t => callback?.Invoke(t));
                return task;
            }

            public void GetProgress(IAsyncResult result, ref P.DownloadProgress progress, ref long lDownloaded, ref long lTotal)
            {
                progress = P.DownloadProgress.Close;
                lDownloaded = _lLength;
                lTotal = _lLength;
            }

            /// <summary>The device took the file at once, so there is nothing left to cancel.</summary>
            public void CancelDownload(IAsyncResult result)
            {
            }

            public void EndDownload(IAsyncResult result)
            {
                ((Task)result).Wait();
            }
        }
    }
}
