using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.UniqueReferences;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualObject.Refactoring
{
	/// <summary>
	/// Refactoring support for <see cref="VisualManagerObject"/>.
	/// </summary>
	[TypeGuid("{2FF50071-6F05-4BF3-A94C-27C8E7B9D6D8}")]
	public class VisualManagerObjectRefactoringSupport : AbstractRefactoringSupport, ISupportExternalRefactoring
	{
		#region ISupportExternalRefactoring methods

		/// <summary>
		/// Determines whether this kind of operation is supported for the specified object type.
		/// </summary>
		/// <param name="operation">The operation.</param>
		/// <param name="objectType">Type of the object.</param>
		/// <param name="embeddedObjectTypes">In case of an embedded object of another object, this argument specifies the full hierarchy of embedded objects.</param>
		/// <returns>
		/// 	<c>true</c> if this kind of operation is supported, otherwise <c>false</c>
		/// </returns>
		public bool Supports(Type operation, Type objectType, Type[] embeddedObjectTypes)
		{
			// Only top-level visual manager objects are supported; any embedded hierarchy returns
			// false.
			if (typeof(VisualManagerObject).IsAssignableFrom(objectType))
			{
				if (embeddedObjectTypes == null || embeddedObjectTypes.Length == 0)
				{
					return typeof(IRefactoringRenameSignatureOperation).IsAssignableFrom(operation) ||
						typeof(IRefactoringRenameVariableOperation).IsAssignableFrom(operation) ||
						typeof(IRefactoringRemoveVariableOperation).IsAssignableFrom(operation) ||
						typeof(IRefactoringAddVariableOperation).IsAssignableFrom(operation) ||
						typeof(IRefactoringRenameLanguageModelProvidingObjectOperation).IsAssignableFrom(operation) ||
						typeof(IRefactoringReorderVariablesOperation).IsAssignableFrom(operation);
				}
			}
			return false;
		}

		/// <summary>
		/// Performs the refactoring.
		/// </summary>
		/// <param name="refactoringEvent">Information about the refactoring actions.</param>
		/// <param name="mo">The meta object that contains the object which is refactored.</param>
		/// <param name="crossReferences">All cross references for the object.</param>
		/// <returns>
		/// true if the object was modified by this refactoring; otherwise false.
		/// </returns>
		public bool Perform(RefactoringExecutionPerformerEventArgs refactoringEvent, IMetaObject mo, ICrossRefCollection crossReferences)
		{
			bool modified = false;
			// Records each combined position once it has changed something, so later cross
			// references at the same position are skipped and a position is never rewritten twice;
			// Add would throw on a duplicate key.
			Dictionary<long, object> handledPositions = new Dictionary<long, object>();

			// References are grouped by position id; a null group is skipped.
			IDictionary<long, ICrossRefCollection> splitted = crossReferences.SplitByPositionId();
			VisualManagerObject vmo = (VisualManagerObject)mo.Object;
			IRefactoringHelper3 helper3 = APEnvironment.RefactoringService.Helper as IRefactoringHelper3;

			foreach (ICrossRefCollection crossRefs in splitted.Values)
			{
				if (crossRefs != null)
				{
					foreach (ICrossReferenceNode refNode in crossRefs)
					{
						// The key joins position and offset, so two references at the same
						// position but different offsets are handled separately.
						long pos = PositionHelper.CombinePosition(refNode.Position, refNode.PositionOffset);

						// Only rename operations are applied directly here; add, remove and
						// reorder operations return null and fall through to the external
						// extension below.
						IRefactoringRenameOperation op = crossRefs[refNode] as IRefactoringRenameOperation;

						if (op != null)
						{
							if (!handledPositions.ContainsKey(pos))
							{
								VisualSourcePosition vsp = new VisualSourcePosition(refNode.Position);

								//Hotkeys
								if (vsp.HotkeyPosition && vsp.IsHotkeyActionPosition)
								{
									if (PerformHotkeyRefactoring(vmo.Hotkeys, op, refNode))
									{
										modified = true;
										handledPositions.Add(pos, null);
									}
								}

								//Custom Initialization
								else if (vsp.IsVisuManagerGeneralPosition)
								{
									// 2, 4 and 8 select initialization code, working-window X and
									// working-window Y; each is tested separately rather than with
									// else.
									if (2 == vsp.VisuManagerGeneralPosition)
									{
										string setValue = vmo.VisuInitializationCode;
										if (!(String.IsNullOrEmpty(setValue)))
										{
											string tmpSetValue = Replace(setValue, op, refNode, CrossReferenceMatchType.MatchLocalsOnly);
											// The value is written back even when unchanged; only
											// an actual difference marks the object as modified
											// and the position as handled.
											vmo.VisuInitializationCode = tmpSetValue;																						//write back to VisuManager
											if (!setValue.Equals(tmpSetValue))
											{
												modified = true;
												handledPositions.Add(pos, null);
											}
										}
									}

									//X-Position of working window
									if (4 == vsp.VisuManagerGeneralPosition)
									{
										// Position expressions exist only on view settings that
										// implement this interface; other view settings are left
										// untouched.
										IVisualManagerViewSettings14 vmvs = vmo.ViewSettings as IVisualManagerViewSettings14;
										if (vmvs != null)
										{
											string setValue = vmvs.PositionX;
											if (!(String.IsNullOrEmpty(setValue)))
											{
												string tmpSetValue = Replace(setValue, op, refNode, CrossReferenceMatchType.MatchLocalsOnly);
												vmvs.PositionX = tmpSetValue;
												if (!setValue.Equals(tmpSetValue))
												{
													modified = true;
													handledPositions.Add(pos, null);
												}
											}
										}
									}
									//Y-Position of working window
									if (8 == vsp.VisuManagerGeneralPosition)
									{
										IVisualManagerViewSettings14 vmvs = vmo.ViewSettings as IVisualManagerViewSettings14;
										if (vmvs != null)
										{
											string setValue = vmvs.PositionY;
											if (!(String.IsNullOrEmpty(setValue)))
											{
												string tmpSetValue = Replace(setValue, op, refNode, CrossReferenceMatchType.MatchLocalsOnly);
												vmvs.PositionY = tmpSetValue;
												if (!setValue.Equals(tmpSetValue))
												{
													modified = true;
													handledPositions.Add(pos, null);
												}
											}
										}
									}
								}
							}
						}

						//external code refactoring extension
						if (helper3 != null)
						{
							// Needs the extended helper; when the refactoring service helper does
							// not implement it, these operations are not applied.
							if (crossRefs[refNode] is IRefactoringRemoveVariableOperation
								|| crossRefs[refNode] is IRefactoringAddVariableOperation
								|| crossRefs[refNode] is IRefactoringReorderVariablesOperation)
							{
								// Wraps just this node and its operation so the hotkey refactoring
								// sees a single reference.
								ICrossRefCollection r = helper3.CreateCrossRefCollection(new[] { refNode }, crossRefs[refNode]);
								// A position already changed by a rename in this pass is not
								// refactored again.
								if (!handledPositions.ContainsKey(pos))
								{
									VisualSourcePosition vsp = new VisualSourcePosition(refNode.Position);

									//Hotkeys
									if (vsp.HotkeyPosition && vsp.IsHotkeyActionPosition)
									{
										if (PerformHotkeyRefactoring(vmo.Hotkeys, helper3, refactoringEvent, r, mo.ObjectGuid, refNode))
										{
											modified = true;
											handledPositions.Add(pos, null);
										}
									}
								}
							}
						}
					}
				}
			}
			// True when at least one hotkey, initialization code or position expression actually
			// changed.
			return modified;
		}

		#endregion
	}
}
