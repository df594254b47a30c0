using System;
using System.Collections.Generic;
using System.IO;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The font files made for a download of the visualisation manager's application, each made once by the font
	/// download creator of the target's kind (written from its caller, VisuDownload, which hands every stream it
	/// takes on to the download and disposes the cache afterwards).
	/// </summary>
	internal class FontInfoStreamCache : IDisposable
	{
		private class FontFile
		{
			internal byte[] Content;
			internal string FileName;
			internal int RangeInfoNumber;
			internal int RangeNumber;
		}

		private readonly Dictionary<string, FontFile> _fontFiles = new Dictionary<string, FontFile>(StringComparer.OrdinalIgnoreCase);

		private int _nProjectHandle;
		private Guid _gdApplication;

		public void Initialize(int nProjectHandle, Guid gdApplication)
		{
			_nProjectHandle = nProjectHandle;
			_gdApplication = gdApplication;
		}

		/// <summary>
		/// A stream of the font's file as the creator of the type makes it (made once per font and creator), its
		/// name on the device, and which range info and range it holds; null where no creator of the type is there.
		/// </summary>
		public Stream GetFontStream(ISingleFontAndRangeInfo font, Guid creatorType, out string stFileName, out int nRangeInfoNumber, out int nRangeNumber)
		{
			string stKey = creatorType.ToString() + "|" + font.Fontname;
			FontFile fontFile;
			if (!_fontFiles.TryGetValue(stKey, out fontFile))
			{
				IFontDownloadDataCreator creator = APEnvironment.CreateFontDownloadCreator(creatorType);
				if (creator == null)
				{
					stFileName = string.Empty;
					nRangeInfoNumber = -1;
					nRangeNumber = -1;
					return null;
				}
				fontFile = new FontFile();
				using (Stream data = creator.CreateFontData(font, out fontFile.FileName, out fontFile.RangeInfoNumber, out fontFile.RangeNumber))
				{
					MemoryStream content = new MemoryStream();
					data.CopyTo(content);
					fontFile.Content = content.ToArray();
				}
				_fontFiles.Add(stKey, fontFile);
			}
			stFileName = fontFile.FileName;
			nRangeInfoNumber = fontFile.RangeInfoNumber;
			nRangeNumber = fontFile.RangeNumber;
			return new MemoryStream(fontFile.Content, false);
		}

		/// <summary>Forgets the font files made.</summary>
		public void Dispose()
		{
			_fontFiles.Clear();
		}
	}
}
