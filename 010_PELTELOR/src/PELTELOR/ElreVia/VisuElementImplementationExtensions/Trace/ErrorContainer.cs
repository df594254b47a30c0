/*
 * Gathers up to five trace error conditions, set through the internal setters, and hands them out
 * as localized message strings. GetErrorCount2 rebuilds the message array from the current flags
 * and strings each time it runs. GetFirstError and GetNextError then walk that array with a
 * cursor. Iteration reads only the count computed by the most recent count call, so a count method
 * has to run after the flags change and before iterating.
 */
using PELTELOR.ElreVia.VisuInterfaceExtensions.Trace;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
	internal sealed class ErrorContainer : IErrorContainer2
	{		
		/// <summary>
		/// Five slots, one for each condition checked in GetErrorCount2, so the array cannot
		/// overflow even when all are set.
		/// </summary>
		private string[] _stErrors = new string[COUNT_MANAGED_ERRORS];
		private bool _bMoreVariablesInTraceThanConfigured;
		/// <summary>
		/// A non-empty value both raises the error and is inserted into its message; null or empty
		/// means no error.
		/// </summary>
		private string _sPacketToRestore;
		private bool _bEmptyFilenameLoad;
		/// <summary>
		/// A non-empty value raises the error and is inserted into its message; null or empty means
		/// no error.
		/// </summary>
		private string _stInvalidFilenameLoad;
		private bool _bLoadTraceFailed;
		
		private const int COUNT_MANAGED_ERRORS = 5;
		/// <summary>
		/// Anzahl der vorhandenen Fehler
		/// </summary>
		private short _sErrorCount;
		/// <summary>
		/// Hilfsvariable für HAS_NEXT_ERROR-Routinen()
		/// </summary>
		private short _sCount; // Setzen zu Beginn von GetFirstError
		
		
		internal void SetLoadTraceFailed (bool bLoadTraceFailed)
		{
			_bLoadTraceFailed = bLoadTraceFailed;
		}

		internal void SetEmptyFilenameLoad (bool bEmptyFilenameLoad)
		{
			_bEmptyFilenameLoad = bEmptyFilenameLoad;
		}
		
		internal void SetInvalidFilenameLoad  (string stInvalidFilenameLoad)
		{
			_stInvalidFilenameLoad = stInvalidFilenameLoad;
		}
		
		internal void SetMoreVariablesInTraceThanConfigured (bool bMoreVariablesInTraceThanConfigured)
		{
			_bMoreVariablesInTraceThanConfigured = bMoreVariablesInTraceThanConfigured;
		}
		
		internal void SetPacketToRestore (string sPacketToRestore)
		{
			_sPacketToRestore = sPacketToRestore;
		}
		
		public short GetErrorCount (PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			// Passes a null checker; GetErrorCount2 does not use that argument.
			return GetErrorCount2(null, globalContext);
		}

		public string GetFirstError (PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			// Resets the cursor so iteration restarts at the first message.
			_sCount = 0;
			return GetNextError(globalContext);
		}

		public string GetNextError (PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			// Past the last message this returns string.Empty rather than null, which callers can
			// use as the end marker.
			if (_sCount < _sErrorCount)
				return _stErrors[_sCount++];
			else
				return string.Empty;
		}
		
		
		/// <summary>
		/// Fixed order: too many variables, packet to restore, load failed, empty filename, invalid
		/// filename. Example: with only load failed and an invalid name "x" set, the count is 2,
		/// slot 0 holds the load-failed text and slot 1 the formatted text for "x". Slots beyond
		/// the count keep older strings, but GetNextError cannot reach them.
		/// </summary>
		public short GetErrorCount2(IErrorChecker itfErrorChecker, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			// Zustand von STERROR auffrischen
			_sErrorCount = 0;
			
			// liegen zu viele Variablen im Trace?
			if (_bMoreVariablesInTraceThanConfigured)
			{
				_stErrors[_sErrorCount] = StringsVisuElementImplementationExtensions.TraceTooManyVariables_Error;
				++_sErrorCount;
			}
			
			// Wurde ein Irrelevantes Paket gefunden, das Restored werden sollte
			if (!string.IsNullOrEmpty(_sPacketToRestore))
			{
				_stErrors[_sErrorCount] = string.Format (System.Globalization.CultureInfo.CurrentCulture, StringsVisuElementImplementationExtensions.TraceIrrelevantPacket_Error, _sPacketToRestore);
				++_sErrorCount;
			}

			// konnte der Trace nicht geladen werden?
			if (_bLoadTraceFailed)
			{
				_stErrors[_sErrorCount] = StringsVisuElementImplementationExtensions.TraceLoadFailed_Error;
				++_sErrorCount;
			}
			
			// wurde ein leerer Dateiname übergeben
			if (_bEmptyFilenameLoad)
			{
				_stErrors[_sErrorCount] = StringsVisuElementImplementationExtensions.TraceEmptyFilenameLoad_Error;
				++_sErrorCount;
			}
			
			// wurde ein ungültiger Dateiname übergeben
			if (!string.IsNullOrEmpty(_stInvalidFilenameLoad))
			{
				_stErrors[_sErrorCount] = string.Format (System.Globalization.CultureInfo.CurrentCulture, StringsVisuElementImplementationExtensions.TraceInvalidFilenameLoad_Error, _stInvalidFilenameLoad);
				++_sErrorCount;
			}
			return _sErrorCount;
		}
						
	}
}
