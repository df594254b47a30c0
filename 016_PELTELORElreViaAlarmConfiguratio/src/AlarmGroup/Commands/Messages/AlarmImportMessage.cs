/*
 * Defines the messages that alarm import reports and the category they are grouped under.
 * AlarmImportFinalMessage sums up a run from two flags, and AlarmImportMessage carries one finding
 * with a row and column. ImportMessageCategory is one shared category instance. No message points
 * to a project, object or text position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands;
using PELTELOR.ElreVia.AlarmConfigurationEditors.Common;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands.Messages {
	internal sealed class AlarmImportFinalMessage : IMessage {

		bool							_bWarningFound;
		bool							_bErrorFound;

		internal AlarmImportFinalMessage(bool bWarningFound, bool bErrorFound) {
			_bWarningFound = bWarningFound;
			_bErrorFound = bErrorFound;
		}

		#region IMessage Members

		public int ProjectHandle {
			get { return -1; }
		}

		public Guid ObjectGuid {
			get { return Guid.Empty;; }
		}

		public long Position {
			get { return 0; }
		}

		public short PositionOffset {
			get { return 0; }
		}

		public short Length {
			get { return 0; }
		}

		/// <summary>
		/// An error outranks a warning: when both flags are set, the error text is returned.
		/// </summary>
		public string Text {
			get {
				if (_bErrorFound) {
					return Strings.ImportCompletedSuccessfully_Error;
				}

				if (_bWarningFound) {
					return Strings.ImportCompletedSuccessfully_Warning;
				}

				return Strings.ImportCompletedSuccessfully_Text;
			}
		}

		/// <summary>
		/// The summary is always reported as information, whatever the flags are.
		/// </summary>
		public Severity Severity {
			get {
				return Severity.Information;
			}
		}

		#endregion
	}

	internal sealed class AlarmImportMessage : IMessage {

		private string _stMessage;
		private Severity _eSeverity;
		private int _iRow;
		private int _iColumn;

		internal AlarmImportMessage(string stMessage, Severity eSeverity, int iRow, int iColumn) {
			_stMessage = stMessage;
			_eSeverity = eSeverity;
			_iRow = iRow + 1;			// + 1, because in csv there is the header, which is not reported.
			_iColumn = iColumn + 1;		// + 1, because the first token is 1, not 0, like user expects.
		}

		#region IMessage Members

		public int ProjectHandle {
			get { return -1; }
		}

		public Guid ObjectGuid {
			get { return Guid.Empty;; }
		}

		public long Position {
			get { return 0; }
		}

		public short PositionOffset {
			get { return 0; }
		}

		public short Length {
			get { return 0; }
		}

		/// <summary>
		/// The location is appended only for parts that are not negative. Example: iRow 4 and
		/// iColumn 2 are stored as 5 and 3, so the text ends with " (row label: 5, column label:
		/// 3)".
		/// </summary>
		public string Text {
			get {
				string stText = string.Empty;
				if (0 <= _iRow && 0 <= _iColumn) {
					stText = string.Format(" ({0}: {1}, {2}: {3})", Strings.ImportRow_Text, _iRow, Strings.ImportColumn_Text, _iColumn);
				} else if (0 <= _iRow) {
					stText = string.Format(" ({0}: {1})", Strings.ImportRow_Text, _iRow);
				} else if (0 <= _iColumn) {
					stText = string.Format(" ({0}: {1})", Strings.ImportColumn_Text, _iColumn);
				}
				return _stMessage + stText;
			}
		}

		public Severity Severity {
			get { return _eSeverity; }
		}

		#endregion
	}

	[TypeGuid("{049DCCAC-0942-4BEC-B29E-5E3296717BAD}")]
	internal sealed class ImportMessageCategory : IMessageCategory {

		/// <summary>
		/// The private constructor makes Singleton the only instance, so all callers share one
		/// category object.
		/// </summary>
		private ImportMessageCategory() {
		}

		internal static readonly IMessageCategory Singleton = new ImportMessageCategory();

		#region IMessageCategory Members

		/// <summary>
		/// The icon is fetched from the resource manager on each access.
		/// </summary>
		public Icon Icon {
			get { return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.AlarmConfigurationObjects.Resources.AlarmSmall.ico"); }
		}

		public string Text {
			get {
				return Strings.ImportMessageCategory;
			}
		}

		#endregion
	}
}
