/*
 * Keeps a per-user boolean UnicodeStrings option under a fixed subkey of the current-user option
 * root.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using PELTELOR.ElreVia.Core.Object;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.Core;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete.Trace
{
   internal static class OptionHelper
   {
      #region --- UnicodeStrings ---

      private const string UNICODE_STRINGS = "UnicodeStrings";

      internal static bool UnicodeStrings
      {
         get
         {
            bool bRetVal = false;
            // A missing or non-boolean stored value reads as false, so the option defaults to off
            // until it is written.
            if (OptionKey.HasValue(UNICODE_STRINGS, typeof(bool)))
            {
               bRetVal = (bool)OptionKey[UNICODE_STRINGS];
            }
            return bRetVal;
         }
         set
         {
            OptionKey[UNICODE_STRINGS] = value;
         }
      }
      #endregion

      #region --- private ---
      private static IOptionKey OptionKey
      {
         get
         {
            // CreateSubKey runs on every get, so each read and each write of UnicodeStrings
            // resolves the subkey afresh.
            return APEnvironment.OptionStorage.GetRootKey(OptionRoot.CurrentUser).CreateSubKey(SUB_KEY);
         }
      }

      private const string SUB_KEY = "{246001F4-279D-43AC-B241-948EB31120E1}";
      #endregion
   }
}
