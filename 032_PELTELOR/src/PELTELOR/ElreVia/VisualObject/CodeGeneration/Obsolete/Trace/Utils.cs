using System;
using System.Drawing;
using System.Globalization;
using System.Diagnostics;
using System.Windows.Forms;

using PELTELOR.ElreVia.Core.Object;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete.Trace
{
   /// <summary>
   /// Provides common utility functions for visual trace framework.
   /// </summary>
   internal static class Utils
   {
      /// <summary>
      /// Returns flags of a font style.
      /// </summary>
      /// <param name="style">Font style</param>
      /// <returns>Font flags</returns>
      internal static ushort GetFontFlags(FontStyle style)
      {
         // Bit layout: 1 = italic, 2 = bold, 4 = underline, 8 = strikeout. For example, bold and
         // underline give 0x0006. Regular gives 0. Both overloads must keep this same layout.
         ushort wFlags = 0;
         if ((style & FontStyle.Italic) != 0)
            wFlags |= 0x0001;
         if ((style & FontStyle.Bold) != 0)
            wFlags |= 0x0002;
         if ((style & FontStyle.Underline) != 0)
            wFlags |= 0x0004;
         if ((style & FontStyle.Strikeout) != 0)
            wFlags |= 0x0008;
         return wFlags;
      }

      /// <summary>
      /// Returns flags of a font.
      /// </summary>
      /// <param name="font">Font</param>
      /// <returns>Font flags</returns>
      internal static ushort GetFontFlags(Font font)
      {
         ushort wFlags = 0;
         if (font.Italic)
            wFlags |= 0x0001;
         if (font.Bold)
            wFlags |= 0x0002;
         if (font.Underline)
            wFlags |= 0x0004;
         if (font.Strikeout)
            wFlags |= 0x0008;
         return wFlags;
      }

      /// <summary>
      /// Convert float value to a IEC string literal using locale invariant decimal separator.
      /// </summary>
      /// <param name="fValue">Float value to convert</param>
      internal static string FloatToIecStringLiteral(float fValue)
      {
         // Using the invariant culture makes the decimal separator always a dot, whatever the
         // user's locale, so 1.5f gives "1.5" and not "1,5".
         return fValue.ToString(CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// Convert double value to a IEC string literal using locale invariant decimal separator.
      /// </summary>
      /// <param name="dValue">Double value to convert</param>
      internal static string DoubleToIecStringLiteral(double dValue)
      {
         return dValue.ToString(CultureInfo.InvariantCulture);
      }
   }
}
