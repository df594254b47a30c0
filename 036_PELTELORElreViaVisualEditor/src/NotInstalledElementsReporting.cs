namespace PELTELOR.ElreVia.VisualEditor
{
	using System;
	using System.Collections;
	using PELTELOR.ElreVia.Core.Messages;
	using PELTELOR.ElreVia.Core;

	/// <summary>
	/// Used to report a missing visu element only once per position
	/// </summary>
	internal class NotInstalledElementsReporting
	{
		//ElementName -> Empty
		private Hashtable _ht = new Hashtable();

		/// <summary>
		/// Prevents repeating messages.
		/// </summary>
		/// <param name="stName">Name of the element.</param>
		/// <param name="nProjectHandle">Project handle.</param>
		/// <param name="gdObject">The object being reported for.</param> 
		public void ReportMissing(string stName, int nProjectHandle, Guid gdObject, Severity severity)
		{
			// Keyed by element name only. Project, object and severity are not part of the key, so
			// only the first report for a name is shown. A null name makes Hashtable throw.
			if (!_ht.Contains(stName))
			{
				_ht.Add(stName, null);
			
					string stMsgText = string.Format(Strings.ElementNotInstalled_Pattern, stName);

					APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(
						severity,
						stMsgText,
						gdObject,
						nProjectHandle));
			}
		}
	}
}
