/*
 * Reports visual elements whose type the target does not support, fixed-scale images that overflow
 * their element or are animated, and members unsupported on a light target visualization. The
 * extended Init stores the project, application and visu manager, and works out whether the object
 * targets light visualization. It then calls the table-building Init, which fills four name tables
 * from pipe-separated lists from the target constraint provider. Check resolves a display name for
 * each element and tests it against those tables. It keeps an unsupported-type error only after
 * confirming, for a WinCE display variant, that the object is reachable from the start visu of the
 * single generated visu manager.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.UserManagement;
using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualObject
{
	internal class VisualElementTypeChecker : BaseConstraintChecker, 
		IVisualConstraintChecker3
	{
		/// <summary>
		/// Names of element types the target supports; only keys are looked up. It is null together
		/// with the other three tables when no target constraint provider is found.
		/// </summary>
		private Hashtable _htAvailableElements;//type is string
		/// <summary>
		/// Extra supported names, filled only from a provider implementing
		/// IAvailableTargetConstraintsProvider7.
		/// </summary>
		private Hashtable _htAdditionalAvailableElements;//type is string
		/// <summary>
		/// Names the target rejects whatever the other tables say.
		/// </summary>
		private Hashtable _htNotAvailableElements;//type is string
		/// <summary>
		/// Names that are invalid unless the available or additional table also lists them.
		/// </summary>
		private Hashtable _htInverseAvailableElements;//type is string

		private IVisualErrorHandler _errorHandler;

		private IMetaObject _metaObject;
		/// <summary>
		/// Set by the extended Init from the object's target-visu-light settings; it turns on the
		/// per-element and per-member light checks.
		/// </summary>
		private bool _bTargetVisuLight;
		private int _nProjectHandle;
		private Guid _gdApplication;
		private Guid _gdVisuManager;

		public VisualElementTypeChecker()
		{
			//nothing to do
		}

		public override void Init(IAvailableTargetProvider[] targetProviders,
			IVisualErrorHandler errorHandler)
		{
			IAvailableTargetConstraintsProvider2 tc =
				BaseConstraintChecker.FindTargetConstraintProvider(targetProviders);
			if (tc != null)
			{
				String sNotAvailableElements = tc.NotAvailableTargetVisualElements;
				String sAvailableElements = tc.AvailableTargetVisualElements;
				String stInverseAvailableElements = String.Empty;
				if (tc is IAvailableTargetConstraintsProvider3)
				{
					stInverseAvailableElements = ((IAvailableTargetConstraintsProvider3)tc).InverseAvailableTargetVisualElements;
				}

				this._htAvailableElements = new Hashtable();
				this._htAdditionalAvailableElements = new Hashtable();
				this._htNotAvailableElements = new Hashtable();
				this._htInverseAvailableElements = new Hashtable();

				// Hashtable.Add throws on a duplicate key, so a list must not repeat a name.
				if (!String.IsNullOrEmpty(sNotAvailableElements))
				{
					string[] arrNot = sNotAvailableElements.Split(new char[] { '|' });
					foreach(string sElem in arrNot)
					{
						this._htNotAvailableElements.Add(sElem, null);
					}
				}
				if (!String.IsNullOrEmpty(sAvailableElements))
				{
					string[] arrAvailable = sAvailableElements.Split(new char[] { '|' });
					foreach(string sElem in arrAvailable)
					{
						this._htAvailableElements.Add(sElem, null);
					}
				}
				IAvailableTargetConstraintsProvider7 tc7 = tc as IAvailableTargetConstraintsProvider7;
				if (tc7 != null)
				{
					string sAdditionalAvailableTargetVisualElements = tc7.AdditionalAvailableTargetVisualElements;
					if (!String.IsNullOrEmpty(sAdditionalAvailableTargetVisualElements))
					{
						string[] arrAdditioanl = sAdditionalAvailableTargetVisualElements.Split(new char[] { '|' });
						foreach (string sElem in arrAdditioanl)
						{
							this._htAdditionalAvailableElements.Add(sElem, null);
						}
					}
				}

				if (!String.IsNullOrEmpty(stInverseAvailableElements))
				{
					string[] arrAvailable = stInverseAvailableElements.Split(new char[] { '|' });
					foreach (string sElem in arrAvailable)
					{
						this._htInverseAvailableElements.Add(sElem, null);
					}
				}
			}
			else
			{
				// With all tables null, Check skips every element.
				this._htAvailableElements = null;
				this._htAdditionalAvailableElements = null;
				this._htNotAvailableElements = null;
				this._htInverseAvailableElements = null;
			}
			this._errorHandler = errorHandler;
		}

		public override bool CheckOnlyElement()
		{
			return true;
		}

		/// <summary>
		/// True when every available name is also an inverse name, including when the available
		/// table is empty.
		/// </summary>
		private bool HasOnlyInverseElements()
		{
			foreach (string key in this._htAvailableElements.Keys)
			{
				if(!this._htInverseAvailableElements.ContainsKey(key))
				{
					return false;
				}
			}
			return true;
		}

		public override void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID)
		{
			// _htInverseAvailableElements needs no test here because Init sets it together with
			// the other three.
			if(this._htAvailableElements != null 
				&& this._htAdditionalAvailableElements != null
				&& this._htNotAvailableElements != null)
			{
				bool bInvalidType = false;
				bool bInvalidVisuLightProperty = false;
				string sAvailableElemName = string.Empty;
				// Static shapes are told apart by m_StaticType; a static type missing from this
				// mapping leaves the name empty.
				IVisualElemMember member = elem.GetVisualElemMember("m_StaticType");
				if (member != null && member.Value != null)
				{
					string sStaticType = member.Value.ToString();
					if (sStaticType == "VISU_ST_RECTANGLE")
					{
						sAvailableElemName = "Rectangle";
					}
					if (sStaticType == "VISU_ST_ROUNDRECT")
					{
						sAvailableElemName = "Rounded Rectangle";
					}
					else if (sStaticType == "VISU_ST_CIRCLE")
					{
						sAvailableElemName = "Ellipse";
					}
					else if (sStaticType == "VISU_ST_LINE")
					{
						sAvailableElemName = "Line";
					}
					else if (sStaticType == "VISU_PT_POLYGON")
					{
						sAvailableElemName = "Polygon";
					}
					else if (sStaticType == "VISU_PT_POLYLINE")
					{
						sAvailableElemName = "Polyline";
					}
					else if (sStaticType == "VISU_PT_POLYBEZIERS")
					{
						sAvailableElemName = "Curve";
					}
				}
				else
				{
					sAvailableElemName = elem.ElementName;
				}
				// Inverse names are rejected unless another table also lists them.
				if(this._htInverseAvailableElements.ContainsKey(sAvailableElemName)
					&& !this._htAdditionalAvailableElements.ContainsKey(sAvailableElemName)
					&& !this._htAvailableElements.ContainsKey(sAvailableElemName))
				{
					bInvalidType = true;
				}
				
				// The available table acts as a whitelist of element names only when it holds at
				// least one name that is not an inverse name.
				if(this._htAvailableElements.Count > 0
					&& !this.HasOnlyInverseElements()
					&& !this._htAvailableElements.ContainsKey(elem.ElementName))
				{
					bInvalidType = true;
				}
				if(this._htNotAvailableElements.Count > 0
					&& this._htNotAvailableElements.ContainsKey(elem.ElementName))
				{
					bInvalidType = true;
				}

				// A fixed-scale image without frame clipping must fit its rectangle and must not
				// be animated; both problems are errors, reported apart from the type checks.
				if(sAvailableElemName == "Image")
				{
					member = elem.GetVisualElemMember("m_nIsotropicType");
					IVisualElemMember memberClip = elem.GetVisualElemMember("m_bClipFrame");
					if(member != null && member.Value != null
						&& member.Value.ToString()=="FIXED")
					{
						if(memberClip == null || (bool)memberClip.Value==false)
						{
							System.Drawing.Rectangle rect = new Rectangle();
							elem.GetRect(ref rect, true, true);
							member = elem.GetVisualElemMember("m_stStaticID");
							if(member != null && member.Value != null && !string.IsNullOrEmpty(member.Value.ToString()))
							{
								string idImageReferenced = member.Value.ToString();
								IImagePoolSearcher2 searcher = APEnvironment.CreateImagePoolSearcher();
								searcher.Initialize(this._metaObject.ProjectHandle, elem.OwningObjectGuid, false);
								IImagePoolObject poolObject = searcher.SearchForImagePool(idImageReferenced);
								if(poolObject != null)
								{
									string[] idParts = idImageReferenced.Split(new char[] { '.' });
									// The pool is searched in the element's owning object scope
									// with the full id, and the item is then looked up by the last
									// dot-separated part.
									IImagePoolItem3 ip3 = poolObject.GetImagePoolItemFromID(idParts[idParts.Length-1]) as IImagePoolItem3;
									if(ip3 != null && ip3.ImageInfo != null && ip3.ImageInfo.Image != null)
									{
										Size sizeImageReferenced = ip3.ImageInfo.Image.Size;
										// Example: a 200x100 image in a 150x100 element exceeds
										// the width and reports the fixed-size error; equal sizes
										// pass.
										if(sizeImageReferenced.Width > rect.Width
											|| sizeImageReferenced.Height > rect.Height)
										{
											string sMsg = Strings.ImageScaleTypeFixedImageSize_Error;
											this._errorHandler.AddError(VisualErrorSeverity.Error, sMsg, this.GetSourcePosition(iElemIndexOrID, node));
										}
									}
								}
							}
							IVisualElemMember memberScaleBy = elem.GetVisualElemMember("m_pAbsoluteAnimation..Data.ScaleBy");
							IVisualElemMember memberRotateBy = elem.GetVisualElemMember("m_pAbsoluteAnimation..Data.RotateBy");
							IVisualElemMember memberRotation = elem.GetVisualElemMember("m_pAbsoluteAnimation..Data.RotateInteriorBy");
							IVisualElemMember memberMoveTopX = elem.GetVisualElemMember("m_pRelativeAnimation..MoveTopLeftBy.iX");
							IVisualElemMember memberMoveTopY = elem.GetVisualElemMember("m_pRelativeAnimation..MoveTopLeftBy.iY");
							IVisualElemMember memberMoveBottomX = elem.GetVisualElemMember("m_pRelativeAnimation..MoveBottomRightBy.iX");
							IVisualElemMember memberMoveBottomY = elem.GetVisualElemMember("m_pRelativeAnimation..MoveBottomRightBy.iY");
							// Any animation member with non-empty text, such as a scale, rotation
							// or corner-move expression, counts as animation.
							if((memberScaleBy != null && memberScaleBy.Value != null && !string.IsNullOrEmpty(memberScaleBy.Value.ToString()))
								|| (memberRotateBy != null && memberRotateBy.Value != null && !string.IsNullOrEmpty(memberRotateBy.Value.ToString()))
								|| (memberRotation != null && memberRotation.Value != null && !string.IsNullOrEmpty(memberRotation.Value.ToString()))
								|| (memberMoveTopX != null && memberMoveTopX.Value != null && !string.IsNullOrEmpty(memberMoveTopX.Value.ToString()))
								|| (memberMoveTopY != null && memberMoveTopY.Value != null && !string.IsNullOrEmpty(memberMoveTopY.Value.ToString()))
								|| (memberMoveBottomX != null && memberMoveBottomX.Value != null && !string.IsNullOrEmpty(memberMoveBottomX.Value.ToString()))
								|| (memberMoveBottomY != null && memberMoveBottomY.Value != null && !string.IsNullOrEmpty(memberMoveBottomY.Value.ToString())))
							{
								string sMsg = Strings.ImageScaleTypeFixedAnimation_Error;
								this._errorHandler.AddError(VisualErrorSeverity.Error, sMsg, this.GetSourcePosition(iElemIndexOrID, node));
							}
						}
					}
				}

				// Light checks run only for types still valid: an unsupported light element
				// becomes an invalid type, while unsupported members only add a warning.
				if (!bInvalidType && this._bTargetVisuLight)
				{
					if (false == TargetVisuLightHelper.IsSupportedTargetVisuLightElement(sAvailableElemName))
					{
						bInvalidType = true;
					}
					else if (elem is IVisualElem5)
					{
						IVisualElemMemberList libElementMembers = ((IVisualElem5)elem).MemberList;
						bool bTargetVisuLightOfApplication = false;
						TargetVisuLight tvlApp = TargetVisuLightHelper.GetTargetVisuLight(this._metaObject, ref bTargetVisuLightOfApplication);
						if (tvlApp != null && tvlApp.IsTargetVisuLight())
						{
							// Every member is checked even after one fails; the flag simply ends
							// true.
							for (int i = 0; i < libElementMembers.Count; ++i)
							{
								IVisualElemMember elemMember = libElementMembers[i];
								if (!tvlApp.IsSupportedElementMember(elem, elemMember.Id, false))
								{
									bInvalidVisuLightProperty = true;
								}
							}
						}					
					}
				}
				
				// The invalid type is dropped unless the application and visu manager guids are
				// set, the display variants include WinCE, exactly one target visualization object
				// exists under the visu manager, and this object is in the call tree of its start
				// visu.
				if(bInvalidType)
				{
					bInvalidType = false; // reset
					Guid gdApp = Guid.Empty;
					if (!gdApp.Equals(this._gdApplication))
					{
						Guid gdVisuManager = Guid.Empty;
						if (!gdVisuManager.Equals(this._gdVisuManager))
						{
							DisplayVariantFlags edDisplayVariants = VisualModeUtilities.GetDisplayVariants(this._nProjectHandle, this._gdApplication);
							if ((int)(DisplayVariantFlags.WinCE & edDisplayVariants) != 0)
							{
								List<IObject> lGeneratedVisuManagers = APEnvironment.ObjectManagerUtilities.GetAllObjects(this._nProjectHandle, typeof(ITargetVisualizationObject), this._gdVisuManager);
								if(lGeneratedVisuManagers != null && 1 == lGeneratedVisuManagers.Count)
								{
									String sTargetVisuPath = ((ITargetVisualizationObject)lGeneratedVisuManagers[0].MetaObject.Object).ViewSettings.StartVisu;
									bInvalidType = APEnvironment.VisuUsageChecker.IsInCallTreeOfStartVisu(
										APEnvironment.SharedCachingVisualizationAlgorithmHelper, 
										sTargetVisuPath,
										this._nProjectHandle,
										this._gdApplication,
										this._metaObject.ObjectGuid,
										this._metaObject.ProjectHandle, false);
								}
							}
						}
					}
				}

				if (bInvalidType)
				{
					string sMsg = String.Format(Strings.UnsupportedElementType_Error, sAvailableElemName);
					this._errorHandler.AddError(VisualErrorSeverity.Error, sMsg, this.GetSourcePosition(iElemIndexOrID, node));
				}
				if (bInvalidVisuLightProperty)
				{
					string sMsg = Strings.VisuLightNotSupportedProperty_Error;
					this._errorHandler.AddError(VisualErrorSeverity.Warning, sMsg, this.GetSourcePosition(iElemIndexOrID, node));
				}
			}
		}

		/// <summary>
		/// Passes project handle 0 and empty guids, so the call-tree confirmation never runs and
		/// unsupported types report no error; light-member warnings still appear.
		/// </summary>
		public void Init(IAvailableTargetProvider[] targetProviders,
			IVisualErrorHandler errorHandler, IVisualConstraintCheckerCache constraintCheckerCache,
			IMetaObject metaObject, IVisualizationStyle activeStyle)
		{
			this.Init(targetProviders, errorHandler, constraintCheckerCache, metaObject, activeStyle, 0, Guid.Empty, Guid.Empty);
		}

		public void Init(IAvailableTargetProvider[] targetProviders, 
			IVisualErrorHandler errorHandler, IVisualConstraintCheckerCache constraintCheckerCache,
			IMetaObject metaObject, IVisualizationStyle activeStyle, int nProjectHandle, Guid gdApplication, Guid gdVisuManager)
		{
			this._metaObject = metaObject;
			this._nProjectHandle = nProjectHandle;
			this._gdApplication = gdApplication;
			this._gdVisuManager = gdVisuManager;
			this._bTargetVisuLight = false;
			bool bTargetVisuLightOfApplication = false;
			// Needs _metaObject, which is assigned above.
			TargetVisuLight tvl = TargetVisuLightHelper.GetTargetVisuLight(this._metaObject, ref bTargetVisuLightOfApplication);
			if (tvl != null)
			{
				if (tvl.IsTargetVisuLight())
				{
					this._bTargetVisuLight = tvl.IsTargetVisuLight();
				}
			}
			// Builds the name tables last; without this call every table stays null and Check does
			// nothing.
			this.Init(targetProviders, errorHandler);
		}
	}
}
