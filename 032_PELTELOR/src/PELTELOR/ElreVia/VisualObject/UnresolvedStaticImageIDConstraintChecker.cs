namespace PELTELOR.ElreVia.VisualObject
{
	using System;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.ImagePool;
	using PELTELOR.ElreVia.VisualElem;
	using PELTELOR.ElreVia.VisualStyles;
	
	/// <summary>
	/// Warns when an image-editor property names an image ID that no image pool reachable from the
	/// checked object contains.
	/// </summary>
	internal class UnresolvedStaticImageIDConstraintChecker : BaseConstraintChecker, IVisualConstraintChecker2
	{
		#region Attributes
		IVisualErrorHandler _errorHandler;
		IVisualConstraintCheckerCache _constraintCheckerCache;
		IMetaObject _metaObject;
		#endregion
		
		
		#region Constructor
		/// <summary>
		/// Creates a new instance of the UnresolvedStaticImageIDConstraintChecker class
		/// </summary>
		public UnresolvedStaticImageIDConstraintChecker()
		{
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Inits this constraint checker. Called before it will be usd.
		/// </summary>
		/// <param name="targetProviders">Provides access to available targets</param>
		/// <param name="errorHandler">the handler for reporting warnings and errors.</param>
		public override void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler)
		{
			_errorHandler = errorHandler;
		}

		public override bool CheckOnlyElement()
		{
			return false;
		}		
		
		/// <summary>
		/// Checks a single visual element. The element is specified by <code>elem</code> and it's <code>type</code>. <code>Index</code> can be used for addressing the element in error messages.
		/// </summary>
		/// <param name="node">the node of the element to check.</param>
		/// <param name="elem">the visual element to check.</param>
		/// <param name="iElemIndexOrID">the visual element's index or id.</param>
		public override void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID)
		{
			// Compilers older than V3.5.8 get no check at all, so older projects never see this
			// warning.
			if(CompilerVersions.LT_V35_8) return;

			if (node.Attributes.HasAttribute("EditorType"))
			{
				bool isOptional = false;
				if (node.Attributes.GetAttributeValue("EditorType")=="Image" || node.Attributes.GetAttributeValue("EditorType")=="ImageWithDefaultValue")
				{
					if (node.Attributes.GetAttributeValue("EditorType")=="ImageWithDefaultValue")
					{
						isOptional = true;
					}
					
					if (node is IBasicTypeNode)
					{
						IBasicTypeNode basicTypeNode = node as IBasicTypeNode;
						
						// A null value means nothing is assigned, which is not an unresolved
						// reference.
						if (basicTypeNode.Value == null)
						{
							return;
						}
						
						string value = (string) basicTypeNode.Value;
						
						// An empty string, and "<default>" on an optional image property, fall
						// back to a default image and must not warn.
						if ((value == string.Empty) || (isOptional && value.Equals("<default>")))
						{
							return;
						}
						else
						{
							IImagePoolSearcher2 ips = APEnvironment.CreateImagePoolSearcher();
							// Uses _metaObject, which is set only by the five-argument Init; after
							// the two-argument Init alone it is still null here.
							ips.Initialize(_metaObject.ProjectHandle, _metaObject.ObjectGuid, false);
							IImagePoolObject resultingImagePool = ips.SearchForImagePool(value);
							
							// Starts as true and is cleared only when the ID is found in the
							// matching pool, so every failed step ends in the warning.
							bool isReferenced = true;
							int resultedIndex = 0;
							
							if (resultingImagePool != null)
							{
								bool isImagePoolObjSpecified = true;
								// "Pool.Id" and "X.Pool.Id" name a pool explicitly, and the found
								// pool must carry that name. A plain "Id" has one element and
								// accepts whatever pool the search found.
								string[] valueElements = value.Split('.');
								
								if (valueElements.Length == 2)
								{
									if (!resultingImagePool.MetaObject.Name.Equals(valueElements[0]))
									{
										isImagePoolObjSpecified = false;
									}
								}
								else if (valueElements.Length == 3)
								{
									if (!resultingImagePool.MetaObject.Name.Equals(valueElements[1]))
									{
										isImagePoolObjSpecified = false;
									}
								}

								// The ID is always the last dot-separated part, e.g. "Images.Logo"
								// gives "Logo".
								string idName = valueElements[valueElements.Length - 1];
								if (isImagePoolObjSpecified && resultingImagePool.ContainsID(idName, ref resultedIndex))
								{
									isReferenced = false;
								}
							}
							
							if (isReferenced)
							{
								_errorHandler.AddError(VisualErrorSeverity.Warning, Strings.Warning_ConstraintChecker_UnresolvedStaticImageId, GetSourcePosition(iElemIndexOrID, node));
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The richer init overload; it is the only one that stores the meta object and cache
		/// needed by Check.
		/// </summary>
		public void Init(	IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler,
		                 	IVisualConstraintCheckerCache constraintCheckerCache, IMetaObject metaObject, 
                                  IVisualizationStyle activeStyle)
		{
			_constraintCheckerCache = constraintCheckerCache;
			_metaObject = metaObject;
			_errorHandler = errorHandler;
		}
		#endregion
	}
}
