/*
 * Processes a download stream for a local and a target file name, reporting progress through the
 * callback and abortion through bAborted.
 */
using System.IO;
using PELTELOR.ElreVia.Core;
using System.Diagnostics.Contracts;

namespace PELTELOR.ElreVia.VisualObject.SyncDownload
{
	internal interface IVisuDownloadProcessor
	{
		bool ProcessStream(IProgressCallback cb, Stream downloadStream, string stLocalFileName, string stTargetFileName, out bool bAborted);
	}
}
