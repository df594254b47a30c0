using System;
using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.VisualObject {
	/// <summary>
	/// Instances of this type wrap compilation messages to give insight about messages occuring
	/// when parsing a visualization interface.
	/// </summary>
	public class VisualInterfaceErrorMessage : IVisualInterfaceErrorMessage {
		string _stMessage;
		long _lSourcePosition;
		Severity _severity;

		bool _bUseMessageId;
		uint _uiMessageId;
		string _stMessagePrefix;

		/// <summary>
		/// Creates a new message.
		/// </summary>
		/// <param name="stMessage">The message's text. Must not be null.</param>
		/// <param name="lSourcePos">The message's source position.</param>
		/// <param name="severity">The message's severity.</param>
		public VisualInterfaceErrorMessage(string stMessage, long lSourcePos, Severity severity) {
			// Null text is rejected, so Message never returns null.
			if (stMessage == null) {
				throw new ArgumentNullException("stMessage");
			}

			this._stMessage = stMessage;
			this._lSourcePosition = lSourcePos;
			this._severity = severity;

			// Without an ID, MessageId and MessagePrefix keep their default values; check
			// UseMessageId before reading them.
			this._bUseMessageId = false;
		}

		/// <summary>
		/// Creates a new message.
		/// </summary>
		/// <param name="stMessage">The message's text. Must not be null.</param>
		/// <param name="lSourcePos">The message's source position.</param>
		/// <param name="severity">The message's severity.</param>
		/// <param name="uiMessageId">A message ID. !!!Must match the given prefix!!!</param>
		/// <param name="stMessagePrefix">A message prefix (e.g. '#', '!')</param>
		public VisualInterfaceErrorMessage(string stMessage, long lSourcePos, Severity severity,
		                                   uint uiMessageId, string stMessagePrefix) {
			// The prefix is not checked and may be null; the ID and prefix are kept as given.
			if (stMessage == null) {
				throw new ArgumentNullException("stMessage");
			}

			this._stMessage = stMessage;
			this._lSourcePosition = lSourcePos;
			this._severity = severity;

			this._bUseMessageId = true;
			this._uiMessageId = uiMessageId;
			this._stMessagePrefix = stMessagePrefix;
		}
		#region IVisualInterfaceErrorMessage Members

		/// <summary>
		/// Gets the source position of the message.
		/// </summary>
		public long SourcePosition {
			get {
				return _lSourcePosition;
			}
		}

		/// <summary>
		/// Gets the message's text.
		/// </summary>
		public string Message {
			get {
				return _stMessage;
			}
		}

		/// <summary>
		/// Gets the message's severity.
		/// </summary>
		public Severity Severity {
			get {
				return _severity;
			}
		}

		#endregion
		/// <summary>
		/// True only for messages created with the ID and prefix overload.
		/// </summary>
		internal bool UseMessageId {
			get { return _bUseMessageId; }
		}

		internal uint MessageId {
			get { return _uiMessageId; }
		}

		internal string MessagePrefix {
			get { return _stMessagePrefix; }
		}
	}
}
