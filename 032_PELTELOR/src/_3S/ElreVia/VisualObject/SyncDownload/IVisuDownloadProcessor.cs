using System.IO;
using _3S.ElreVia.Core;
using System.Diagnostics.Contracts;

namespace _3S.ElreVia.VisualObject.SyncDownload
{
	internal interface IVisuDownloadProcessor
	{
		/// <summary>
		/// Processes one download stream from a local file to a target file. bAborted reports
		/// cancellation through the callback apart from the return value.
		/// </summary>
		bool ProcessStream(IProgressCallback cb, Stream downloadStream, string stLocalFileName, string stTargetFileName, out bool bAborted);
	}
}
