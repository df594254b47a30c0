/*
 * Keeps encoded images for one project and application, keyed by each source file's relative path,
 * and saves them as an uncompressed zip archive that sits next to the project file. On
 * construction an existing archive's index entry is read, and every entry gets a provider that
 * loads its bytes from the archive the first time they are asked for. GetRasterImage returns the
 * cached stream when the source checksum and the requested size both match; otherwise it renders
 * the image, stores the result in memory and marks the cache modified. Dispose rewrites the
 * archive only when something changed, writing every image entry first and the index entry last.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Drawing;
using System.Text;
using PELTELOR.ElreVia.Compression;
using PELTELOR.ElreVia.Compression.Zip;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.External;
using PELTELOR.ElreVia.ImagePool;

namespace PELTELOR.ElreVia.VisualObject
{
    internal class ConvertedImagesCache :
        IDisposable
    {
        /// <summary>
        /// Used both to read and to write the index, so the two always agree.
        /// </summary>
        private static readonly Encoding INDEX_ENCODING = 
            Encoding.UTF8;

        /// <summary>
        /// GetZipEntryName hex-encodes these characters, along with anything above 127.
        /// </summary>
        private static readonly Set<char> INVALID_PATH_CHARS =
            new Set<char>(Path.GetInvalidPathChars());

        /// <summary>
        /// One cache entry: the source checksum and requested size it was built for, plus a
        /// provider that hands out the encoded bytes.
        /// </summary>
        private class CachedImage
        {
            private readonly long _checksum;
            private readonly ImageSizeInfo? _sizeInfo;
            private IStreamProvider _streamProvider;

            internal CachedImage(long checksum, ImageSizeInfo? sizeInfo, IStreamProvider streamProvider)
            {
                Debug.Assert(streamProvider != null, "streamProvider != null");

                _checksum = checksum;
                _sizeInfo = sizeInfo;
                _streamProvider = streamProvider;
            }

            internal long Checksum { get { return _checksum; } }
            internal ImageSizeInfo? SizeInfo { get { return _sizeInfo; } }

            /// <summary>
            /// Matches only with an equal checksum and either no size on both sides, or equal
            /// Isotropic flags and equal Size values; for example, a stored 100x50 isotropic entry
            /// misses a 100x50 non-isotropic request, so that request renders again.
            /// </summary>
            internal bool IsMatching(long checksum, ImageSizeInfo? size)
            {
                return (_checksum == checksum
                        && _sizeInfo.HasValue == size.HasValue
                        && (!_sizeInfo.HasValue
                            || (_sizeInfo.Value.Isotropic == size.Value.Isotropic
                                && _sizeInfo.Value.Size.Equals(size.Value.Size))));
            }

            internal CloseOurselfsStreamWrapper GetStream()
            {
                return _streamProvider.GetStream();
            }
        }

        /// <summary>
        /// Holds a stream that GetRasterImage has just rendered; it returns the same instance every
        /// time.
        /// </summary>
        private class MemoryStreamProvider :
            IStreamProvider
        {
            private CloseOurselfsStreamWrapper _stream;

            internal MemoryStreamProvider(CloseOurselfsStreamWrapper stream)
            {
                Debug.Assert(stream != null, "stream != null");

                _stream = stream;
            }

            public CloseOurselfsStreamWrapper GetStream()
            {
                return _stream;
            }
        }

        /// <summary>
        /// Copies its zip entry into memory on the first GetStream call and returns that copy
        /// afterwards. The archive must still be open at that first call, which is why Dispose
        /// touches every entry before closing it.
        /// </summary>
        private class ZipbasedStreamProvider :
            IStreamProvider
        {
            private CloseOurselfsStreamWrapper _stream;
            private ZipFile _zip;
            private string _entryName;

            internal ZipbasedStreamProvider(ZipFile zip, string entryName)
            {
                Debug.Assert(zip != null, "zip != null");
                Debug.Assert(entryName != null, "entryName != null");

                _zip = zip;
                _entryName = entryName;
            }

            public CloseOurselfsStreamWrapper GetStream()
            {
                if (_stream == null)
                {
                    using (Stream stream = _zip.GetInputStream(_zip.GetEntry(_entryName)))
                    {
                        _stream = new CloseOurselfsStreamWrapper((int)stream.Length);
                        Utilities.CopyStream(stream, _stream);
                    }
                }

                return _stream;
            }
        }

        private interface IStreamProvider
        {
            CloseOurselfsStreamWrapper GetStream();
        }

        /// <summary>
        /// Close and Dispose do nothing here, so callers can dispose the stream they were handed
        /// while the cache keeps the same instance for later hits and for writing the archive;
        /// DoDispose is the only member that reaches the base Close.
        /// </summary>
        private class CloseOurselfsStreamWrapper :
            ChunkedMemoryStream
        {
            internal CloseOurselfsStreamWrapper() :
                base()
            {
            }

            internal CloseOurselfsStreamWrapper(int capacity) :
                base(capacity)
            { }

            protected override void Dispose(bool disposing)
            {
                // ignore this dispose, we do not want to be broken ;)
            }

            override public void Close()
            {
                // ... and ignore explicit Close() as well
            }

            public void DoDispose()
            {
                base.Close();
            }
        }

        /// <summary>
        /// Index entry inside the archive; Dispose writes it after all image entries.
        /// </summary>
        private const string INDEX_FILE = "CACHE.idx";
        /// <summary>
        /// The first index line must equal this exact string, or reading throws and the whole
        /// archive is thrown away.
        /// </summary>
        private const string VERSION2_INFO_GUID = "{ACB4D1EF-6800-40B9-8CB2-B6DFB9E0900E}";

        /// <summary>
        /// Paths that differ only in letter case share one entry, because the comparer is ordinal
        /// and ignores case.
        /// </summary>
        private Dictionary<string, CachedImage> _path2image = new Dictionary<string, CachedImage>(StringComparer.OrdinalIgnoreCase);

        private int _projectHandle;
        private Guid _applicationGuid;
        private ZipFile _cacheFile;
        private AuthFileStream _afsCacheStream;

        /// <summary>
        /// Set on every cache miss; Dispose rewrites the archive only when it is true.
        /// </summary>
        private bool _modified;

        internal ConvertedImagesCache(int projectHandle, Guid application)
        {
            _projectHandle = projectHandle;
            _applicationGuid = application;

            // Without an archive the cache starts empty and fills as images are requested.
            if (AuthFile.Exists(ZipFileName))
            {
                TryReadCache();
            }
        }

        internal static void DeleteCache(int projectHandle, Guid appGuid)
        {
            // Builds the same archive name an instance would use, so a cache can be deleted
            // without being loaded.
            string zipName = DeriveZipFilename(projectHandle, appGuid);

            if (AuthFile.Exists(zipName))
            {
                DeleteFile(zipName);
            }
        }

        /// <summary>
        /// Returns null when the pool item is not vector-based and bConvertRasterImage is false.
        /// Even then the old entry has already been removed and the cache marked modified, so the
        /// next Dispose writes the archive without it.
        /// </summary>
        internal Stream GetRasterImage(IFileReference fileRefSrcImage, IImagePoolItem3 imagePoolItem, ImageSizeInfo? size, ImageFormat format, bool bConvertRasterImage)
        {
            Debug.Assert(fileRefSrcImage != null, "fileRefSrcImage != null");
            Debug.Assert(imagePoolItem != null, "imagePoolItem != null");

            // The checksum is taken on every call, so a changed source file misses even when its
            // path is cached.
            long newChecksum = fileRefSrcImage.GetChecksum();

            CachedImage img;
            if (_path2image.TryGetValue(fileRefSrcImage.RelativePath, out img))
            {
                if (img.IsMatching(newChecksum, size))
                {
                    return img.GetStream();
                }
            }

            _modified = true;
            // The stale entry has to go first, because Dictionary.Add further down throws on a
            // duplicate key.
            _path2image.Remove(fileRefSrcImage.RelativePath);

            using (IImageInfoVectorBased vectorImage = imagePoolItem.CreateImageInfo() as IImageInfoVectorBased)
            {
                if (vectorImage == null && !bConvertRasterImage)
                {
                    return null;
                }

                CloseOurselfsStreamWrapper stream = new CloseOurselfsStreamWrapper();
                if (vectorImage == null)
                {
                    // A raster item reuses the image the pool already holds, and only the BMP
                    // format goes through the 24-bit conversion.
                    Image image = imagePoolItem.ImageInfo.Image;
                    if (format == ImageFormat.Bmp)
                    {
                        using (Bitmap bmpImage = ApplyBmpFallbackTransparency(image))
                        {
                            SaveAsBitmap24Bit(bmpImage, stream);
                        }
                    }
                }
                else
                {
                    // With a requested size the vector image is rendered to that size; without one
                    // it is rendered at its own intrinsic size.
                    using (Image tempImage = size.HasValue ? RenderSizeImage(vectorImage, size.Value) : vectorImage.RenderIntriniscSize())
                    {
                        if (format == ImageFormat.Bmp)
                        {
                            using (Bitmap bmpImage = ApplyBmpFallbackTransparency(tempImage))
                            {
                                SaveAsBitmap24Bit(bmpImage, stream);
                            }
                        }
                        else
                        {
                            tempImage.Save(stream, format);
                        }
                    }
                }
          
                // The stored stream is the same instance returned below, so the next hit gives
                // back exactly these bytes.
                _path2image.Add(fileRefSrcImage.RelativePath, new CachedImage(newChecksum, size, new MemoryStreamProvider(stream)));

                return stream;
            }
        }

        /// <summary>
        /// Returns the first installed encoder whose MIME type is image/bmp, or null when there is
        /// none.
        /// </summary>
        private static ImageCodecInfo GetBmpEncoder()
        {
            foreach (ImageCodecInfo codecInfo in ImageCodecInfo.GetImageEncoders())
            {
                if (codecInfo.MimeType == "image/bmp")
                {
                    return codecInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Saves the image to destination as a Bitmap in 24 bit color depth.
        /// </summary>
        private void SaveAsBitmap24Bit(Bitmap bmp, Stream destination)
        {
            Debug.Assert(bmp != null, "bmp != null");
            Debug.Assert(destination != null, "destination != null");

            // When no BMP encoder is found the bitmap is saved with default settings and no 24-bit
            // colour-depth parameter.
            ImageCodecInfo bmpEncoder = GetBmpEncoder();
            if (bmpEncoder == null)
            {
                Debug.WriteLine("Creating 24 bit Images not possible because Encoder was not found");
                bmp.Save(destination, ImageFormat.Bmp);
            }
            else
            {
                EncoderParameter encoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.ColorDepth, 24);
                EncoderParameters encoderParameters = new EncoderParameters(1);
                encoderParameters.Param[0] = encoderParameter;

                bmp.Save(destination, bmpEncoder, encoderParameters);
            }
        }

        /// <summary>
        /// Returns a new Bitmap with a transparency fallback color to incompatible browsers applied.
        /// </summary>
        private Bitmap ApplyBmpFallbackTransparency(Image tempImage)
        {
            // Works on a copy, so the caller's image is left unchanged.
            using (Bitmap copyImage = new Bitmap(tempImage, tempImage.Size))
            {
                for (int i = 0; i < tempImage.Width; i++)
                {
                    for (int j = 0; j < tempImage.Height; j++)
                    {
                        // A 24-bit bitmap has no alpha channel, so pixels with alpha below 128 get
                        // the opaque fallback colour; alpha 127 is replaced and alpha 128 is kept.
                        if (copyImage.GetPixel(i, j).A < 128)
                        {
                            copyImage.SetPixel(i, j, Color.FromArgb(128, 0, 255));
                        }
                    }
                }

                // The caller owns and disposes the returned bitmap, while the working copy is
                // disposed when the using block ends.
                Bitmap newBmp = new Bitmap(tempImage.Width, copyImage.Height, PixelFormat.Format24bppRgb);
                using (Graphics graphics = Graphics.FromImage(newBmp))
                {
                    graphics.DrawImageUnscaled(copyImage, 0, 0);
                }
                return newBmp;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // With nothing changed the archive on disk is still valid, so only the open handles
            // are closed.
            if (!_modified)
            {
                if (_cacheFile != null)
                {
                    _cacheFile.Close();
                }

                if (_afsCacheStream != null)
                {
                    _afsCacheStream.Close();
                }
                return;
            }

            // Loads every archive-backed entry into memory before the archive is closed and the
            // same file is truncated below.
            foreach (KeyValuePair<string, CachedImage> pair in _path2image)
            {
                pair.Value.GetStream();
            }

            if (_cacheFile != null)
            {
                _cacheFile.Close();
            }

            if (_afsCacheStream != null)
            {
                _afsCacheStream.Close();
            }

            using (AuthFileStream zipFile = AuthFile.Open(ZipFileName, FileMode.Create, FileAccess.Write))
            {
                using (ZipOutputStream zipStream = new ZipOutputStream(zipFile))
                {
                    // Level 0 stores entries without compression.
                    zipStream.SetLevel(0); // No compression at the moment

                    foreach (KeyValuePair<string, CachedImage> pair in _path2image)
                    {
                        zipStream.PutNextEntry(new ZipEntry(GetZipEntryName(pair.Key)));

                        Stream s = pair.Value.GetStream();
                        // The stream may be sitting at its end after a save or an earlier copy, so
                        // it is rewound; once copied, its memory is released with DoDispose.
                        s.Position = 0;
                        Utilities.CopyStream(s, zipStream);
                        ((CloseOurselfsStreamWrapper)s).DoDispose();
                    }

                    // The index goes last, after all image entries have been written.
                    zipStream.PutNextEntry(new ZipEntry(INDEX_FILE));
                    SaveCacheIndex(zipStream);
                }
            }
        }

        #endregion

        /// <summary>
        /// An isotropic size renders with PreserveRatio; otherwise the image is spread to the exact
        /// size.
        /// </summary>
        private static Image RenderSizeImage(IImageInfoVectorBased vectorImage, ImageSizeInfo sizeInfo)
        {
            Debug.Assert(vectorImage != null, "vectorImage != null");

            return vectorImage.RenderImage(
                sizeInfo.Size,
                sizeInfo.Isotropic
                    ? ImageScalingMode.PreserveRatio
                    : ImageScalingMode.Spread);
        }

        /// <summary>
        /// Drops the project file's extension, appends an underscore and the GUID as 32 hex digits
        /// without hyphens, then adds the imgcache extension; for example dir\Plant.project becomes
        /// dir\Plant_ followed by the GUID digits and .imgcache.
        /// </summary>
        private static string DeriveZipFilename(int projectHandle, Guid appGuid)
        {
            return Path.ChangeExtension(
                Path.ChangeExtension(
                APEnvironment.Engine.Projects.GetProjectByHandle(projectHandle).Path, null)
                + "_" + appGuid.ToString("N"), "imgcache");
        }

        /// <summary>
        /// Every exception is swallowed; a file left behind is simply treated as a cache again next
        /// time.
        /// </summary>
        private static void DeleteFile(string path)
        {
            try
            {
                AuthFile.Delete(path);
            }
            catch
            {
                // it's not important if we can't delete the file.
                // it's supposed to be a cache only.
            }
        }

        /// <summary>
        /// Any failure while opening the archive or parsing the index closes the handles, drops any
        /// entries added so far and deletes the file, so the cache starts empty and is rebuilt.
        /// </summary>
        private void TryReadCache()
        {
            try
            {
                _afsCacheStream = AuthFile.OpenRead(ZipFileName);
                _cacheFile = new ZipFile(_afsCacheStream);
                ReadCacheIndex();
            }
            catch
            {
                // it's not important if we could not read the index. In
                // this case we just regenerate the content.
                if (_cacheFile != null)
                {
                    _cacheFile.Close();
                }

                if (_afsCacheStream != null)
                {
                    _afsCacheStream.Close();
                }

                _path2image.Clear();
                DeleteFile(ZipFileName);
            }
        }

        /// <summary>
        /// After the marker line, each index line holds tab-separated path, checksum, width, height
        /// and isotropic flag, for example a path, 12345, 100, 50, True. Missing fields, parse
        /// errors or duplicate paths throw, and TryReadCache catches the exception. An index with
        /// no lines at all yields an empty cache and no error.
        /// </summary>
        private void ReadCacheIndex()
        {
            // must exist, because index.idx needs always present in cache
            ZipEntry idxEntry = _cacheFile.GetEntry(INDEX_FILE);

            using (StreamReader reader = new StreamReader(_cacheFile.GetInputStream(idxEntry), INDEX_ENCODING))
            {
                string line;
                int lineCounter = 0;

                while ((line = reader.ReadLine()) != null)
                {
                    // Throwing here routes a wrong or missing marker into TryReadCache's discard
                    // path.
                    if (lineCounter == 0 && VERSION2_INFO_GUID != line)
                    {
                        throw new ZipException();
                    }
                    ++lineCounter;
                    if (lineCounter == 1)
                    {
                        continue;
                    }

                    string[] components = line.Split('\t');

                    string path = components[0];
                    long checksum = long.Parse(components[1]);
                    string width = components[2];
                    string height = components[3];
                    string isotropic = components[4];

                    ImageSizeInfo? size = null;
                    // A size is built only when all three fields are present; if any of them reads
                    // null, the entry has no size.
                    if (width != "null" && height != "null" && isotropic != "null") {
                        size = new ImageSizeInfo(new Size(int.Parse(width), int.Parse(height)), bool.Parse(isotropic));
                    }
                    // Nothing is read from the archive yet; the provider loads the bytes on first
                    // use.
                    _path2image.Add(path, new CachedImage(checksum, size, new ZipbasedStreamProvider(_cacheFile, GetZipEntryName(path))));
                }
            }
        }

        /// <summary>
        /// Writes the format ReadCacheIndex expects: the marker line, then one line per entry, with
        /// null in all three size fields when there is no size. Booleans come out as True or False,
        /// which bool.Parse reads back.
        /// </summary>
        private void SaveCacheIndex(Stream stream)
        {
            Debug.Assert(stream != null, "stream != null");

            using (StreamWriter writer = new StreamWriter(stream, INDEX_ENCODING))
            {
                writer.WriteLine(VERSION2_INFO_GUID);

                foreach (KeyValuePair<string, CachedImage> pair in _path2image)
                {
                    string width = "null", height = "null", isotropic = "null";
                    ImageSizeInfo? size = pair.Value.SizeInfo;

                    if (size != null)
                    {
                        width = size.Value.Size.Width.ToString();
                        height = size.Value.Size.Height.ToString();
                        isotropic = size.Value.Isotropic.ToString();
                    }

                    writer.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}", pair.Key, pair.Value.Checksum, width, height, isotropic);
                }
            }
        }

        /// <summary>
        /// Keeps ASCII characters that are valid in paths, including directory separators, and
        /// replaces every other character with its code in uppercase hex, with no padding or
        /// delimiter; for example, a character with code 252 becomes FC.
        /// </summary>
        private string GetZipEntryName(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            StringBuilder sb = new StringBuilder(path.Length);

            foreach (char c in path.ToCharArray())
            {
                int charValue = (int)c;

                if (INVALID_PATH_CHARS.Contains(c) || charValue > 127)
                {
                    sb.AppendFormat("{0:X}", charValue);
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Recomputed on every access by looking the project up through its handle.
        /// </summary>
        private string ZipFileName
        {
            get { return DeriveZipFilename(_projectHandle, _applicationGuid); }
        }
    }

    /// <summary>
    /// The target size plus a flag that selects ratio-preserving rendering; both take part in cache
    /// matching and are written to the index.
    /// </summary>
    struct ImageSizeInfo
    {
        public ImageSizeInfo(Size size, bool isotropic)
        {
            _size = size;
            _isotropic = isotropic;
        }

        internal Size Size { get { return _size; } }
        internal bool Isotropic { get { return _isotropic; } }

        private Size _size;
        private bool _isotropic;
    }
}
