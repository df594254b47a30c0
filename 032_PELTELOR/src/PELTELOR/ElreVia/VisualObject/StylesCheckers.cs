/*
 * Constraint checkers that record image-pool references and check fonts for visual elements. The
 * base image checker resolves an image id through an image-pool searcher. When a pool is found, it
 * adds an entry to the shared constraint-checker cache's reference counter, keyed by the pool
 * object and the lowercased last id segment and paired with this object's info, a size and a scale
 * type. The style checker passes in the image entries a style requires for an element type and
 * warns when no pool holds one. The node checker passes in image ids read from element members,
 * optionally expanded with state suffixes, plus the object's background bitmap. The font checker
 * compares each font node with the target font list built in Init, so Init must run before Check.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.UnitConversionObject;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualObject
{
	#region ImageRefCountCheckerBase
	/// <summary>
	/// Only counts references; its own Check does nothing, so subclasses decide which ids reach
	/// AddImagePoolItem.
	/// </summary>
	internal class ImageRefCountCheckerBase : StlyeBaseConstraintChecker
	{
		/// <summary>
		/// Set in Init; subclasses report warnings through it, so Init must run before any Check
		/// that can report.
		/// </summary>
		protected IVisualErrorHandler _errorHandler;
		public ImageRefCountCheckerBase()
		{
      // nothing to do
		}

		public override void Init(IAvailableTargetProvider[] targetProviders,
			IVisualErrorHandler errorHandler)
		{
			this._errorHandler = errorHandler;
		}


		public override bool CheckOnlyElement()
		{
			return false;
		}

		public override void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID)
		{
		}

		/// <summary>
		/// The size comes from the referencing element's rectangle and the scale type from its
		/// element definition, so referencingElem must not be null here.
		/// </summary>
		protected bool AddImagePoolItem(string stImageId, bool fromStyle, IVisualElem referencingElem)
		{
			Debug.Assert(referencingElem != null, "referencingElem != null");
		  return this.AddImagePoolItem(stImageId, fromStyle, referencingElem, false, GetScaleType(referencingElem));
		}

		/// <summary>
		/// Returns true whenever a pool holding the id is found, even if the image itself is
		/// missing and the size stays 0x0; false means no pool was found and nothing was counted.
		/// </summary>
		protected bool AddImagePoolItem(string stImageId, bool fromStyle, IVisualElem referencingElem, bool bUseImageSize, ScaleType ScaleTypeToUse)
		{
			IImagePoolSearcher2 imagePoolSearcher = APEnvironment.CreateImagePoolSearcher();
			IVisualConstraintCheckerCache2 cache2 = this._constraintCheckerCache as IVisualConstraintCheckerCache2;
			// Style images are searched with the cache's project and application when the cache
			// implements IVisualConstraintCheckerCache2; otherwise, and for ids not from a style,
			// the search is scoped to this object's own project and guid.
			if (fromStyle && cache2 != null)
			{
				imagePoolSearcher.Initialize(cache2.ProjectHandle, cache2.ApplicationGuid, true);
			}
			else
			{
				imagePoolSearcher.Initialize(this._metaObject.ProjectHandle, this._metaObject.ObjectGuid, false);
			}
			IImagePoolObject imagePoolObject = imagePoolSearcher.SearchForImagePool(stImageId);
			if (imagePoolObject != null)
			{
				// The key keeps only the part after the last dot, lowercased, so "Pool.Icon" gives
				// the item key "icon".
				string[] idParts = stImageId.Split(new char[] { '.' });
				ItemObjectInfo itemInfo = new ItemObjectInfo(imagePoolObject.MetaObject,
					idParts[idParts.Length - 1].ToLowerInvariant());

				Size size = new Size();
				if (bUseImageSize)
				{
					// The image size is read only when the id splits into exactly two parts; an id
					// with no dot or with more dots leaves the size at 0x0.
					string[] stIds = stImageId.Split('.');
					if(stIds != null && stIds.Length == 2)
					{
						Image image = imagePoolObject.GetImageFromID(stIds[1]);
						if(image != null)
						{
							size = image.Size;
						}
					}
				}
				else
				{
					// When bUseImageSize is true, referencingElem is not read at all, which is why
					// the background bitmap call can pass null.
					size = GetElementSize(referencingElem);
				}

                IObjectInfo objectInfo = new ObjectInfoWithImageSize(this._metaObject, size, ScaleTypeToUse);
				this._constraintCheckerCache.AddToRefCounter(itemInfo, objectInfo);
				return true;
			}
			return false;
		}

    private static Size GetElementSize(IVisualElem elem)
    {
      Debug.Assert((elem != null), "elem != null");
      Rectangle rect = Rectangle.Empty;
      elem.GetRect(ref rect, true, true);
      return rect.Size;
    }

    /// <summary>
    /// The attribute on the installed element definition takes precedence; the description tree is
    /// used only when that attribute is absent, and then only its first matching node counts,
    /// provided it holds a string.
    /// </summary>
    private static ScaleType GetScaleType(IVisualElem elem)
    {
      IVisualElementIdentification ident = 
        APEnvironment.VisualElementRepository.FindInstalledElement(elem.TypeName);
      Debug.Assert((ident != null), "ident != null");

      IVisualElementIdentification5 ident5 = ident as IVisualElementIdentification5;
      if ((ident5 != null) && ident5.HasAttribute("ReferencedImageScaleType"))
      {
        return ParseScaleType(ident5.GetAttributeValue("ReferencedImageScaleType"));
      }
      ITypeNode[] nodes = Utilities.FindTypeNodesByAttribute(elem.DescriptionTree, "ReferencedImageScaleType");
      if ((nodes != null) && (nodes.Length > 0))
      {
        if (nodes[0] is IBasicTypeNode)
        {
          IBasicTypeNode node = nodes[0] as IBasicTypeNode;
          if (node.Value is String)
          {
            return ParseScaleType((String)node.Value);
          }
        }
      }
      // Neither source gave a string value, so the reference carries no scale type.
      return ScaleType.None;
    }

    /// <summary>
    /// Comparison ignores case, so "fixed" and "Fixed" both give ScaleType.Fixed; any other text
    /// falls back to None.
    /// </summary>
    private static ScaleType ParseScaleType(String value)
    {
      if (value.Equals("ANISOTROPIC", StringComparison.OrdinalIgnoreCase))
      {
        return ScaleType.Anisotropic;
      }

      if (value.Equals("FIXED", StringComparison.OrdinalIgnoreCase))
      {
        return ScaleType.Fixed;
      }

      // Default Value
      return ScaleType.None;
    }
	}
	#endregion

	#region StyleImageRefCountChecker
  /// <summary>
  /// Checks, per element type, that every image entry the style requires can be found in an image
  /// pool.
  /// </summary>
  internal class StyleImageRefCountChecker : ImageRefCountCheckerBase
	{
		public StyleImageRefCountChecker()
		{
      //nothing to do
		}

    public override bool CheckOnlyElement()
    {
      return true;
    }

    public override void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID)
    {
      // A new evaluator is created and initialized on each call, keyed by the element's type name.
      IStyleEntriesVisualElementAttributesEvaluator evaluator = APEnvironment.CreateStyleEntriesVisualElementAttributesEvaluator();
      evaluator.Intialize(elem.TypeName);
      // requirement
      IReferencedStyleEntry[] referencedEntries = evaluator.AllRequiredStyleEntries();
      foreach (IReferencedStyleEntry entry in referencedEntries)
      {
        if (entry.Type == VisualizationStyleEntryType.Image)
        {
          String stImageId = entry.StyleEntryName;
          // fromStyle is true, so the id is searched in application scope when the cache allows
          // it.
          bool contained = AddImagePoolItem(stImageId, true, elem);
          if (!contained)
          {
            string sMsg = String.Empty;
            // With an active style the warning names that style; without one, a separate message
            // without a style name is used.
            if (this._style != null)
            {
              String sStyleName = this._style.Identification.DisplayName;
              sMsg = String.Format(Strings.RequiredStyleImage_Error, stImageId, sStyleName, elem.ElementName);
            }
            else
            {
              sMsg = String.Format(Strings.RequiredNoneStyleImage_Error, stImageId, elem.ElementName);
            }
            this._errorHandler.AddError(VisualErrorSeverity.Warning, sMsg, this.GetSourcePosition(iElemIndexOrID, node));
          }
        }
      }
    }
	}
	#endregion

	#region ImageRefCountChecker
  /// <summary>
  /// Counts images referenced by element members whose type node carries ImageIdNode, plus the
  /// object's background bitmap.
  /// </summary>
  internal class ImageRefCountChecker : ImageRefCountCheckerBase, IVisualConstraintCheckerUpdateObject2
	{
		public ImageRefCountChecker()
		{
      //nothing to do
		}

		public override void Init(IAvailableTargetProvider[] targetProviders,
			IVisualErrorHandler errorHandler)
		{
			this._errorHandler = errorHandler;
		}

		public override bool CheckOnlyElement()
		{
			return false;
		}

		public override void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID)
		{
			if (node.Attributes.HasAttribute("ImageIdNode"))
			{
				// base image
				IVisualElemMember member = elem.GetVisualElemMember(node.CompletePath);
				string sStateSuffix = "";
				bool fromStyle = false;
				// With StyleTypes and a single child, the image id is read from that child and
				// resolved as a style image.
				if (node.Attributes.HasAttribute("StyleTypes") && node.ChildCount == 1)
				{
					fromStyle = true;
					member = elem.GetVisualElemMember(node.GetChild(0).CompletePath);

					if (node.Attributes.HasAttribute("ImageIdSuffixNode"))
					{
						string sSuffixNode = node.Attributes.GetAttributeValue("ImageIdSuffixNode");
						IVisualElemMember member2 = elem.GetVisualElemMember(sSuffixNode);
						if (member2 != null)
						{
							if (member2.Value is string)
							{
								sStateSuffix = (string)member2.Value;
							}
						}
					}
					// A fixed list in ImageIdSuffixList overrides any suffix read from the
					// ImageIdSuffixNode member, because it is assigned afterwards.
					if (node.Attributes.HasAttribute("ImageIdSuffixList"))
					{
						sStateSuffix = node.Attributes.GetAttributeValue("ImageIdSuffixList");
					}
				}
				else if (node.Attributes.HasAttribute("StyleTypes"))
				{
					// With two or three children, the second child selects the variable to use.
					// Only when its first child's value is "<default>" is the id taken from the
					// first child as a style image; otherwise the member at the node's own path is
					// used with fromStyle false.
					if (node.ChildCount == 2 || node.ChildCount == 3)
					{
						ITypeNode node2 = node.GetChild(1); // VariableToUse
						if(node2 != null && node2.ChildCount >= 0)
						{
							node2 = node2.GetChild(0); // enum mentioning value of enum-list
						}
						if(node2 != null)
						{
							IBasicTypeNode node3 = node2 as IBasicTypeNode;
							if(node3 != null && node3.Value.ToString().Equals("<default>"))
							{
								fromStyle = true;
								member = elem.GetVisualElemMember(node.GetChild(0).CompletePath);

								if (node.Attributes.HasAttribute("ImageIdSuffixNode"))
								{
									string sSuffixNode = node.Attributes.GetAttributeValue("ImageIdSuffixNode");
									IVisualElemMember member2 = elem.GetVisualElemMember(sSuffixNode);
									if (member2 != null)
									{
										if (member2.Value is string)
										{
											sStateSuffix = (string)member2.Value;
										}
									}
								}
								if (node.Attributes.HasAttribute("ImageIdSuffixList"))
								{
									sStateSuffix = node.Attributes.GetAttributeValue("ImageIdSuffixList");
								}
							}
						}
					}
				}
				
				// A null, non-string or empty id counts nothing.
				if (member != null && member.Value != null && member.Value is string && 
					!String.IsNullOrEmpty((string)member.Value))
				{
					string stImageId = (string)member.Value;
					// A single empty suffix makes the loop below run once with the bare id.
					string[] stAddToKeyArray = new string[] { "" };
					if (!String.IsNullOrEmpty(sStateSuffix))
					{
						stAddToKeyArray = sStateSuffix.Split(new char[]{'|' });
					}

					IStyleElementImageUtilities imageUtility = APEnvironment.CreateStyleElemImageUtil();
					if (imageUtility is IStyleElementImageUtilities2)
					{
						IStyleElementImageUtilities2 imageUtility2 = imageUtility as IStyleElementImageUtilities2;
						if (imageUtility2 != null)
						{
							// On a new enough installed visual-elements version, an id that names
							// no element color in the style but has additional type infos is
							// replaced by its default init value before counting.
							Version vInstalled = Utilities.GetCurrentVisuElemsVersion();
							Version vReqTypeInfo = new Version(3, 5, 7, 0);
							if (vInstalled >= vReqTypeInfo)
							{
								if (!imageUtility2.ElementColorExistsInStyle(stImageId, this._metaObject.ProjectHandle, this._metaObject.ObjectGuid))
								{
									if (imageUtility2.AdditionalTypeInfosExist(stImageId, this._metaObject.ProjectHandle, this._metaObject.ObjectGuid))
									{
										stImageId = imageUtility.GetDefaultInitValue(stImageId);
									}
								}
							}
						}
					}

					// Each suffix gives its own key joined by '-': id "Pool.Btn" with suffixes
					// "Pressed|Released" counts "Pool.Btn-Pressed" and "Pool.Btn-Released".
					for (int i = 0; i < stAddToKeyArray.Length; ++i)
					{
						string stResultKey = stImageId;
						if (!String.IsNullOrEmpty(stAddToKeyArray[i]))
						{
							stResultKey = stResultKey + '-' + stAddToKeyArray[i];
						}
						// The return value is ignored, so an id without a pool produces no warning
						// from this checker.
						AddImagePoolItem(stResultKey, fromStyle, elem);
					}
				}
				
			}
		}

		/// <summary>
		/// The background bitmap counts with the image's own size and a fixed scale type, searched
		/// in the object's own scope; nothing is counted when the object is not a visual object or
		/// the bitmap is disabled.
		/// </summary>
		public void CheckOfSingleVisualObjectCompleted()
		{
			IVisualObject visualObject = this._metaObject.Object as IVisualObject;
			if (visualObject != null)
			{
				IBackgroundSettings settings = ((IVisualElemList3)visualObject.VisualElemList).Background;
				if (settings.UseBackgroundBitmap)
				{
					AddImagePoolItem(settings.BackgroundBitmapId, false, null, true, ScaleType.Fixed);
				}
			}
		}

		public void UpdateObjectAfterLastCheck()
		{
		}
	}
	#endregion

	#region FontConstraintChecker
	/// <summary>
	/// Warns when a font used by an element is not in the target's list of supported names, sizes
	/// and styles.
	/// </summary>
	internal class FontConstraintChecker : StlyeBaseConstraintChecker
	{
		/// <summary>
		/// Null when there is no target constraint provider or no font list; Check then does
		/// nothing.
		/// </summary>
		private IVisualTargetFont[] _fonts;
		private IVisualErrorHandler _errorHandler;
		public FontConstraintChecker()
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
				IVisualTargetFonts targetFonts = tc.TargetFonts;
				if(targetFonts != null)
				{
					this._fonts = targetFonts.TargetFonts;
				}
				else
				{
					this._fonts = null;
				}
			}
			else
			{
				this._fonts = null;
			}
			this._errorHandler = errorHandler;
		}

		public override bool CheckOnlyElement()
		{
			return false;
		}

		public override void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID)
		{
			// Only nodes whose path ends in "Font" are examined; Arial, 12 and regular are the
			// defaults for fields a font node does not supply.
			if (node.CompletePath.EndsWith("Font") && this._fonts != null)
			{
				IFontDescription font;
				string fName = "Arial";
				string fSize = "12";
				string fStyle = "regular";
				bool bFontData = false;
				// Three layouts are recognized: a font description object as the first value, a
				// five-item value list, or five child nodes whose first three hold name, size and
				// style.
				if (IsNewFormatFont(node, out font))
				{
					bFontData = true;
					INamedFontDescription fontDesc = font as INamedFontDescription;
					IVisualizationStyleEntry entry;
					// A named font that resolves to a Font entry of the active style is checked
					// with the style's font instead of the node's own description.
					if (fontDesc != null && this._style != null && this._style.TryGetEntry(fontDesc.Identifier, out entry) && entry.Type == VisualizationStyleEntryType.Font)
					{
						IVisualizationStyleFont styleFont = (IVisualizationStyleFont)entry.Value;
						fName = styleFont.Name;
						fSize = styleFont.Size.ToString();
						fStyle = DeriveStringFontStyle(uint.Parse(Utilities.ConvertFontStyle(styleFont.Style)));
					}
					else
					{
						fName = font.Name;
                        // The double-precision size is used when it is above 0.1 and the compiler
                        // version flag is set; otherwise the integer size is used.
                        float fHeight = (font is IFontDescription3 && (float)((IFontDescription3)font).DoubleFontSize > 0.1
							&& CompilerVersions.GE_V35_11_10) 
                            ? (float)((IFontDescription3)font).DoubleFontSize : font.Size;
                        fSize = String.Format("{0}", fHeight);
						fStyle = DeriveStringFontStyle(Utilities.ConvertFontStyle(font));
					}
				}
				else if (node.ChildCount == 5 && node is IStructuredTypeNodeHasValue && ((IStructuredTypeNodeHasValue)node).Value is ArrayList && ((ArrayList)((IStructuredTypeNodeHasValue)node).Value).Count == 5)
				{
					bFontData = true;
					ArrayList list = ((IStructuredTypeNodeHasValue)node).Value as ArrayList;
					
					Object nameValue = list[0];
					Object sizeValue = list[1];
					Object styleValue = list[2];

					if (nameValue != null && !string.IsNullOrEmpty((string)nameValue))
					{
						fName = nameValue.ToString();
					}
					if (sizeValue != null)
					{
						fSize = sizeValue.ToString();
					}
					if (styleValue != null)
					{
						// The unboxing cast requires the stored style to be a boxed uint.
						fStyle = DeriveStringFontStyle((uint)styleValue);
					}					
				}
				else if(node.ChildCount == 5)
				{
					bFontData = true;
					ITypeNode child0 = node.GetChild(0);
					Object nameValue = ((IBasicTypeNode)node.GetChild(0)).Value;
					Object sizeValue = ((IBasicTypeNode)node.GetChild(1)).Value;
					Object styleValue = ((IBasicTypeNode)node.GetChild(2)).Value;

					// An empty name keeps the default Arial.
					if (nameValue != null && !string.IsNullOrEmpty((string)nameValue))
					{
						fName = nameValue.ToString();
					}
					if (sizeValue != null)
					{
						fSize = sizeValue.ToString();
					}
					if (styleValue != null)
					{
						fStyle = DeriveStringFontStyle((uint)styleValue);
					}										
				}
				// bFontData stays false for font nodes in none of the three layouts, and such
				// nodes are not checked.
				if (bFontData)
				{
					bool bFound = false;
					string stSize = fSize;
					foreach(IVisualTargetFont targetFont in this._fonts)
					{
						int nSize = 0;
						double nSizeDouble = 0;
                        // The size is scaled by 3/4 before it is compared with the target's size
                        // strings: "16" becomes "12", and "15" gives 11.25, rounded to "11". If
                        // neither parse succeeds, the text is compared unchanged.
                        if (Double.TryParse(fSize, out nSizeDouble))
                        {
                            int nReal = (int)Math.Round(nSizeDouble * 3d / 4d);
                            stSize = nReal.ToString();
                        }
                        else if (Int32.TryParse(fSize, out nSize))
						{
							stSize = (nSize * 3 / 4).ToString();
						}
						// The name comparison is exact and case-sensitive, and name, size and
						// style must all match on the same target font.
						if (targetFont.FontName.Equals(fName) 
							&& targetFont.Sizes.Contains(stSize)
							&& targetFont.Styles.Contains(fStyle))
						{
							bFound = true;
							break;
						}
					}
					// With an empty target list the loop never runs, so every font warns and the
					// message shows the unconverted size.
					if (!bFound)
					{
						string sMsg = String.Format(Strings.UnsupportedTargetFont_Error, fName, stSize, fStyle);
						this._errorHandler.AddError(VisualErrorSeverity.Warning, sMsg, this.GetSourcePosition(iElemIndexOrID, node));
					}
				}
			}
		}

		/// <summary>
		/// True only when the node carries an ArrayList value whose first item is an
		/// IFontDescription; font is null on every false result.
		/// </summary>
		private bool IsNewFormatFont(ITypeNode node, out IFontDescription font)
		{
			font = null;
			IStructuredTypeNodeHasValue node2 = node as IStructuredTypeNodeHasValue;
			if (node2 == null || node2.Value == null)
			{
				return false;
			}
			ArrayList value = node2.Value as ArrayList;
			if (value == null || value.Count < 1)
			{
				return false;
			}
			font = (value[0] as IFontDescription);
			return font != null;
		}

		/// <summary>
		/// Bit 2 means bold and bit 1 means italic: 3 gives "bold_italic", 2 gives "bold", 1 gives
		/// "italic", and 0 gives "regular".
		/// </summary>
		private string DeriveStringFontStyle(uint uiValue)
		{
			if ((uiValue & 2u) != 0
				&& (uiValue & 1u) != 0)
			{
				return "bold_italic";
			}
			if ((uiValue & 2u) != 0)
			{
				return "bold";
			}
			if ((uiValue & 1u) != 0)
			{
				return "italic";
			}
			return "regular";
		}
	}
	#endregion
}
