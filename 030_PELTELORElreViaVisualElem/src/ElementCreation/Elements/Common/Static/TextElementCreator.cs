/*
 * Abstract base for text-bearing element creators that collects text, tooltip, alignments and font
 * and writes them in its SetVisualElementMembers override. Text values count as assigned when
 * non-null, and alignments when non-negative, with -1 as the unassigned default. A font can be
 * given either as a Font plus color or as a named style font; both go to the same font member, and
 * the style font is written second.
 */
using PELTELOR.ElreVia.VisualElementXml;

namespace PELTELOR.ElreVia.VisualElem.ElementCreation.Elements.Common.Static
{
    internal abstract class TextElementCreator : AbstractVisualElemCreator, ITextElementCreator2
    {
        #region private members

        private string _stText;
        private string _stTooltip;
        private System.Drawing.Font _font;
        private System.Drawing.Color _fontColor;
        private INamedStyleFont _styleColoredFont;

        private VisuEnumHorizontalAlignment _horizontalAlignment = (VisuEnumHorizontalAlignment)(-1);
        private VisuEnumVerticalAlignment _verticalAlignment = (VisuEnumVerticalAlignment)(-1);
        #endregion

        #region UnitTestCreator methods

		/// <summary>
		/// Setting Text or Tooltip to null has the same effect as never setting it, because the
		/// null check is the only assignment test.
		/// </summary>
		protected override void SetVisualElementMembers(GenericVisualElem genericVisualElem)
		{
            if (_stText != null)
			{
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticTexts.pstText", _stText);
			}
			if (_stTooltip != null)
			{
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_StaticTexts.pstToolTip", _stTooltip);
			}
            // Negative alignment values, including the -1 default, are skipped; others are written
            // by enum name.
            if (0 <= (int)_horizontalAlignment)
			{
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_pStaticTextProperties..HorizontalAlignment", _horizontalAlignment.ToString());
			}
            if (0 <= (int)_verticalAlignment)
			{
				AbstractVisualElemCreator.SetVisualElementMember(genericVisualElem, "m_pStaticTextProperties..VerticalAlignment", _verticalAlignment.ToString());
            }
            // The color is written only together with a non-null Font; a color passed with a null
            // font is ignored.
            if (_font != null)
            {
                System.Drawing.Font font = _font;
                System.Drawing.Color color = _fontColor;
                AbstractVisualElemCreator.SetFont(genericVisualElem, "m_pStaticTextProperties..Font", font, color);
            }
            if (_styleColoredFont != null)
            {
                INamedStyleFont font = _styleColoredFont;
                AbstractVisualElemCreator.SetFont(genericVisualElem, "m_pStaticTextProperties..Font", font);
            }
		}
		#endregion

		#region ITextElemCreator Members

		public string Text
		{
			get { throw new System.Exception( "Not yet implemented." ); }
			set { _stText = value; }
		}

		public string Tooltip
		{
			get { throw new System.Exception( "Not yet implemented." ); }
			set { _stTooltip = value; }
		}

		public VisuEnumHorizontalAlignment HorizontalAlignment
		{
			get { throw new System.Exception( "Not yet implemented." ); }
			set { _horizontalAlignment = value; }
		}

		public VisuEnumVerticalAlignment VerticalAlignment
		{
			get { throw new System.Exception( "Not yet implemented." ); }
			set { _verticalAlignment = value; }
		}

		#endregion

		#region ITextElementCreator2 Members

		public void SetFont( System.Drawing.Font font, System.Drawing.Color color )
		{
			_font = font;
			_fontColor = color;
        }

        /// <summary>
        /// Does not clear the Font from the other overload, so both can be held and written at
        /// once.
        /// </summary>
        public void SetFont(INamedStyleFont styleFont)
        {
            _styleColoredFont = styleFont;
        }

        #endregion
    }
}
