/*
 * Exception for a failed visualization conversion whose Message is built from localized resource
 * text: a fixed headline, then the base message under a localized reason heading, then the inner
 * exception under a causing-exception heading.
 */
using System;
using PELTELOR.ElreVia.Core;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Is thrown if any exceptions occures during conversion from an older visu l m m version
	/// </summary>
	internal class ConversionFailedException : Exception
	{
		public ConversionFailedException()
		{
		}

		public ConversionFailedException(string stMsg) : base(stMsg)
		{
		}

		public ConversionFailedException(string stMsg, Exception exInner) : base(stMsg, exInner)
		{
		}

		public override string Message
		{
			get
			{
				string stMsg = APEnvironment.Engine.ResourceManager.GetString(typeof (Strings), "VisualizationConversionFailed");
				
				string stMsgOfBase = base.Message;
				if (stMsgOfBase != null && stMsgOfBase.Length > 0)
					stMsg +=
						"\n" + APEnvironment.Engine.ResourceManager.GetString(typeof (Strings), "Reason") + "\n" + stMsgOfBase;

				// The inner exception is joined by string concatenation, which calls its ToString,
				// so its type and stack trace appear as well as its message.
				if (InnerException != null)
					stMsg +=
						"\n" + APEnvironment.Engine.ResourceManager.GetString(typeof (Strings), "CausingException") + "\n" +
						InnerException;

				return stMsg;
			}
		}

	}
}
