using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PELTELOR.ElreVia.Core.Commands;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands
{
	/// <summary>
	/// Base of the alarm export and import commands: the CSV delimiter, the token written for values that could not
	/// be had, and the last file used.
	/// </summary>
	internal abstract class AbstractAlarmsCommand : IStandardCommand
	{
		internal const string DELIMITER = "\t";
		internal const string ERROR_TOKEN = "???";

		public abstract string Name { get; }
		public abstract string Description { get; }
		public abstract Icon SmallIcon { get; }
		public abstract string[] BatchCommand { get; }
		public abstract bool IsVisible(bool bContextMenu);
		public abstract void ExecuteBatch(string[] arguments);

		public string ToolTipText => Description;
		public Icon LargeIcon => SmallIcon;
		public Guid Category => Guid.Empty;
		public bool Enabled => true;
		public string[] CreateBatchArguments() => new string[0];
		public void AddedToUI() { }
		public void RemovedFromUI() { }

		internal static string GetLastFilePath(string stKey)
		{
			object value = APEnvironment.OptionStorage[stKey];
			return value as string;
		}

		internal static void SetLastFilePath(string stKey, string stPath)
		{
			APEnvironment.OptionStorage[stKey] = stPath;
		}

		/// <summary>Whether the text can stand as a full file path at all.</summary>
		internal static bool IsSyntacticallyValidPath(string stPath)
		{
			if (string.IsNullOrEmpty(stPath))
				return false;
			try
			{
				return Path.IsPathRooted(stPath) && Path.GetFileName(stPath).Length > 0;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}
	}

	/// <summary>
	/// The columns of the alarm CSV file. An additional message n (2 to 8) is AddMsg1Default + n - 2.
	/// </summary>
	internal enum EExportColumns
	{
		ID = 0,
		ObservationType = 1,
		Details = 2,
		Deactivation = 3,
		Class = 4,
		Message = 5,
		MinPendingTime = 6,
		Latch1 = 7,
		Latch2 = 8,
		Latch3 = 9,
		Latch4 = 10,
		Latch5 = 11,
		Latch6 = 12,
		Latch7 = 13,
		Latch8 = 14,
		HigherPrioAlarm = 15,
		Undefined = 16,
		Unknown = 17,
		AddMsg1Default = 19,
		AddMsg2Default = 20,
		AddMsg3Default = 21,
		AddMsg4Default = 22,
		AddMsg5Default = 23,
		AddMsg6Default = 24,
		AddMsg7Default = 25
	}

	internal interface IExportColumn
	{
		EExportColumns ColumnType { get; }
		string ColumnHeader { get; }
		object Data { get; }
	}

	/// <summary>Which message (1 is the alarm's own message) in which language ("" for the default text).</summary>
	internal sealed class MessageSpecification
	{
		internal MessageSpecification(int iWhichMessage, string stLanguage)
		{
			WhichMessage = iWhichMessage;
			Language = stLanguage;
		}

		internal int WhichMessage { get; }
		internal string Language { get; }
	}

	/// <summary>
	/// The columns of an additional message must have its default text first, then its languages.
	/// </summary>
	internal sealed class MessageColumnOrderCheck
	{
		private int _iDefaultPosition = -1;
		private bool _bLanguageBeforeDefault;

		internal MessageColumnOrderCheck(int iWhichMessage)
		{
			WhichMessage = iWhichMessage;
		}

		internal int WhichMessage { get; }

		internal int DefaultLanguagePosition => _iDefaultPosition;

		internal void SetDefaultLanguagePosition(int iPosition)
		{
			_iDefaultPosition = iPosition;
		}

		internal void SetLanguagePosition(int iPosition)
		{
			if (_iDefaultPosition < 0 || iPosition < _iDefaultPosition)
				_bLanguageBeforeDefault = true;
		}

		internal bool IsValid => _iDefaultPosition >= 0 && !_bLanguageBeforeDefault;
	}

	/// <summary>
	/// Makes the column descriptions of the CSV header.
	/// </summary>
	internal sealed class ExportColumnFactory
	{
		internal static readonly ExportColumnFactory Instance = new ExportColumnFactory();

		internal IExportColumn CreateInstance(EExportColumns eType) => new ExportColumns.SimpleExportColumn(eType);

		/// <summary>Details column iIndex (1 to 6) of the observation type.</summary>
		internal IExportColumn CreateInstance(int iIndex) => new ExportColumns.DetailsSectionExportColumn(iIndex);

		internal IExportColumn CreateInstance(int iWhichMessage, string stLanguage) => new ExportColumns.MessageExportColumn(iWhichMessage, stLanguage);

		/// <summary>The column a header names; an empty header is undefined, an unknown one is kept as Unknown.</summary>
		internal IExportColumn CreateInstance(string stHeader, int iCountDetails)
		{
			if (string.IsNullOrEmpty(stHeader))
				return new ExportColumns.UndefinedExportColumn(stHeader);
			for (int i = 1; i <= iCountDetails; i++)
				if (stHeader == EExportColumns.Details.ToString() + i)
					return CreateInstance(i);
			string stType = stHeader;
			string stLanguage = MessageExportColumnLanguage(ref stType);
			EExportColumns eType;
			if (Enum.TryParse(stType, out eType) && Enum.IsDefined(typeof(EExportColumns), eType) && !char.IsDigit(stType[0]))
			{
				if (eType == EExportColumns.Message)
					return CreateInstance(1, stLanguage ?? string.Empty);
				if (EExportColumns.AddMsg1Default <= eType && eType <= EExportColumns.AddMsg7Default)
					return CreateInstance(2 + eType - EExportColumns.AddMsg1Default, stLanguage ?? string.Empty);
				if (stLanguage == null && eType != EExportColumns.Details && eType != EExportColumns.Undefined && eType != EExportColumns.Unknown)
					return CreateInstance(eType);
			}
			return new UnknownExportColumn(stHeader);
		}

		/// <summary>Splits "Message_de" into "Message" and "de"; null when there is no language.</summary>
		private static string MessageExportColumnLanguage(ref string stHeader)
		{
			int iSeparator = stHeader.IndexOf('_');
			if (iSeparator < 0)
				return null;
			string stLanguage = stHeader.Substring(iSeparator + 1);
			stHeader = stHeader.Substring(0, iSeparator);
			return stLanguage;
		}

		private sealed class UnknownExportColumn : IExportColumn
		{
			private readonly string _stHeader;

			internal UnknownExportColumn(string stHeader)
			{
				_stHeader = stHeader;
			}

			public EExportColumns ColumnType => EExportColumns.Unknown;
			public string ColumnHeader => _stHeader;
			public object Data => _stHeader;
		}
	}
}
