/*
 * Measures IEC text with a GDI font built from the given name, pixel height and style flags. It
 * reports the width of the widest line, the height of the last line and the number of lines. The
 * NUL-terminated input is split at CR LF, and each part is measured. A part wider than iMaxLength
 * is word-wrapped at spaces, and with a non-zero buffer size the wrap points are written back as
 * CR LF. The wrapper methods forward to MeasureStringApprox and copy the width and line count into
 * ShortWrapper objects.
 */
using PELTELOR.ElreVia.ConvertedIECCode;
using PELTELOR.ElreVia.VisuGenerated;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;



namespace PELTELOR.ElreVia.VisuElementImplementationExtensions
{
	public sealed class StringMeasurer : IStringApproxMeasurer2, IStringApproxMeasurer
	{
		/// <summary>
		/// Used both to split lines and to join wrapped lines, so every break in the output is CR
		/// LF.
		/// </summary>
		private const string LINE_BREAK_CHARACTER = "\r\n";

		private static readonly string[] LINE_BREAK_CHARACTERS = new string[] { LINE_BREAK_CHARACTER };

		/// <summary>
		/// A one-character string holding '\0', the IEC string terminator.
		/// </summary>
		private static readonly string NULL_CHAR = new char().ToString();

		#region IStringApproxMeasurer Members

		/// <summary>
		/// Measures only the text before the first NUL. An array without a NUL is returned
		/// unchanged, with width and height 0 and one line.
		/// </summary>
		public char[] MeasureStringApprox(short[] pabyCharWidths, char[] pbyString, bool xWstring, short iBufferSize, string sFontName, short iFontHeight, long dwFontFlags, short iMaxLength, out short sLength, out short sHeight, out short sCountLines, IGlobalContext globalContext)
		{
            char[] returnString = pbyString;

			sLength = 0;
			sHeight = 0;
			sCountLines = 0;
			if (pbyString != null)
			{

				// dwFontFlags is cast directly to FontStyle, and the height is taken in pixels.
				Font font = new Font(sFontName, iFontHeight, (FontStyle)(int)dwFontFlags, GraphicsUnit.Pixel);
				int length = 0;

				bool terminatedString = false;
				// Example: ['a','b','\0','x'] stops with length 2, and "ab" is measured.
				while (!terminatedString && length < pbyString.Length)
				{
					terminatedString = pbyString[length] == '\x0000';
					if (!terminatedString)
					{
						length++;
					}
				}

				if (terminatedString)
				{
					string stString = new string(pbyString, 0, length);
                    // A zero buffer size only measures; the returned text then keeps its original
                    // line breaks.
                    bool bInsertLineBreaks = (iBufferSize != 0);
					stString = MeasureString(stString, font, iMaxLength, bInsertLineBreaks, out sLength, out sHeight, out sCountLines);
                    returnString = ToIecCharArray(stString);
				}
			}

			// Reports at least one line even when nothing was measured.
			if (sCountLines == 0)
			{
				sCountLines = 1;
			}

            return returnString;
		}

		public void MeasureRepresentativeCharacters(short[] pabyCharWidths, IVisuStructClientData pCurrentClientData, IGlobalContext globalContext)
		{
		}

		#endregion

		#region IStringApproxMeasurer2 Members

		public void MeasureRepresentativeCharacters2(short[] pabyCharWidths, IVisuStructClientData pCurrentClientData, bool xWstring, IGlobalContext globalContext)
		{
		}


		public bool FinishMeasureRepresentativeCharacters(short[] pabyCharWidths, IVisuStructEvent pEvent, IGlobalContext globalContext)
		{
			return true;
		}


		public char[] MeasureStringApproximately(short[] pabyCharWidths, char[] pbyString, short iBufferSize, string sFontName, short iFontHeight, long dwFontFlags, short iMaxLength, ShortWrapper iLength, ShortWrapper iCountLines, IGlobalContext globalContext)
		{
			// Same as the 2 variant, with xWstring false.
			return MeasureStringApproximately2(pabyCharWidths, pbyString, false, iBufferSize, sFontName, iFontHeight, dwFontFlags, iMaxLength, iLength, iCountLines, globalContext);
		}

        public char[] MeasureStringApproximately2(short[] pabyCharWidths, char[] pbyString, bool xWstring, short iBufferSize, string sFontName, short iFontHeight, long dwFontFlags, short iMaxLength, ShortWrapper iLength, ShortWrapper iCountLines, IGlobalContext globalContext)
		{
			short sLength;
			short sHeight;
			short sCountLines;
			// The height is computed but not passed on; only the width and line count reach the
			// ShortWrapper objects.
			char[] pByte = MeasureStringApprox(pabyCharWidths, pbyString, xWstring, iBufferSize, sFontName, iFontHeight, dwFontFlags, iMaxLength, out sLength, out sHeight, out sCountLines, globalContext);
			iLength.value = sLength;
			iCountLines.value = sCountLines;
			return pByte;
		}
		#endregion

