using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.ElementPainting;

namespace PELTELOR.ElreVia.VisualObject
{
	public class StaticElementOptimizer
	{
		public static readonly string StaticElementMemberPath = "__StaticElementMember";
		public static readonly string StaticElementMemberFrameDeactivateBackgroundDrawingPath = "__StaticElementFrameDeactivateBackgroundDrawing";
		public static readonly string FrameDeactivateBackgroundDrawing = "m_bDeactivateBackgroundDrawing";
		public static readonly string FrameTypeNameToLower = "visufbframe";

		bool _bForCodeGeneration;

		public StaticElementOptimizer()
		{
		}

		public StaticElementOptimizer(bool bForCodeGeneration)
		{
			_bForCodeGeneration = bForCodeGeneration;
		}

		#region helper methods

		/// <summary>
		/// Returns <code>true</code> if the bounding rect intersects with one of the static frame bounding rects.
		/// </summary>
		/// <param name="staticFrameRectangles"></param>
		/// <param name="elemRect"></param>
		/// <returns></returns>
		private static bool IntersectsStaticFrameRect(List<Rectangle> staticFrameRectangles, Rectangle elemRect)
		{
			foreach (Rectangle staticFrameRect in staticFrameRectangles)
			{
				if (staticFrameRect.IntersectsWith(elemRect)) return true;
			}
			return false;
		}

		#endregion

		#region static element buffer creation

		/// <summary>
		/// Uses the object's own project handle as the one matching the application guid.
		/// </summary>
		public IStaticElementBuffer GetStaticElementBuffer(IVisualElemList elemList, int nProjectHandle, Guid objectGuid, Guid applicationGuid, Core.LanguageModel.ByteOrder byteOrder)
		{
			return GetStaticElementBuffer(elemList, nProjectHandle, objectGuid, applicationGuid, byteOrder, nProjectHandle);
		}

		public IStaticElementBuffer GetStaticElementBuffer(IVisualElemList elemList, int nProjectHandle, Guid objectGuid, Guid applicationGuid, Core.LanguageModel.ByteOrder byteOrder, int nProjectHandleMatchingApplGuid)
		{
			IStaticElementBuffer staticElementBuffer = null;
			IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, objectGuid);
            bool isDialog = false;
			// Dialogs are recognised only from V3.5.2 on; for them, and before V3.5.1, no buffer
			// is built and null is returned.
			if ((mo != null) && CompilerVersions.GE_V35_2) {
			    isDialog = mo.IsDialogVisualization();
			}
			
