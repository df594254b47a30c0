/*
 * Declares the callbacks an alarm export settings view makes to its listener. There is one per
 * edited setting, plus a file selection request, access to the shared model, and a confirmation
 * that returns a bool to the caller.
 */
namespace PELTELOR.ElreVia.AlarmConfigurationEditors.DatabaseFileAlarmStorage.Export
{
	internal interface IAlarmStorageExportConfigViewListener
	{
		void Initialize();

		void ExportFileChanged(string stExportFile);
		void SelectExportFile();
		/// <summary>
		/// Both range bounds arrive as raw long values.
		/// </summary>
		void TimestampFromChanged(long lTimestamp);
		void TimestampToChanged(long lTimestamp);
		void SeparatorChanged(string stSeparator);

		void ExportAllChanged(bool bExportAll);
		void SortAscendingChanged(bool bSortAscending);

		void LanguageChanged(string stLanguage);

		void FormattedOutputChanged(bool bFormattedOutput);
		void RealFormatChanged(string stRealFormat);
		void DateFormatChanged(string stDateFormat);
		void TimeFormatChanged(string stTimeFormat);
		void LocalTimeChanged(bool bLocalTime);

		AlarmStorageExportConfigModel Model { get; }

		bool OkClicked();
	}
}
