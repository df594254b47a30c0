/*
 * Describes one WebVisu script: the access path it was referenced by, the file object that
 * supplies its bytes, and a file name that starts as the last dot-separated segment of the path
 * plus .js and can be replaced later, for example to make names unique.
 */
using System;
using System.Diagnostics;
using PELTELOR.ElreVia.ExternalFileObject;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Holds the access path of a WebVisu script and the file object that provides its content.
	/// </summary>
	internal class WebvisuExtension
	{
        private string _accessPath;
        private string _fileName;
        private IExternalFileObject _fo;

        internal WebvisuExtension(string accessPath, IExternalFileObject fo)
		{
            Debug.Assert(!string.IsNullOrEmpty(accessPath), "string.IsNullOrEmpty(accessPath)");
            Debug.Assert(fo != null, "fo != null");
            Debug.Assert(fo.FileReference != null, "fo.FileReference != null");

            _accessPath = accessPath;
            _fo = fo;

            _fileName = DeriveFileName(_accessPath);
        }

        /// <summary>
        /// Example: Lib.Module.Chart becomes Chart.js, and a path with no dot becomes the whole
        /// path plus .js.
        /// </summary>
        private static string DeriveFileName(string accessPath)
        {
            Debug.Assert(!string.IsNullOrEmpty(accessPath), "!string.IsNullOrEmpty(accessPath)");

            string[] elements = accessPath.Split('.');

            Debug.Assert(elements.Length > 0, "objPath.Length > 0");
            return elements[elements.Length - 1] + ".js";
        }

        internal string FileName
        {
            get { return _fileName; }
            set
            {
                // Only checked in debug builds; release builds accept any value.
                Debug.Assert(!string.IsNullOrEmpty(value), "!string.IsNullOrEmpty(value)");
                _fileName = value;
            }

        }

		internal string AccessPath
		{
            get { return _accessPath; }
        }

		/// <summary>
		/// The physical data is fetched again on every access and never cached; this file reference
		/// can throw FileReferenceException, which CollectExtensions catches and reports as a
		/// warning.
		/// </summary>
		internal byte[] FileContent
		{
			get { return _fo.FileReference.GetPhysicalData(); }
		}
	}
}