			if(CompilerVersions.GE_V35_1 && !isDialog)
			{
				string nspc = ProjectHandleToNamespaceMapping.Singleton.GetProjectNamespace(nProjectHandle, applicationGuid);
				// A missing namespace mapping becomes an empty namespace, so the painter never
				// gets null.
				if (nspc == null) nspc = string.Empty;
				
				IVisualElementPainter7 painter = APEnvironment.CreateVisualElementPainter();
				
				// From V3.5.12 the painter gets both project handles. Between V3.5.11 and V3.5.12,
				// code generation initialises with the application's project handle instead.
				if(CompilerVersions.GE_V35_12)
				{
					painter.Initialize(nProjectHandle, objectGuid, nspc, _bForCodeGeneration, nProjectHandleMatchingApplGuid, applicationGuid);
				}
				else if (!_bForCodeGeneration)
					painter.Initialize(nProjectHandle, objectGuid, nspc);
				else if(CompilerVersions.GE_V35_11)
				{
					painter.Initialize(nProjectHandleMatchingApplGuid, objectGuid, nspc, true, nProjectHandleMatchingApplGuid, applicationGuid);
				}
				else 
					painter.Initialize(nProjectHandle, objectGuid, nspc);
				
				IFlatVisualElementList flatElemList = APEnvironment.CreateFlatVisualElementList();
				flatElemList.Initialize(elemList);

				//Collect Bounding Rects of Static Frames we have drawed (because if there is any element under a static frame we have to draw it too)
				//Initialize List for Static Frames
				List<Rectangle> staticFrameRectangles = new List<Rectangle>();
				
				//---> Optimize ZOrder
				System.Collections.IEnumerable enumerateVEList = flatElemList;
				// From V3.5.2 only the top-level list is walked, so groups are drawn as units
				// instead of element by element.
				if(CompilerVersions.GE_V35_2) enumerateVEList = elemList;
				
				bool zOrderOptimization = DoStaticElementZOrderOptimization(elemList);
				//<---
				
				staticElementBuffer = new StaticElementBuffer();
				
				foreach (IVisualElem elem in enumerateVEList)	
				{
					bool isStatic = IsStaticElement(elem, nProjectHandle, objectGuid);
					Rectangle rect = new Rectangle();
					elem.GetRect(ref rect, true, true);
					//--->
					if (elem.ElementName == "Group" && elem is IVisualElem5)
					{
						GetElementRectRecursive(elem as IVisualElem5, ref rect);
					}
					//---<
					
					//Non static -> does not get drawn.
					if (!isStatic)
					{
						// With z-order optimization a dynamic element only marks its area as
						// blocked. Without it, the first dynamic element ends the buffer, because
						// everything above it must be drawn at runtime.
						if (zOrderOptimization)
						{
							//add non-static bounds to overlap check list
							staticFrameRectangles.Add(rect);
						}
						else
						{
							break;
						}
					}
					else	// Static elements -> draw into buffer
					{
						//Second condition checks if a static element intersects with a non static element that is beneath it
						//If this is the case we do not want to precalc the static element so it gets drawn on runtime
						//(Third condition: If its a static frame we want to draw it allways!)
						//If it intersects with a Boundingrect of a staticframe we have drawn the element too
						if ((elem.TypeName.ToLowerInvariant()!=FrameTypeNameToLower)&&(!IntersectsStaticFrameRect(staticFrameRectangles, rect)))
						{
							bool bRefreshTagsForNonBinds = true;
							// Only static, non-frame elements clear of any blocked area are
							// pre-rendered, in list order, which keeps the z-order.
							painter.DrawElement(elem, true, staticElementBuffer, byteOrder, ref bRefreshTagsForNonBinds);
						}
						else if ((elem.TypeName.ToLowerInvariant() != FrameTypeNameToLower)&&IntersectsStaticFrameRect(staticFrameRectangles, rect))
						{
							// A static element over a blocked area stays out of the buffer;
							// without z-order optimization that also ends pre-rendering for all
							// later elements.
							if(!zOrderOptimization) break; //If NOT Zorder Optimization -> Break
							else continue;                 //IF Zorder Optimization -> Continue...
						}
						else if ((elem.TypeName.ToLowerInvariant() == FrameTypeNameToLower))
						{
							//---> Optimize ZOrder
							staticFrameRectangles.Add(rect);
							//<---
						}
					}
				}
			}
			return staticElementBuffer;
		}
		#endregion

		#region static element optimizer
		/// <summary>
		/// An element counts as static only from V3.5.1 on and only if it carries the static member
		/// set to true; a missing member means dynamic.
		/// </summary>
		public static bool IsStaticElement(IVisualElem elem, int nProjectHandle, Guid objectGuid)
		{
			if (CompilerVersions.GE_V35_1)
			{
				IVisualElemMember mbrStatic = elem.GetVisualElemMember(StaticElementMemberPath);
				if (mbrStatic != null) return (bool) mbrStatic.Value;
			}

			return false;
		}
		
		/// <summary>
		/// Helpermethod to check if all elements in list are static
		/// We need this to decide if we want to use the new ZOrderOptimization 
		/// which is enabled when all elements are Static
		/// </summary>
		/// <param name="elemList">list of elements we want to check</param>
		/// <returns>true if all visual elements are static</returns>
		public static bool HasElementListWithStaticPositions(IVisualElemList elemList)
		{
			IFlatVisualElementList flatElemList = APEnvironment.CreateFlatVisualElementList();
			flatElemList.Initialize(elemList);
			
			// Any element without IVisualElem16 turns this off, because its position cannot be
			// shown to be fixed.
			bool bHasPureStaticPositions = true;	//is true only if ALL elements have static position
			
			foreach (IVisualElem elem in (IEnumerable<IVisualElem>)flatElemList)	
			{
				if(elem is IVisualElem16)
				{
					bHasPureStaticPositions = bHasPureStaticPositions && ((IVisualElem16)elem).HasStaticPosition();
				}
				else	//IVisualElem16 is normally implemented in all elements since V3.4 (but Background could be made with 3.3 projects...)
				{
					bHasPureStaticPositions = false;   //So we should never have a static pos -> and turn opti off...
				}
			}
			return bHasPureStaticPositions;
		}
		
