/*
 * Maps the element's background bitmap ID to and from a VisuEnumBackgroundImage value, where the
 * stored ID is a fixed prefix followed by the enum member's name. The constructor supplies the
 * prefix and a default image, and Fill may replace that default from an existing element.
 * SetVisualElementMembers always writes prefix plus name.
 */
using System;

using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal sealed class BackgroundImageElementCreatorHelper : ICreatorFillingFromElement
	{
		#region private members

		private string _stBimapPrefix;
		private VisuEnumBackgroundImage _eBackgroundImage;

		#endregion

		#region constructor
		internal BackgroundImageElementCreatorHelper(string stBimapPrefix, VisuEnumBackgroundImage eDefaultBackgroundImage)
		{
			_stBimapPrefix = stBimapPrefix;
			_eBackgroundImage = eDefaultBackgroundImage;
		}
		#endregion

		#region UnitTestCreator methods

		internal void SetVisualElementMembers(GenericVisualElem genericVisualElem)
		{
			AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_Background.m_stBitmapID", _stBimapPrefix + _eBackgroundImage.ToString());
		}

		#endregion

		#region IBackgroundImageElementCreator Members

		internal VisuEnumBackgroundImage BackgroundImage
		{
			get { return _eBackgroundImage; }
			set { _eBackgroundImage = value; }
		}

		#endregion

		#region ICreatorFillingFromElement Members

		public void Fill(GenericVisualElem elem)
		{
			bool bFound = false;
			string stBitmapId = AbstractVisualElemCreator.GetVisualElemStringMember2(elem, "m_Background.m_stBitmapID", out bFound);
			// The prefix test guards the Substring: with a 3-character prefix, Substring(3) keeps
			// everything after it as the enum name.
			if (bFound && !string.IsNullOrEmpty(stBitmapId) && stBitmapId.StartsWith(_stBimapPrefix))
			{
				string stEnum = stBitmapId.Substring(_stBimapPrefix.Length);
				try
				{
					// A suffix that names no member makes Enum.Parse throw; the empty catch keeps
					// the previous image instead.
					_eBackgroundImage = (VisuEnumBackgroundImage)Enum.Parse(typeof(VisuEnumBackgroundImage), stEnum);
				}
				catch (Exception)
				{
				}
			}
		}

		#endregion
	} // BackgroundImageElementCreatorHelper
}
