using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Redundancy;

using CodeBase.Messages;

using CodeObject;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.Verifications.ImproperRedundantAllocations
{
	internal static class ContentMaker
	{
		public const string ColumnSeparator = " |";


		public static int GetLineLength(int[] columnLengths)
		{
			return System.Linq.Enumerable.Sum(columnLengths) + (columnLengths.Length - 1) * ColumnSeparator.Length;
		}


		public static int[] GetColumnLengths(string[] tuple)
		{
			return GetColumnLengths(tuple, null);
		}

		public static int[] GetColumnLengths(string[][] rows, int[]? minimumColumnLengths)
		{
			var rowCount = rows.Length;
			var lengths = minimumColumnLengths != null ?
				System.Linq.Enumerable.ToArray(minimumColumnLengths) :
				null;

			foreach (var row in rows)
			{
				lengths = GetColumnLengths(row, lengths);
			}

			return lengths!;
		}

		public static string MakeHorizontalSeparator(char c, int length)
		{
			return new string(c, length);
		}

		public static string MakeHeadSeparator(int[] columnLengths)
		{
			return MakeLine(
				System.Linq.Enumerable.Select(columnLengths, s => new string('-', s)),
				columnLengths);
		}

		public static string MakeLine(System.Collections.Generic.IEnumerable<string> tuple, System.Collections.Generic.IEnumerable<int> columnLengths)
		{
			var values = System.Linq.Enumerable.Zip(
				tuple,
				columnLengths,
				(v, s) => v.PadRight(s));
			return string.Join(ColumnSeparator, values);
		}

		private static int[] GetColumnLengths(string[] tuple, int[]? minimumColumnLengths)
		{
			var columnCount = tuple.Length;
			var lengths = new int[columnCount];
			minimumColumnLengths = minimumColumnLengths ?? new int[columnCount];

			for (int i = 0; i < columnCount; i++)
			{
				lengths[i] = Math.Max(minimumColumnLengths[i], tuple[i].Length);
			}

			return lengths;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCode()]
	[System.Runtime.CompilerServices.CompilerGenerated()]
	internal class Strings
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal Strings()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					var temp = new System.Resources.ResourceManager("Evsatro.DiagramEditor.Verifications.ImproperRedundantAllocations.Strings", typeof(Strings).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture!;
			}
			set
			{
				resourceCulture = value!;
			}
		}

		internal static string ErrorMessage => ResourceManager.GetString("ErrorMessage", resourceCulture)!;

		internal static string LoginAborted => ResourceManager.GetString("LoginAborted", resourceCulture)!;

		internal static string SaveReportFileFilter => ResourceManager.GetString("SaveReportFileFilter", resourceCulture)!;

		internal static string SaveReportFileName => ResourceManager.GetString("SaveReportFileName", resourceCulture)!;

		internal static string SaveReportFileTitle => ResourceManager.GetString("SaveReportFileTitle", resourceCulture)!;
	}

	[TypeGuid("{BF9C15F4-B723-4125-AD37-D945B2AF9DE5}")]
	[SystemInterface("ImproperRedundantAllocationVerifier")]
	internal class ImproperRedundantAllocationVerifier
	{
		private class Message : IMessage3
		{
			public int ProjectHandle { get; set; }

			public Guid ObjectGuid { get; set; }

			public string Text { get; set; } = null!;

			public short PositionOffset { get; set; }

			public Severity Severity { get; set; } = Severity.Error;
			public short Length { get; set; }
			public long Position { get; set; } = -1;
			public Color FontColor { get; set; } = Color.Black;
			public MessageDetailsHandler? DetailsHandler { get; set; }
			public object? DetailsHandlerData { get; set; }
		}

		private class MemoryLayout
		{
			public MemoryLayout(ISignature signature, int firstIndex)
			{
				Signature = signature;
				FirstIndex = firstIndex;
			}

			public ISignature Signature { get; }
			public int FirstIndex { get; }
			public int LastIndex { get; set; }


			public MemoryReport CreateReport(Variable[] allVariables)
			{
				var signature = Signature;
				var variables = SelectVariables(allVariables);
				return new MemoryReport(signature, variables);
			}

			private Variable[] SelectVariables(Variable[] variables)
			{
				var length = LastIndex - FirstIndex + 1;
				var selection = new Variable[length];
				Array.Copy(variables, FirstIndex, selection, 0, length);
				return selection;
			}
		}

		private class MemoryReport
		{
			public MemoryReport(ISignature signature, Variable[] variables)
			{
				Signature = signature;
				Variables = variables;
			}
			public ISignature Signature { get; }
			public Variable[] Variables { get; }
		}

		private class Variable
		{
			public Variable(ISignature signature, string name, int area, int offset)
			{
				Signature = signature;
				Name = name;
				Area = area;
				Offset = offset;
			}

			public ISignature Signature { get; }

			public int SignatureId => Signature.Id;
			public string SignatureName => Signature.OrgName;
			public string Name { get; }
			public int Area { get; }
			public int Offset { get; }

			public override string ToString()
			{
				return $"{SignatureName}.{Name} ({Area}, {Offset:X})";
			}
		}

		public ImproperRedundantAllocationVerifier()
		{
			AP.Deps.EventMgr.AfterGenerateCode += OnAfterGenerateCode;
		}

		private static ILanguageModelManager20 LanguageModelMgr => (ILanguageModelManager20)AP.Deps.LanguageModelMgr;

		private static IWinFormWrapper FrameForm => AP.Deps.FrameForm;

		private static void OnAfterGenerateCode(object? sender, CompileEventArgs e)
		{
			VerifyRedundantAreas(e.ApplicationGuid);
		}

		private static void VerifyRedundantAreas(Guid applicationGuid)
		{
			var application = CodeObject.Stubber.ToStub(AP.PrimaryProject, applicationGuid);
			var redundancyObject = CodeObject.MetaObjectStubExtension.To<IRedundancyObject>(CodeObject.Finder.GetApplicationChildFrom<IRedundancyObject>(application), false);

			if (redundancyObject is null)
			{
				return;
			}

			var compileContext = LanguageModelMgr.GetCompileContext(applicationGuid);

			var redundantMemoryReports = VerifyRedundantAreasHasImproperAllocatedVariables(compileContext, redundancyObject);
			if (redundantMemoryReports.Length > 0)
			{
				NotifyError(application.ProjectHandle, application.ObjectGuid, redundantMemoryReports);
			}
		}

		private static MemoryReport[] VerifyRedundantAreasHasImproperAllocatedVariables(ICompileContext compileCtx, IRedundancyObject redundancyObj)
		{
			var allVariables = GetVariables(compileCtx.AllSignatures);
			var memoryLayoutsById = BuildMemoryLayoutsbyIds(allVariables);
			var signatures =
				from objectGuid in redundancyObj.OrderedRegisteredAreas
				select (objectGuid, sign: compileCtx.GetSignature(objectGuid)) into a
				where a.sign != null
				select a.sign.Id;

			var reports = BuildMemoryReports(signatures, memoryLayoutsById, allVariables).
				Where(HasImproperAllocatedVariables).
				ToArray();
			return reports;
		}

		private static IEnumerable<MemoryReport> BuildMemoryReports(IEnumerable<int> redundantSignatureIds, IDictionary<int, MemoryLayout> memoryLayoutsById, Variable[] variables)
		{
			foreach (var signatureId in redundantSignatureIds)
			{
				if (memoryLayoutsById.TryGetValue(signatureId, out var layout))
				{
					var report = layout.CreateReport(variables);
					yield return report;
				}
			}
		}

		private static bool IsLoggedIn(Guid applicationGuid)
		{
			var app = AP.Deps.OnlineMgr.GetApplication(applicationGuid);
			return app?.IsLoggedIn ?? false;
		}

		private static void NotifyError(int projectHandle, Guid applicationGuid, MemoryReport[] memoryReports)
		{
			if (IsLoggedIn(applicationGuid))
			{
				throw new InvalidOperationException(Strings.LoginAborted);
			}

			NotifyError(projectHandle, memoryReports);
		}
		private static void NotifyError(int projectHandle, MemoryReport[] memoryReports)
		{
			var messageText = Strings.ErrorMessage;
			var message = new Message
			{
				ProjectHandle = projectHandle,
				ObjectGuid = Guid.Empty,
				Text = messageText,
				DetailsHandler = new MessageDetailsHandler(HandleMessageDetails),
				DetailsHandlerData = memoryReports
			};

			CompilationMessageStore.AddMessage(message);
		}

		private static bool HasImproperAllocatedVariables(MemoryReport memoryReport)
		{
			var expectedSignatureId = memoryReport.Signature.Id;
			return memoryReport.Variables.Any(v => IsImproperAllocated(expectedSignatureId, v));
		}

		private static bool IsImproperAllocated(int expectedSignatureId, Variable variable)
		{
			return expectedSignatureId != variable.SignatureId;
		}

		private static Variable[] GetVariables(IEnumerable<ISignature> signatures)
		{
			var variables =
				from sign in signatures
				where IsNotHiddenAttribute(sign)
				from var in sign.All
				select (sign, var) into a
				let loc = a.var.DataLocation
				where loc != null
				where Fixing.SubsequentAttribute.UnOrderedSignatureHelper.IsAnalyzableVariable(a.var)
				orderby loc.Area, loc.Offset
				select new Variable(a.sign, a.var.OrgName, loc.Area, loc.Offset);

			return RemoveAlias(variables).ToArray();
		}

		private static bool IsNotHiddenAttribute(ISignature signature)
		{
			if (signature.POUType == Operator.Function && signature.HasAttribute("implicit_init_function"))
			{
				return false;
			}

			return true;
		}

		private static IEnumerable<Variable> RemoveAlias(IEnumerable<Variable> variables)
		{
			Variable? previousVariable = null;
			foreach (var variable in variables)
			{
				if (variable.Signature.Name == "GLOBAL__INIT")
				{
					if (previousVariable != null)
					{
						yield return previousVariable;
					}
					previousVariable = null;
				}

				else if (previousVariable is null)
				{
					previousVariable = variable;
				}

				else
				{
					if (IsAlias(variable))
					{
						if (previousVariable.SignatureName.Contains("__"))
						{
							yield return variable;
						}
						else
						{
							yield return previousVariable;
							previousVariable = null;
							continue;
						}
					}
					else
					{
						yield return previousVariable;
					}
					previousVariable = variable;
				}
			}
			if (previousVariable != null)
			{
				yield return previousVariable;
			}

			bool IsAlias(Variable variable)
			{
				return variable.Area == previousVariable.Area && variable.Offset == previousVariable.Offset;
			}
		}

		private static Dictionary<int, MemoryLayout> BuildMemoryLayoutsbyIds(Variable[] variables)
		{
			var layoutsById = new Dictionary<int, MemoryLayout>();
			var length = variables.Length;
			for (int i = 0; i < length; i++)
			{
				var v = variables[i];
				var id = v.SignatureId;
				if (!layoutsById.TryGetValue(id, out var layout))
				{
					layout = new MemoryLayout(v.Signature, i);
					layoutsById.Add(v.SignatureId, layout);
				}
				layout.LastIndex = i;
			}

			return layoutsById;
		}

		private static void HandleMessageDetails(IMessage message, object data)
		{
			using var dlg = CreateSaveReportDialog();
			if (dlg.ShowDialog(FrameForm) != DialogResult.OK)
			{
				return;
			}

			var reportContents = ((MemoryReport[])data).SelectMany(MakeMemoryReportContents);

			var reportFilename = dlg.FileName;
			System.IO.File.WriteAllLines(reportFilename, reportContents);

			System.Diagnostics.Process.Start(reportFilename);
		}

		private static SaveFileDialog CreateSaveReportDialog()
		{
			return new SaveFileDialog
			{
				FileName = Strings.SaveReportFileName,
				Filter = Strings.SaveReportFileFilter,
				Title = Strings.SaveReportFileTitle,
				OverwritePrompt = true,
			};
		}

		private static IEnumerable<string> MakeMemoryReportContents(MemoryReport memoryReport)
		{
			var emptyLine = string.Empty;

			var signature = memoryReport.Signature;
			var signatureName = signature.OrgName;
			var signatureType = signature.POUType == Operator.Program ? "Program" : "GVL";
			var objectIdentificationLine = $"> Name: {signatureName} ({signatureType})";

			string[] columnNames = { "Address", "Improper Allocation", "Variable" };
			var table = GetTable(memoryReport);

			var columnLengths = ContentMaker.GetColumnLengths(columnNames);

			var lengths = ContentMaker.GetColumnLengths(table, columnLengths);
			var tableLineLength = ContentMaker.GetLineLength(lengths);

			var headerLength = Math.Max(tableLineLength, objectIdentificationLine.Length);

			yield return ContentMaker.MakeHorizontalSeparator('=', headerLength);
			yield return objectIdentificationLine;
			yield return emptyLine;

			yield return ContentMaker.MakeHorizontalSeparator('-', tableLineLength);
			yield return ContentMaker.MakeLine(columnNames, lengths);
			yield return ContentMaker.MakeHeadSeparator(lengths);
			foreach (var row in table)
			{
				yield return ContentMaker.MakeLine(row, lengths);
			}
		}

		private static T[] ToArray<T>(int length, IEnumerable<T> source)
		{
			var values = new T[length];
			var index = 0;
			foreach (var value in source.ToArray())
			{
				values[index++] = value;
			}
			return values;
		}

		private static string[][] GetTable(MemoryReport memoryReport)
		{
			var addressTuples = memoryReport.
					Variables.
					Select(GetAddressTuple);

			var count = memoryReport.Variables.Length;

			var tuples = ToArray(count, addressTuples);

			var addressLengths = ContentMaker.GetColumnLengths(tuples, null);
			var signatureId = memoryReport.Signature.Id;
			var tableRows = Enumerable.Zip(tuples, memoryReport.Variables, (addressTuple, variable) =>
			{
				var addressColumn = $"{addressTuple[0].PadLeft(addressLengths[0])} : 0x{addressTuple[1].PadLeft(addressLengths[1], '0')} - {addressTuple[2].PadLeft(addressLengths[2])}";
				var improperAllocatedColumn = IsImproperAllocated(signatureId, variable) ? "Yes" : "No";
				var variableColumn = $"{variable.SignatureName}.{variable.Name}";

				return new[]
				{
					addressColumn,
					improperAllocatedColumn,
					variableColumn,
				};
			});

			return ToArray(count, tableRows);

			string[] GetAddressTuple(Variable variable)
			{
				return new[]
				{
					$"{variable.Area}",
					$"{variable.Offset:X}",
					$"{variable.Offset}",
				};
			}
		}
	}
}