		public static bool DoStaticElementZOrderOptimization(IVisualElemList elemListOrg)
		{
			if (Common.DisableStaticElementZOrderOptimization)
			{
				return false;
			}
			// zOrder optimization is possible since V3.5.3.40
			if (CompilerVersions.GE_V35_3_40 && HasElementListWithStaticPositions(elemListOrg))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Calculate Maximum Element bounds for this Element.
		/// Use in static optimization. Static objects can be arranged in groups.
		/// If we have nested groups with clipping, we do not want them to be static optimized, because they could
		/// draw all their elements out of the client area!
		/// </summary>
		/// <param name="elem"></param>
		/// <param name="elemRect"></param>
		private static void GetElementRectRecursive(IVisualElem5 elem, ref Rectangle elemRect)
		{
			// Group bounds are widened by nested elements only for an unclipped group with FIXED
			// isotropy; in every other case the group's own rect is kept.
			if (CompilerVersions.GE_V35_8 && elem.NestedElements!=null && elem.NestedElements.Length>0)
			{
				//If this Group is a clip or not isotropic it does not get optimized!
				IVisualElemMember mbrClip = elem.GetVisualElemMember("m_bClip");
				IVisualElemMember mbrIsotropic = elem.GetVisualElemMember("m_nIsotropicType");
				bool clip = (mbrClip != null && mbrClip.Value!=null && mbrClip.Value is bool && (bool) mbrClip.Value);
				bool isotropic = (mbrIsotropic != null && mbrIsotropic.Value != null && mbrIsotropic.Value is string && ((string) mbrIsotropic.Value=="FIXED"));
				
				if (!clip && isotropic)
				{
					//Look at nested elems
					foreach(IVisualElem nestedElem in elem.NestedElements)
					{
						Rectangle nestedElemRect = new Rectangle();
						nestedElem.GetRect(ref nestedElemRect, true, true);
						// E.g. a group at (0,0,10,10) holding a child at (20,0,5,5) ends up with
						// bounds (0,0,25,10).
						elemRect = Rectangle.Union(elemRect, nestedElemRect);
						
						if (nestedElem.ElementName == "Group" && nestedElem is IVisualElem5)
						{
							GetElementRectRecursive(nestedElem as IVisualElem5, ref elemRect);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the elements still to be drawn at runtime. Static elements left out here are the
		/// ones the buffer pre-renders.
		/// </summary>
		public static IVisualElemList GetElementListWithoutStaticElements(IVisualElemList elemListOrg, int nProjectHandle, Guid objectGuid)
		{
			// Prepare visualization per object
			IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, objectGuid);
            bool isDialog = false;
			if ((mo != null) && CompilerVersions.GE_V35_2) {
			    isDialog = mo.IsDialogVisualization();
			}
			
			if (CompilerVersions.GE_V35_1 && !isDialog)
			{
				// Access the elements in the correct order and set the properties only if not default values
				// to avoid elemement dirtyness/model change if no properties are changed
				bool zOrderOptimization = DoStaticElementZOrderOptimization(elemListOrg);
				//Initialize List for Static Frames
				List<Rectangle> staticFrameRectangles = new List<Rectangle>();
				
				IVisualElemList elemList = APEnvironment.CreateVisualElemList();
				
				/* nonstatic elements can make static elements non-static, too */
				bool isStatic = true;
				// Without z-order optimization, isStatic stays false after the first dynamic
				// element, so every later element is kept as well.
				for(int i=0; i < elemListOrg.Count; i++)
				{
					IVisualElem elem = elemListOrg[i];
					bool isStaticElementCascaded = IsStaticElement(elem, nProjectHandle, objectGuid);
					isStatic = isStatic && isStaticElementCascaded;
					//---> Optimize ZOrder
					if(zOrderOptimization)
					{
						isStatic = isStaticElementCascaded;
					}
					//<---
					
					Rectangle elemRect = new Rectangle();
					elem.GetRect(ref elemRect, true, true);
					//--->
					if (elem.ElementName == "Group" && elem is IVisualElem5)
					{
						GetElementRectRecursive(elem as IVisualElem5, ref elemRect);
					}
					//---<
					

					//Test if a Element is under a static Frame -> If so we do not optimize it to allow the user to hide
					// static elements under a frame
					bool bIntersectsStaticFrameRect = IntersectsStaticFrameRect(staticFrameRectangles, elemRect);
					// Kept elements are dynamic ones, frames, and static elements lying under a
					// blocked area.
					if(!isStatic || (elem.TypeName.ToLowerInvariant() == FrameTypeNameToLower) || bIntersectsStaticFrameRect)
					{
						//---> Optimize ZOrder
						//If Static frame is not the top element add his BoundingRect to the List
						//To get to know into which elements we can move/hide another optimized static element
						if (isStatic && (elem.TypeName.ToLowerInvariant() == FrameTypeNameToLower) && !bIntersectsStaticFrameRect)
						{
							//Frame is static (no positions changed...)
							if( CompilerVersions.GE_V35_5 || ( CompilerVersions.GE_V35_3_120 && !CompilerVersions.GE_V35_4 ) )
							{
								staticFrameRectangles.Add(elemRect); //Add Frame BoundingBox to staticList
								elemList.Add(elem);		//Add frame to list
								//now check the frame opti memberm (does not exist in V35.2.x to V35.3 compilers)
								IVisualElemMember deactivateBackgroundDrawingMember = elem.GetVisualElemMember(StaticElementMemberFrameDeactivateBackgroundDrawingPath);
								if (deactivateBackgroundDrawingMember != null && deactivateBackgroundDrawingMember.Value is Boolean && (bool) deactivateBackgroundDrawingMember.Value)
								{
									deactivateBackgroundDrawingMember.Value = false;	//reset member
								}	
	                            continue;
							}
						}
						//Test if a Element intersects with Static Frame
						if (VisualizationProfileVersions.GE_V35_10)
						{
							// Background-optimized elements under a frame or dynamic area must
							// redraw their full background.
							if (bIntersectsStaticFrameRect && IsElementWithOptimizedBackgroundDrawing(elem))
							{
								SetOptimizedBackgroundDrawing(elem, false);
							}
						}

						if (elem.TypeName.ToLowerInvariant() == FrameTypeNameToLower)
						{
							//Frame has no static pos -> not static...
							if( CompilerVersions.GE_V35_5 && elem is IVisualElem8 )
							{
								// From V3.5.5 a frame's background drawing is switched off, with
								// the member created if needed, since the static buffer supplies
								// the background.
								staticFrameRectangles.Add(elemRect);  //Add Frame BoundingBox to staticList (frames always have static size/position)
								//Frame with Static Background drawing optimization
								IVisualElemMember deactivateBackgroundDrawingMember = ((IVisualElem8) elem).GetVisualElemMember(StaticElementMemberFrameDeactivateBackgroundDrawingPath, true, true);
								if (deactivateBackgroundDrawingMember != null) deactivateBackgroundDrawingMember.Value = true;
							}
							else
							{
								//use old Frame static Optimization
								IVisualElemMember deactivateBackgroundDrawingMember = elem.GetVisualElemMember(StaticElementMemberFrameDeactivateBackgroundDrawingPath);
								if (deactivateBackgroundDrawingMember != null && deactivateBackgroundDrawingMember.Value is Boolean && (bool) deactivateBackgroundDrawingMember.Value)
								{
									deactivateBackgroundDrawingMember.Value = false;
								}

								if (zOrderOptimization)
								{
									staticFrameRectangles.Add(elemRect);
								}
							}
						}
						//--->
						else if(zOrderOptimization)
						{
							staticFrameRectangles.Add(elemRect);
						}
						//<---
						
						isStatic = false;			// Don't precalculate if the element drawn before is non static
						elemList.Add(elem);
					}
				}
				// fill wth precalculated element list
				if (elemList is IVisualElemList3 && elemListOrg is IVisualElemList3)
				{
					IBackgroundSettings bs = (((IVisualElemList3) elemListOrg).Background);
					IBackgroundSettings bsPrec = (((IVisualElemList3) elemList).Background);
					bsPrec.UseBackgroundBitmap = bs.UseBackgroundBitmap;
					bsPrec.UseBackgroundColor = bs.UseBackgroundColor;
					bsPrec.BackgroundBitmapId = bs.BackgroundBitmapId;
					bsPrec.BackgroundColor = bs.BackgroundColor;
					if(bs is IBackgroundSettings2 && bsPrec is IBackgroundSettings2)
						((IBackgroundSettings2) bsPrec).NamedBackgroundColor = ((IBackgroundSettings2) bs).NamedBackgroundColor;
				}
				return elemList;
			}
			else
			{
				return elemListOrg;
			}
		}

		private static bool IsElementWithOptimizedBackgroundDrawing(IVisualElem elem)
		{
			// Type names are matched in lower case.
			var optimizedBackgroundDrawingElements = new[] {
					"visufbelemmeter90",
					"visufbelemmeter180",
					"visufbelemmeter360",
					"visufbelempotentiometer360",
					"visufbelembardisplayimage"
			};
			return optimizedBackgroundDrawingElements.Contains(elem.TypeName.ToLowerInvariant());
		}

		private static void SetOptimizedBackgroundDrawing(IVisualElem elem, Boolean value)
		{
			elem.SetValueByTypeNodeAttribute("OptimizedBackgroundDrawing", value);
		}
		#endregion
	}
}
