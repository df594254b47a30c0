using System;
using System.Text;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	///  Implements MessageCategory class for VisualizationConversion category
	/// </summary>
	[TypeGuid("{43B2A435-15ED-43D5-9569-9D75337E96EE}")]
	public class VisualObjectConversionMessageCategory : IMessageCategory
	{
		/// <summary>
		/// Static instance of VisualObjectConversionMessageCategory class.
		/// </summary>
		public static VisualObjectConversionMessageCategory Singleton = new VisualObjectConversionMessageCategory();

		#region IMessageCategory Members

		/// <summary>
		/// Text displayed as category's name.
		/// </summary>
		public string Text
		{
			get { return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "VisualObjectConversionMessageCategory_Text"); }
		}

		/// <summary>
		/// Text displayed as category's icon.
		/// </summary>
		public System.Drawing.Icon Icon
		{
			// No icon is given for this category.
			get { return null; }
		}
		#endregion
	}

	/// <summary>
	/// Shared fields for visualization conversion and client messages. Position, offset and length
	/// are always 0, because the messages point at a whole object rather than a place in text.
	/// </summary>
	public abstract class VisualObjectConversionMessageBase
	{
		private string _stMsg;
		private int _iProjectHandle;
		private Guid _objGuid;
		/// <summary>
		/// Error unless a severity is passed; the client error and conversion done messages pass one.
		/// </summary>
		private Severity _severity = Severity.Error;
		protected VisualObjectConversionMessageBase(string stMsg, int iProj, Guid objGuid)
		{
			// The message text is required; null throws, while an empty string is accepted.
			if (stMsg == null)
				throw new ArgumentNullException("stMsg");
			_stMsg = stMsg;
			_iProjectHandle = iProj;
			_objGuid = objGuid;

		}
		protected VisualObjectConversionMessageBase(string stMsg, int iProj, Guid objGuid, Severity severity)
		{
			if (stMsg == null)
				throw new ArgumentNullException("stMsg");
			_stMsg = stMsg;
			_iProjectHandle = iProj;
			_objGuid = objGuid;
			_severity = severity;
		}

		/// <summary>
		/// See IMessage.ProjectHandle.
		/// </summary>
		public int ProjectHandle
		{
			get { return _iProjectHandle; }
		}


		/// <summary>
		/// See IMessage.ObjectGuid.
		/// </summary>
		public Guid ObjectGuid
		{
			get { return _objGuid; }
		}

		/// <summary>
		/// See IMessage.Position.
		/// </summary>
		public long Position
		{
			get { return 0; }
		}
		/// <summary>
		/// See IMessage.PositionOffset
		/// </summary>
		public short PositionOffset
		{
			get { return 0; }
		}

		/// <summary>
		/// See IMessage.Length
		/// </summary>
		public short Length
		{
			get { return 0; }
		}

		/// <summary>
		/// See IMessage.Text
		/// </summary>
		public string Text
		{
			get { return _stMsg; }
		}

		/// <summary>
		/// See IMessage.Severity.
		/// </summary>
		public Severity Severity
		{
			get { return _severity; }
		}
	}

	/// <summary>
	/// Messages that occured during conversion
	/// </summary>
	public class VisualObjectConversionFailedMessage : VisualObjectConversionMessageBase, IMessage
	{
		public VisualObjectConversionFailedMessage(string stMsg, int iProjHandle, Guid objGuid) : base(stMsg, iProjHandle, objGuid)
		{
		}
	}

	/// <summary>
	/// Reports a finished conversion with Information severity.
	/// </summary>
	public class VisualObjectConversionDoneMessage : VisualObjectConversionMessageBase, IMessage
	{
		public VisualObjectConversionDoneMessage(string stMsg, int iProjHandle, Guid objGuid)
			: base(stMsg, iProjHandle, objGuid, Severity.Information)
		{
		}
	}

	/// <summary>
	/// Messages that can occured after download
	/// </summary>
	public class VisualObjectClientErrorMessage : VisualObjectConversionMessageBase, IMessage
	{
		/// <summary>
		/// The only message type that lets the caller choose the severity.
		/// </summary>
		public VisualObjectClientErrorMessage(string stMsg, int iProjHandle, Guid objGuid, Severity severity)
			: base(stMsg, iProjHandle, objGuid, severity)
		{
		}
	}
}
