namespace PELTELOR.ElreVia.VisualObject {
	using System;
	using System.Collections;
	using System.IO;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.Windows.Forms;
	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.Core.Reflection;
	using PELTELOR.ElreVia.Utilities;
	using PELTELOR.ElreVia.Core.Messages;
	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.POUObject;
	using PELTELOR.ElreVia.Core.LanguageModel;
	using PELTELOR.ElreVia.DeviceObject;
	using PELTELOR.ElreVia.ImagePool;
	using PELTELOR.ElreVia.POUObject.CodeGeneration;
	using PELTELOR.ElreVia.LanguageModelUtilities;
	using PELTELOR.ElreVia.VisualElem;
	using PELTELOR.ElreVia.VisualObject.Settings;
	using PELTELOR.ElreVia.VisualObject.CodeGeneration;
	using PELTELOR.ElreVia.VisualObject.VisualEditorHelp;
	using PELTELOR.ElreVia.VisualObject.PELTELORWhisperConnectionInterface;
	using PELTELOR.ElreVia.TextDocument;
	using PELTELOR.ElreVia.ProjectInfoObject;
	using PELTELOR.ElreVia.VisualEditor;
	using PELTELOR.ElreVia.ApplicationObject;
	using PELTELOR.ElreVia.DeviceObject.ScriptSupport;
	using PELTELOR.ElreVia.Controls;
	using PELTELOR.ElreVia.LibManObject;
	using PELTELOR.ElreVia.TextList;
	using PELTELOR.ElreVia.VisualStyles;
	using PELTELOR.ElreVia.PlcLogicObject;
	using PELTELOR.ElreVia.VersionCompatibilityManager;
	using PELTELOR.ElreVia.LibManEditor;
	using PELTELOR.ElreVia.TraceConfigInterface;
	using PELTELOR.ElreVia.RepositoryElementsResolver;
	using PELTELOR.ElreVia.ExternalFileObject;

	[TypeGuid("{A7CCE5CD-EEC4-4B62-A86D-052812932673}")]
	public class VisualElemAdditionalCheck : IVisualElemAdditionalCheck
	{
		private VisualElem.IVisualElem _elem;
		private string _path1;
		private string _path2;
		private bool _bCheckPossible;
		private string _Checktype;
		private IVisualObject _visObj;

		//messages
		private const string LabelFormatCheck	= "LabelFormatCheck";
		
		public void Initialize(string CheckInformation, VisualElem.IVisualElem elem, IVisualObject visObj)
		{
			_elem = elem;
			_visObj = visObj;
			// CheckInformation is split on ';'. Field 0 is ignored, fields 1 and 2 are member
			// paths for the value and the format, and an optional field 3 names the check type.
			// Example: "x;Value;Format;LabelFormatCheck". With fewer than three fields Check
			// returns null.
			string[] CheckPaths = CheckInformation.Split(';');
			if(CheckPaths.Length >= 3)
			{
				_path1 = CheckPaths[1];
				_path2 = CheckPaths[2];
				// A fifth or later field leaves _Checktype null, which Check then treats as the
				// label format check.
				if(CheckPaths.Length == 4)
				{
					_Checktype = CheckPaths[3];
				}
				_bCheckPossible = true;
			}
			else
			{
				_bCheckPossible = false;
			}
		}


		public IMessage Check()
		{
			IMessage msg = null;
			if(!_bCheckPossible)
				return msg;

			// An empty or missing check type falls back to the label format check. Any other type
			// produces no message.
			if(string.IsNullOrEmpty(_Checktype) || (_Checktype.Equals(LabelFormatCheck)))
			{
				msg = DoLabelFormatCheck();
			}
			return msg;
		}

		/// <summary>
		/// Compares the number held at _path1 with the printf-style format at _path2. Returns null
		/// when the format can show the value, and a warning when it would drop fractional digits.
		/// </summary>
		private IMessage DoLabelFormatCheck()
		{
			IMessage result = null;
			PELTELOR.ElreVia.VisualElem.IVisualElemMember vmem;
			string sFormat;
			float fValue;
			bool bShowMsg = false;
			string decSep = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

			vmem = _elem.GetVisualElemMember(_path1);
			if(vmem == null) 
			{
				// A missing member is reported as an error, not as a warning, and the check stops
				// there.
				result = new VisualMessage(_visObj.MetaObject.ObjectGuid, _visObj.MetaObject.ProjectHandle, Strings.Warning_VisuElems_ValueFormat_Wrongdata, Severity.Error);
				return result;
			}

			if(vmem.Value is IConstantWithOptionalExpression)
			{
				IConstantWithOptionalExpression con = vmem.Value as IConstantWithOptionalExpression;
				// Explicit casts unbox, so the member value must be a boxed float. Any other boxed
				// type such as double or int throws InvalidCastException here.
				fValue = (float)con.Constant;
			}
			else
			{
				fValue = (float)vmem.Value;
			}
			vmem = null;
			vmem = _elem.GetVisualElemMember(_path2);
			if(vmem == null) 
			{
				result = new VisualMessage(_visObj.MetaObject.ObjectGuid, _visObj.MetaObject.ProjectHandle, Strings.Warning_VisuElems_ValueFormat_Wrongdata, Severity.Error);
				return result;
			}
			sFormat = (string)vmem.Value;

			// The fraction check runs only for values below 1. Values of 1 or more are never
			// flagged for "f" formats here.
			if(sFormat.Contains("f") && (sFormat.Length > 1))
			{
				if(fValue < 1)
				{
					// fValue.ToString() uses the current culture, so splitting on the current
					// decimal separator counts digits after it. Example: 0.125 gives "0" and
					// "125", so decAmount is 3. No separator gives decAmount of -1, which no
					// precision is below.
					string[] tmp1 = fValue.ToString().Split(new string[] { decSep }, StringSplitOptions.None);
					int decAmount = -1;
					if(tmp1.Length == 2)
						decAmount = (tmp1[1]).Length;
					string[] tmp2 = sFormat.Split('.');
					if((tmp2.Length >= 2) && (tmp2[1].Length > 0) && char.IsDigit(tmp2[1][0]))
					{
						// Only the first digit after the '.' is read, so "%.12f" is taken as
						// precision 1. A format such as "%f" with no '.' skips the check.
						int decAmount2 = Convert.ToInt32(tmp2[1].Substring(0,1));
						if(decAmount2 < decAmount)
							bShowMsg = true;
					}
				}
			}
			// Integer formats warn for any value below 1, including 0 and negatives, and for any
			// value whose text shows a fractional part.
			if(sFormat.Equals("%d") || sFormat.Equals("%i"))
			{
				if(fValue < 1)
					bShowMsg = true;
				else
				{
					string[] tmp1 = fValue.ToString().Split(new string[] { decSep }, StringSplitOptions.None);
					if(tmp1.Length == 2)
					{
						bShowMsg = true;
					}
				}
			}

			if(bShowMsg)
			{
				IVisualSourcePosition2 pos = APEnvironment.CreateVisualSourcePosition();
				Debug.Assert(pos != null, "pos != null");
				// The element number is set only when the element exposes an Id. Otherwise the
				// message carries a position with no element number. The Id is narrowed to short.
				if(_elem is IVisualElem6)
					pos.SetElementNumber((short)((IVisualElem6)_elem).Id);
				result = new VisualMessage(_visObj.MetaObject.ObjectGuid, _visObj.MetaObject.ProjectHandle, Strings.Warning_VisuElems_ValueFormatMismatch, Severity.Warning, 0, pos.Position);
			}
			
			return result;
		}
	}
}
