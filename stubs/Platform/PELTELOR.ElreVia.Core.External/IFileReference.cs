// Stand-in for the host platform: a reference to a file outside the project, linked (by path, relative to the
// project) and/or embedded (its data kept in the project).
using System;
using System.IO;

namespace PELTELOR.ElreVia.Core.External
{
    /// <summary>When a linked and embedded file is taken over again from the linked file; each mode goes by two names.</summary>
    public enum AutoUpdateMode
    {
        No = 0,
        NoReload = No,
        Prompt = 1,
        PromptReload = Prompt,
        Auto = 2,
        AutoReload = Auto
    }

    public interface IFileReference
    {
        bool Embedded { get; set; }

        /// <summary>Frozen: embedded only, the link is given up.</summary>
        bool Frozen { get; }

        AutoUpdateMode AutoUpdateMode { get; set; }

        /// <summary>The path as kept in the project (relative to the project's folder where it lies below it).</summary>
        string RelativePath { get; }

        DateTime LastModification { get; }

        /// <summary>The full path of the linked file; null when the file is not there and bMustExist is set.</summary>
        string GetAbsolutePath(bool bMustExist);

        /// <summary>The file to open: the linked file, or for an embedded file a copy of its data in a temporary folder.</summary>
        string GetEditPath();

        byte[] GetPhysicalData();

        /// <summary>The CRC-32 of the file's data (the embedded data, else the linked file's).</summary>
        long GetChecksum();

        /// <summary>Whether the linked file differs from the embedded data.</summary>
        bool NeedUpdate();

        /// <summary>Takes the linked file's data into the embedded data.</summary>
        void Update();

        void Freeze();
    }

    public class FileReference : IFileReference, ICloneable
    {
        private byte[] _data;
        private string _stEditPath;

        public FileReference(string stPath, string stProjectFolder, bool bEmbedded)
        {
            ProjectFolder = stProjectFolder;
            string stFull = Path.GetFullPath(stPath);
            RelativePath = stProjectFolder != null && stFull.StartsWith(Path.GetFullPath(stProjectFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)
                ? stFull.Substring(Path.GetFullPath(stProjectFolder).TrimEnd(Path.DirectorySeparatorChar).Length + 1) : stFull;
            Embedded = bEmbedded;
        }

        public string ProjectFolder { get; }
        public string RelativePath { get; private set; }
        public bool Frozen { get; private set; }
        public AutoUpdateMode AutoUpdateMode { get; set; }
        public DateTime LastModification { get; private set; }

        public bool Embedded
        {
            get { return _data != null; }
            set
            {
                if (value && _data == null)
                    Update();
                else if (!value && !Frozen)
                    _data = null;
            }
        }

        public string GetAbsolutePath(bool bMustExist)
        {
            if (Frozen || RelativePath == null)
                return null;
            string stPath = Path.IsPathRooted(RelativePath) ? RelativePath : Path.Combine(ProjectFolder ?? string.Empty, RelativePath);
            return !bMustExist || File.Exists(stPath) ? stPath : null;
        }

        public string GetEditPath()
        {
            if (!Embedded)
                return GetAbsolutePath(false);
            if (_stEditPath == null)
            {
                string stFolder = Path.Combine(Path.GetTempPath(), "ExternalFiles", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(stFolder);
                _stEditPath = Path.Combine(stFolder, Path.GetFileName(RelativePath ?? "file"));
            }
            File.WriteAllBytes(_stEditPath, _data);
            return _stEditPath;
        }

        public byte[] GetPhysicalData() => _data;

        public long GetChecksum()
        {
            var crc = new PELTELOR.ElreVia.Compression.Checksums.Crc32();
            string stPath = _data == null ? GetAbsolutePath(true) : null;
            crc.Update(_data ?? (stPath != null ? File.ReadAllBytes(stPath) : new byte[0]));
            return crc.Value;
        }

        public bool NeedUpdate()
        {
            string stPath = GetAbsolutePath(true);
            return stPath != null && (_data == null || !File.ReadAllBytes(stPath).AsSpanEquals(_data));
        }

        /// <summary>A missing linked file leaves the embedded data as it was.</summary>
        public void Update()
        {
            string stPath = GetAbsolutePath(true);
            if (stPath == null)
            {
                if (_data == null)
                    throw new FileNotFoundException("The linked file is not there", GetAbsolutePath(false));
                return;
            }
            _data = File.ReadAllBytes(stPath);
            LastModification = File.GetLastWriteTime(stPath);
        }

        public void Freeze()
        {
            if (_data == null)
                Update();
            Frozen = true;
        }

        public object Clone() => MemberwiseClone();
    }

    internal static class ByteArrayExtensions
    {
        internal static bool AsSpanEquals(this byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }
    }
}
