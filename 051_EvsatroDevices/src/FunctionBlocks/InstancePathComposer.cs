/*
 * Expands one variable of a signature into all the instance paths it occupies, each ending in a
 * dot so that a member name can be appended. The caller passes the parent paths reached so far,
 * and an empty array starts from the signature's name. An array variable gives one path per
 * element, with its bounds evaluated in the context of the signature's application. Every variable
 * suffix is then appended to every parent path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.LanguageModelUtilities;

namespace Evsatro.Devices.FunctionBlocks
{
	/// <summary>
	/// Handles instance paths, so that we can add indexes for variables which are arrays.
	/// </summary>
	public class InstancePathComposer
	{
		private readonly IVariable _variable;
		private readonly ISignature _signature;

		/// <summary>
		/// Initializes a new instance of the <see cref="InstancePathComposer"/> class.
		/// </summary>
		/// <param name="signature">Signature of variable.</param>
		/// <param name="variable">The variable.</param>
		public InstancePathComposer(ISignature signature, IVariable variable)
		{
			_signature = signature;
			this._variable = variable;
		}

		/// <summary>
		/// Gets all instance paths. Evaluates all indexes, if last variable/instance is an array.
		/// </summary>
		/// <param name="completeParentPath">Complete path so far from global variable lists to parent of variable.</param>
		/// <returns>Returns all instance paths as list.</returns>
		public string[] GetInstancePaths(string[] completeParentPath)
		{
			bool isInstanceArray = this._variable.Type.Class.Equals(TypeClass.Array);
			var instancePaths = new List<string>();

			// For example, no parent paths and a signature named GVL give the single root "GVL.".
			completeParentPath = completeParentPath.Length > 0 ? completeParentPath : new[] { this._signature.OrgName + "." };

			if (isInstanceArray)
			{
				var metaObjectStub = CodeObject.Stubber.ToStub(AP.PrimaryProject, this._signature.ObjectGuid);

				// If the signature has no stub in the primary project, the evaluator gets an empty
				// application guid.
				IArrayDimensionEvaluator arrayDimensionEvaluator = CodeBase.Helper.LanguageModelUtilitiesHelper.CreateArrayDimensionEvaluator(metaObjectStub != null ? CodeObject.Finder.GetApplicationFrom(metaObjectStub).ObjectGuid : System.Guid.Empty, this._signature.ObjectGuid);
				// For example, ARRAY[1..2] named fbs under "GVL." gives "GVL.fbs[1]." and
				// "GVL.fbs[2].".
				foreach (string index in GetArrayIndexes((this._variable.Type as IArrayType).Dimensions, arrayDimensionEvaluator))
				{
					instancePaths.Add(this._variable.OrgName + "[" + index + "]" + ".");
				}
			}
			else
			{
				instancePaths.Add(this._variable.OrgName + ".");
			}

			return CompletePaths(completeParentPath, instancePaths);
		}

		private static string[] CompletePaths(string[] completeParentPath, List<string> paths)
		{
			var instancePaths = new List<string>();
			foreach (var parentPath in completeParentPath)
			{
				// Results are grouped by parent: all suffixes for the first parent, then all for
				// the next. The total count is the number of parents times the number of suffixes.
				var newPaths = paths.Aggregate(new List<string>(), (newPaths, path) =>
				{
					path = parentPath + path;
					newPaths.Add(path);
					return newPaths;
				});

				instancePaths.AddRange(newPaths);
			}

			return instancePaths.ToArray();
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
		private static string[] GetArrayIndexes(IArrayDimension[] dimensions, IArrayDimensionEvaluator arrayDimensionEvaluator)
		{
			var allDimensionIndexes = new List<List<string>>();

			foreach (var arrayDim in dimensions)
			{
				// The evaluator resolves each dimension's bounds. The loop counter is a long, so
				// the loop still ends when maxIndex equals int.MaxValue.
				arrayDimensionEvaluator.EvaluateArrayDimension(arrayDim, out int minIndex, out int maxIndex);
				var indexes = new List<string>();

				for (long index = minIndex; index <= maxIndex; index++)
				{
					indexes.Add(index.ToString());
				}

				allDimensionIndexes.Add(indexes);
			}

			return GetIndexesCombinations(allDimensionIndexes).ToArray();
		}

		private static List<string> GetIndexesCombinations(List<List<string>> allDimensionIndexes)
		{
			var indexCombinations = new List<string>();

			// Builds the cartesian product in dimension order, with the last dimension varying
			// fastest. For example, [0..1, 0..2] gives "0,0", "0,1", "0,2", "1,0", "1,1" and
			// "1,2".
			foreach (var indexes in allDimensionIndexes)
			{
				if (indexCombinations.Count == 0)
				{
					indexCombinations.AddRange(indexes);
				}
				else
				{
					var updatedCombinations = new List<string>();

					foreach (var curCombination in indexCombinations)
					{
						foreach (var dim in indexes)
						{
							// Indexes are joined with commas, giving the multi-dimensional
							// subscript form a[i,j].
							updatedCombinations.Add(curCombination + "," + dim);
						}
					}

					indexCombinations = updatedCombinations;
				}
			}

			return indexCombinations;
		}
	}
}