		/// <summary>
		/// The width is that of the widest part and the line count is the sum over all parts. The
		/// height ends as the last part's height, because each call overwrites sHeight.
		/// </summary>
		private string MeasureString(string stString, Font font, short iMaxLength, bool bInsertLineBreaks, out short sLength, out short sHeight, out short sCountLines)
		{
			string returnString = stString;

			sLength = 0;
			sCountLines = 0;
			sHeight = 0;
			// split input string into substrings at line break characters
			string[] lines = stString.Split(LINE_BREAK_CHARACTERS, int.MaxValue, StringSplitOptions.None);

			// measure every substring
			for (int i = 0; i < lines.Length; i++)
			{
				short iLength = 0;
				short countLines = 0;
				lines[i] = MeasureLine(lines[i], font, iMaxLength, bInsertLineBreaks, out iLength, out sHeight, out countLines);

				// sum up measured lines
				sCountLines += countLines; 
				// benötigte Breite des Textes = Breite des breitesten Textteiles
				sLength = Math.Max(iLength, sLength);
			}

			if (bInsertLineBreaks)
			{
				returnString = String.Join(LINE_BREAK_CHARACTER, lines);
			}

			return returnString;
		}

		/// <summary>
		/// Greedy word wrap: words are added while the measured width stays within iMaxLength. On
		/// overflow, the current text becomes a line and the word is tried again on a fresh line.
		/// </summary>
		private string MeasureLine(string stString, Font font, short iMaxLength, bool bInsertLineBreaks, out short sLength, out short sHeight, out short sCountLines)
		{
			string returnString = stString;

			sLength = 0;
			sCountLines = 0;
			sHeight = 0;
			Size textSize = TextRenderer.MeasureText(stString, font);
			if (textSize.Width > iMaxLength)	// single line string too long
			{
				// break text into substrings after each word break
				string[] words = stString.Split(new char[] { ' ' });

				List<string> lines = new List<string>();

				// currently fitting substring (summed up words) and its width
				string currentString = String.Empty;
				int iLength = 0;

				// calculate number of characters per line
				int length = 0;	// width of the substring measured last
				// Example with iMaxLength 100 and widths of 30 for "aa", 70 for "aa bb" and 110
				// for "aa bb cc": the third word overflows, so "aa bb" becomes line one and "cc"
				// (30) line two. The result is two lines with width 70.
				int w = 0;
				StringBuilder currentWord = new StringBuilder();
				for (; w < words.Length; w++) // die letzte gewonnene width bis zum Umbruch
				{
					if (0 < length)
					{
						currentWord.Append(" ");
					}
					currentWord.Append(words[w]);
					string s = currentWord.ToString();
					Size size = new Size(10, 20);
                    // This check uses NoPadding, so a line can fit here even though the padded
                    // measure of the whole line above exceeded iMaxLength.
                    size = TextRenderer.MeasureText(s, font, size, TextFormatFlags.NoPadding);
					textSize = size;
					sHeight = (short)textSize.Height;
					// A length of 0 means the line is still empty, so its first word is accepted
					// even when that word alone is too wide.
					if (textSize.Width <= iMaxLength || length == 0)
					{
						currentString = s;
						iLength = textSize.Width;
					}
					else
					{
						// insert line break after old substring
						if (bInsertLineBreaks)
						{
							lines.Add(currentString);
						}
						// another line needed
						sCountLines++;
						// A single word wider than iMaxLength is taken alone as a line above, so
						// it is never stepped back here with an empty current line.
						w--;

						// last substring becomes longest substring
						sLength = Math.Max(sLength, (short)iLength);

						// Zeroing the width sets length to 0 below, which marks the next line as
						// empty.
						textSize.Width = 0;
						currentWord = new StringBuilder();
 
					}
					// update length of currently longest substring
					length = textSize.Width;
				}
				// add not more fitting substring
				lines.Add(currentString);
				// Counts the last line, so a wrapped line always reports at least one.
				sCountLines++;	// another substring is taken into account

				// last substring still longer?
				sLength = Math.Max(sLength, (short)iLength);
				if (bInsertLineBreaks)
				{
					returnString = String.Join(LINE_BREAK_CHARACTER, lines);
				}
			}
			else
			{
				// calculated length fits
				sLength = (short)textSize.Width;
				sHeight = (short)textSize.Height;
				sCountLines = 1;
			}

			return returnString;
		}

		private static char[] ToIecCharArray(string stString)
		{
			stString = ToIecString(stString);
			return stString.ToCharArray();
		}

		/// <summary>
		/// Appends a NUL only when one is missing: "ab" becomes "ab\0", while a string that already
		/// ends in NUL is left unchanged.
		/// </summary>
		internal static string ToIecString(string stString)
		{
			if (!stString.EndsWith(NULL_CHAR, StringComparison.Ordinal))
			{
				stString += NULL_CHAR;
			}
			return stString;
		}
	}
}
