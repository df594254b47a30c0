/*
 * Serves a table element bound to a two-dimensional array. Each call from the element's function
 * block carries a call-type code and cell indexes, and reads or writes the matching cell through
 * an online variable held by a MonitoringTable. One of the public Initialize overloads must run
 * first to supply the initialization parameters and, optionally, the designer's member path. The
 * first ElementCall then resolves the bound variable name and the stored array description from
 * the visual element, builds the monitoring table, and checks that the array on the device still
 * matches the configured one, reporting an error if not. Results and status flags such as
 * out-of-bounds and type mismatch are written back into the call parameter object.
 */
using System;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuInterfaceExtensions;
using PELTELOR.ElreVia.VisuElementImplementationExtensions.ComplexElementCall;
using PELTELOR.ElreVia.LanguageModelUtilities;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.VisuFbAnalyzeTwoDimensionalArray
{
	/// <summary>
	/// 2 dimensional array complex element call to handle table objects.
	/// </summary>
	[TypeGuid("{90EF91D8-7289-49DC-9BB5-762BFDEE41CF}")]
	public sealed class TwoDimensionalArrayComplexElementCall : IComplexElementCall, IComplexElementCallInitialized2, IComplexElementCallInitialized
	{
		/// <summary>
		/// Appended to the designer's complete path with a dot, giving the member path whose value
		/// holds the stored IArrayVariableDescription.
		/// </summary>
		internal static readonly string ARRAY_TYPE_MEMBER = "m_DataArrayType";

		private IComplexElementCallInitializeParameters _initParams = null;
		/// <summary>
		/// Guards the one-time setup in the private Initialize. It is set even when setup finds
		/// nothing or reports an error, so setup and its error message happen at most once per
		/// instance.
		/// </summary>
		private bool _bInitialized = false;
		/// <summary>
		/// Comes from the designer value passed to Initialize(initParams, value). While it stays
		/// null or empty, no variable name, array description or monitoring table is resolved.
		/// </summary>
		private string _stCompletePath = null;
		// the variable name attached to this table (e.g. "PLC_PRG.arTable")
		private string _stVariableName = string.Empty;

		// the dynamic array info
		private IArrayVariableDescription _arrayVariableDescription = null;
		// the used interface to call methods on the client fb
		private IVisuFbAnalyzeTwoDimensionalArray _visuFbAnalyzeTwoDimensionalArray = null;
		// the parameters for the call
		private IVisuStructTwoDimensionalArrayElementCallParam _callParams = null;
		// the monitor and write helper object
		private MonitoringTable _monitoringTable = null;
		// the visual element
		private IVisualElem _visualElem = null;
		// the table complex element delegate
		private ITableComplexElementDelegate4 _tableComplexElementDelegate = null;

		/// <summary>
		/// Codes compared against m_icalltype as shorts. UNDEFINED and any unlisted code reach the
		/// default case and do nothing.
		/// </summary>
		private enum EArrayComplexElementCallType : short 
		{
			UNDEFINED= 0,
			INITIALIZE = 1,
            ENABLE_MONITORING = 2,
            MONITOR_SUBRANGE = 3,
            GET_VALUE_AS_STRING = 4,
            GET_VALUE_AS_REAL = 5,
            GET_VALUE = 6,
            SET_VALUE_AS_REAL = 7,
            SET_VALUE= 8,
            CONVERT_TO_STRING = 9,
            GET_CHECKSUM = 10
		};

		#region IComplexElementCall Members

		/// <summary>
		/// The not used element call.
		/// </summary>
		/// <param name="pVisElement">The visual element.</param>
		/// <param name="parentVis">The visualisation.</param>
		/// <param name="dwFlags">The flags</param>
		/// <param name="globalContext">The global context.</param>
		/// <returns>Always returns true</returns>
		public bool ElementCall(IVisualElementIEC pVisElement, IVisualisationIEC parentVis, long dwFlags, IGlobalContext globalContext)
		{
			/* No action here. */
			return true;
		}

		/// <summary>
		/// The element call delegation with parameters.
		/// </summary>
		/// <param name="pVisElement">The visual element.</param>
		/// <param name="parentVis">The visualisation.</param>
		/// <param name="callParams">The call parameters specific to our implementation.</param>
		/// <param name="globalContext">The global context.</param>
		/// <returns>True on success, otherwise false.</returns>
		public bool ElementCall(IVisualElementIEC pVisElement, IVisualisationIEC parentVis, object callParams, IGlobalContext globalContext)
		{
			// decide what to do
			this.Initialize(pVisElement);

			// Parameter objects of any other type are ignored, and the call still returns true.
			if (callParams is IVisuStructTwoDimensionalArrayElementCallParam)
			{
				// Without an array description, for example when the designer path was missing or
				// its member had no value, every call type is skipped.
				if (_arrayVariableDescription != null)
				{
					// Kept in a field because DetermineColumnType, IsOutOfRange and IsNumericType
					// read the indexes and type from it.
					_callParams = (IVisuStructTwoDimensionalArrayElementCallParam)callParams;

					switch (_callParams.Get_m_icalltype())
					{
						case (short)EArrayComplexElementCallType.INITIALIZE:
							// The function block reference is taken only here, and the bounds are
							// pushed to it once. X runs over columns and Y over rows.
							_visuFbAnalyzeTwoDimensionalArray = _callParams.Get_m_pvisufbanalyzetwodimensionalarray();

							_visuFbAnalyzeTwoDimensionalArray.SetLowerBoundX(_arrayVariableDescription.FirstColumnIndex, globalContext);
							// Bounds are inclusive, so the upper one is first index plus count
							// minus 1. For example, FirstColumnIndex 1 and ColumnCount 5 give X
							// bounds 1 to 5.
							_visuFbAnalyzeTwoDimensionalArray.SetUpperBoundX((_arrayVariableDescription.FirstColumnIndex + _arrayVariableDescription.ColumnCount - 1), globalContext);
							_visuFbAnalyzeTwoDimensionalArray.SetLowerBoundY(_arrayVariableDescription.FirstRowIndex, globalContext);
							_visuFbAnalyzeTwoDimensionalArray.SetUpperBoundY((_arrayVariableDescription.FirstRowIndex + _arrayVariableDescription.RowCount - 1), globalContext);
							break;

						// Without a monitoring table, enabling and disabling have no effect.
						case (short)EArrayComplexElementCallType.ENABLE_MONITORING:
							if (_monitoringTable != null)
							{
								if (_callParams.Get_m_xenablemonitoring())
								{
									_monitoringTable.Resume(globalContext);
								}
								else
								{
									_monitoringTable.Suspend(globalContext);
								}
							}

							break;

						case (short)EArrayComplexElementCallType.MONITOR_SUBRANGE:
							if (_monitoringTable != null)
							{
								// Passes the caller's Y range, that is the rows, on to the
								// monitoring table.
								_monitoringTable.SetCurrentRange(_callParams.Get_m_diyindexfrom(), _callParams.Get_m_diyindexto(), globalContext);
							}

							break;

						case (short)EArrayComplexElementCallType.GET_VALUE_AS_STRING:
							// attention: this method is not called too often since we have the fbAnalyze fb which caches the data on peripheral calls.
							//	See: IVisuFbAnalyzeTwoDimensionalArray.GetValueAsString
							//			IVisuFbAnalyzeTwoDimensionalArray.UpdateCellBuffer

							// store empty string if there is something wrong
							_callParams.Set_m_svalue(string.Empty);

							// get the value
							if ((_monitoringTable != null) && (!IsOutOfRange()))
							{
								// GetOnlineVariable takes the row (Y) first and then the column
								// (X). IsOutOfRange, called just before, has already written
								// m_xindexoutofbounds.
								IVisuOnlineVariable onlineVariableElement = _monitoringTable.GetOnlineVariable(_callParams.Get_m_diindexy(), _callParams.Get_m_diindexx());

								if ((onlineVariableElement != null) && (onlineVariableElement.IsGood(globalContext)))
								{
									_callParams.Set_m_svalue(onlineVariableElement.GetValueAsString(globalContext));
								}

								// Reports the column's type class back through m_itype, so the
								// caller learns how to treat the cell.
								DetermineColumnType();
							}
							break;
						
						case (short)EArrayComplexElementCallType.GET_VALUE_AS_REAL:
							// attention: this method is not called too often since we have the fbAnalyze fb which caches the data on peripheral calls.
							//	See: IVisuFbAnalyzeTwoDimensionalArray.GetValueAsReal
							//			IVisuFbAnalyzeTwoDimensionalArray.UpdateCellBuffer

							_callParams.Set_m_svalue(string.Empty);

							// Runs before IsNumericType, which reads m_itype. If the column index
							// falls outside ColumnTypes, m_itype keeps whatever the caller passed.
							DetermineColumnType();
							if ((_monitoringTable != null) && (IsNumericType()) && (!IsOutOfRange()))
							{
								IVisuOnlineVariable onlineVariableElement = _monitoringTable.GetOnlineVariable(_callParams.Get_m_diindexy(), _callParams.Get_m_diindexx());

								if ((onlineVariableElement != null) && (onlineVariableElement.IsGood(globalContext)))
								{
									// The double value is narrowed to float for the REAL field.
									_callParams.Set_m_rvalue((float)onlineVariableElement.GetValueAsDouble(globalContext));
								}

								DetermineColumnType();
							}
							break;

						case (short) EArrayComplexElementCallType.SET_VALUE_AS_REAL:
							DetermineColumnType();
							// The mismatch flag is written before the range check, so a
							// non-numeric column reports a mismatch even for an out-of-range
							// index.
							bool bNotNummericType = !IsNumericType();
							_callParams.Set_m_xtypemismatch(bNotNummericType);
							if ((_monitoringTable != null) && (!bNotNummericType) && (!IsOutOfRange()))
							{
								IVisuOnlineVariable onlineVariableElement = _monitoringTable.GetOnlineVariable(_callParams.Get_m_diindexy(), _callParams.Get_m_diindexx());
								if (onlineVariableElement != null && onlineVariableElement.IsGood(globalContext))
								{
									// The write happens only when the cell's online variable is
									// present and good; otherwise nothing is written and no flag
									// says so.
									onlineVariableElement.WriteValueAsDouble(_callParams.Get_m_rvalue(), globalContext);
								}
							}
							break;

						case (short)EArrayComplexElementCallType.GET_VALUE:
							// Cleared to null first, so a missing table, a bad index or a bad
							// variable all yield null.
							_callParams.Set_m_pbyvalue(null);

							// get the value
							if ((_monitoringTable != null) && (!IsOutOfRange()))
							{
								IVisuOnlineVariable onlineVariableElement = _monitoringTable.GetOnlineVariable(_callParams.Get_m_diindexy(), _callParams.Get_m_diindexx());

								if ((onlineVariableElement != null) && (onlineVariableElement.IsGood(globalContext)))
								{
									_callParams.Set_m_pbyvalue(onlineVariableElement.GetValue(globalContext));
								}

								DetermineColumnType();
							}
							break;

						case (short)EArrayComplexElementCallType.CONVERT_TO_STRING:
							// Convert.ToString turns a null value into an empty string.
							_callParams.Set_m_svalue(Convert.ToString(_callParams.Get_m_pbyvalue()));
							break;

						case (short)EArrayComplexElementCallType.GET_CHECKSUM:
							if ((_monitoringTable != null) && (!IsOutOfRange()))
							{
								IVisuOnlineVariable onlineVariableElement = _monitoringTable.GetOnlineVariable(_callParams.Get_m_diindexy(), _callParams.Get_m_diindexx());

								if ((onlineVariableElement != null) && (onlineVariableElement.IsGood(globalContext)))
								{
									// m_dichecksum is written only for a good cell variable and
									// keeps its old value otherwise.
									_callParams.Set_m_dichecksum((int)onlineVariableElement.GetChecksum(globalContext));
								}
							}
							break;

						case (short)EArrayComplexElementCallType.SET_VALUE:
							// Sets m_itype from the column first, so the branch below picks the
							// numeric path or the Bool/String path by the column's type.
							DetermineColumnType();

							bool typeMismatch = false;
							object objValue = _callParams.Get_m_pbyvalue();
							if ((_monitoringTable != null) && (!IsOutOfRange()))
							{
								IVisuOnlineVariable onlineVariableElement = _monitoringTable.GetOnlineVariable(_callParams.Get_m_diindexy(), _callParams.Get_m_diindexx());

								if ((onlineVariableElement != null) && (onlineVariableElement.IsGood(globalContext)))
								{
									try
									{
										if (IsNumericType())
										{
											// Numeric also covers date and time classes, which are
											// written as numbers. Only InvalidCastException is
											// turned into a type mismatch; other exceptions from
											// the conversion or the write are not caught here.
											onlineVariableElement.WriteValueAsDouble(Convert.ToDouble(objValue), globalContext);
										}							
										else
										{
											// Type classes other than Bool, String and WString
											// write nothing and leave typeMismatch false.
											switch((TypeClass)_callParams.Get_m_itype())
											{
												case TypeClass.Bool:
													// The unboxing cast throws InvalidCastException when
													// the value is not a boxed bool, and that is
													// reported as a type mismatch.
													if(((bool)objValue) == true)
													{
														onlineVariableElement.WriteValueAsDouble(1.0d, globalContext);
													}
													else
													{
														onlineVariableElement.WriteValueAsDouble(0.0d, globalContext);
													}
													break;
												case TypeClass.String:
												case TypeClass.WString:
													// A value that is not a string makes the cast throw
													// InvalidCastException, which is reported as a type
													// mismatch.
													onlineVariableElement.WriteValueAsString((string)objValue, globalContext);
													break;
											}
										}
									}
									catch (InvalidCastException)
									{
										typeMismatch = true;
									}
								}
							}
							// Always written, so a mismatch flag from an earlier call is cleared
							// on success.
							_callParams.Set_m_xtypemismatch(typeMismatch);
							break;

						default:
							break;
					}
				}
			}

			// Returns true on every path; failures show only through the flags and values in the
			// call parameters.
			return true;
		}

		/// <summary>
		/// Initializes the specified complex element call with initialize parameters.
		/// </summary>
		/// <param name="initParams">The initialize parameters.</param>
		public void Initialize(IComplexElementCallInitializeParameters initParams)
		{
			// Stores the parameters that the lazy setup in the first ElementCall dereferences, so
			// this call or the other overload must come first.
			_initParams = initParams;
		}

		/// <summary>
		/// Preprocesses the dynamic array.
		/// </summary>
		/// <param name="array">The array.</param>
		public void PreprocessDynamicArray(ref object[] array)
		{
			// no implementation needed
		}
		
		#endregion

		#region IComplexElementCallInitialized Member
		/// <summary>
		/// Initializes the specified complex element call with initialize parameters.
		/// </summary>
		/// <param name="initParams">The initialize parameters.</param>
		/// <param name="value">An optional parameter given by the designer.</param>
		public void Initialize(IComplexElementCallInitializeParameters initParams, object value)
		{
			_initParams = initParams;

			// Only a string value is taken as the complete path, and anything else is ignored.
			if ((value != null) && (value is string))
			{
				_stCompletePath = (string)value;
			}
		}
		#endregion

		/// <summary>
		/// Initializes the specified visual element IEC.
		/// </summary>
		/// <param name="visualElementIEC">The visual element IEC.</param>
		private void Initialize(IVisualElementIEC visualElementIEC)
		{
			// Lazy one-time setup that needs the visual element, which only ElementCall supplies.
			if (!_bInitialized)
			{
				/* get the variables */
				if (_initParams.VisualizationData != null)
				{
					IVisualizationData visualizationData = _initParams.VisualizationData;
					// get the visual element object
					_visualElem = visualizationData.GetVisualElem(visualElementIEC);

					// The delegate is created only when visualization data exists, and it is later
					// used to read the client's declaration of the variable.
					_tableComplexElementDelegate = APEnvironment.CreateTableComplexElementDelegate();
					_tableComplexElementDelegate.Initialize(_visualElem);
				}

				if ((!string.IsNullOrEmpty(_stCompletePath)) && (_visualElem != null))
				{
					IVisualElemMember memberPath = _visualElem.GetVisualElemMember(_stCompletePath);

					if ((memberPath != null) && (memberPath.Value != null))
					{
						// The member's value is the bound variable name. A non-string value makes
						// it null, and the validation below is then skipped.
						_stVariableName = memberPath.Value as string;
					}

					// this is the hard coded one we have set in the fbAnalyze
					string stMemberPath = string.Format( "{0}.{1}", _stCompletePath, ARRAY_TYPE_MEMBER);
					IVisualElemMember member = _visualElem.GetVisualElemMember(stMemberPath);
					if ((member != null) && (member.Value != null))
					{
						_arrayVariableDescription = member.Value as IArrayVariableDescription;

						// The monitoring table is built only when the stored array description was
						// found.
						_monitoringTable = new MonitoringTable(_arrayVariableDescription, (IVisuOnlineManager)_initParams.VisuOnlineManager, visualElementIEC);
					}
				}

				if ((_arrayVariableDescription != null) && (_stVariableName != null))
				{
					// The language model context of the object that owns the element, used below
					// to evaluate constants and declarations.
					Guid gLanguageModelContext = TableComplexElementCall.GetLanguageModelContextGuid(APEnvironment.ObjectMgr.GetMetaObjectStub(_initParams.VisuContainingProjectHandle, _visualElem.OwningObjectGuid));

					bool bOk = true;

					if (bOk)
					{
						// Check if client has the same number of array elements (due to missing .cfg)
						bOk = CheckArrayBounds(_arrayVariableDescription.ArrayBounds, gLanguageModelContext);
					}

					if (bOk)
					{
						// Check if client has a different declaration (due to missing .cfg)
						string stArrayDeclarationClient = _tableComplexElementDelegate.GetVariableDeclarationInfo(_stVariableName, _initParams.VisuContainingProjectHandle, _visualElem.OwningObjectGuid, _initParams.OnlineApplication, gLanguageModelContext);
						bOk = CheckArrayDeclaration(_arrayVariableDescription.DataArrayType, stArrayDeclarationClient, gLanguageModelContext);
					}

					if (!bOk)
					{
						// The error is reported at the element's source position, but the array
						// description is kept, so later calls still run against it.
						string stErrorMessage = string.Format(StringsVisuElementImplementationExtensions.ArrayTypeMismatch_Error, _stVariableName, _visualElem.InstanceName);
						_initParams.VisuMessageManager.AddError(stErrorMessage, _initParams.SourcePosition);
					}
				}

				// we are done!
				_bInitialized = true;
			}
		}

		/// <summary>
		/// Parses the text as an expression and evaluates it as a constant with the given
		/// evaluator.
		/// </summary>
		private ILiteralValue GetLiteralValue(string stLiteral, IConstantEvaluator eval)
		{
			IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stLiteral, false, false, false, false);
			IParser parser = APEnvironment.LanguageModelMgr.CreateParser(scanner);
			IExpression expression = (parser as IParser2).ParseExpression();
			
			return eval.Evaluate(expression);
		}

		/// <summary>
		/// Compares every stored bound with the current value of its identifier and returns false
		/// at the first difference or evaluation failure; a null bound list passes. For example, an
		/// identifier that now evaluates to 12 against a stored 10 fails.
		/// </summary>
		private bool CheckArrayBounds(IArrayBoundDescription[] arrayBoundDescriptions, Guid gdLanguageModelContext)
		{
			bool bRetVal = true;

			if (arrayBoundDescriptions != null)
			{
				for (int i = 0; i < arrayBoundDescriptions.Length; i++)
				{
					try
					{
						// A fresh evaluation context and evaluator are created for every bound.
						IEvaluationContext evalContext = APEnvironment.LanguageModelUtilities.PreCompileUtils.CreateContext(_initParams.OnlineApplication, gdLanguageModelContext);
						IConstantEvaluator eval = APEnvironment.LanguageModelUtilities.PreCompileUtils.CreateConstantEvaluator(evalContext);
						
						ILiteralValue literalClient = GetLiteralValue(arrayBoundDescriptions[i].BoundIdentifier, eval);
						ILiteralValue literalConfig = GetLiteralValue(arrayBoundDescriptions[i].BoundValue.ToString(), eval);

						if (bRetVal)
						{
							// Kinds must match before values are compared, so SIGNED 10 against
							// UNSIGNED 10 fails.
							bRetVal = (literalConfig.KindOf == literalClient.KindOf);
						}

						if (bRetVal)
						{
							switch (literalConfig.KindOf)
							{
								case KindOfLiteral.BOOL:
									bRetVal = (literalConfig.Bool == literalClient.Bool);
									break;
								case KindOfLiteral.SIGNED:
									bRetVal = (literalConfig.SignedLong == literalClient.SignedLong);
									break;
								case KindOfLiteral.UNSIGNED:
									bRetVal = (literalConfig.UnsignedLong == literalClient.UnsignedLong);
									break;
								case KindOfLiteral.STRING:
									bRetVal = (literalConfig.String == literalClient.String);
									break;
								case KindOfLiteral.FLOAT:
									bRetVal = (literalConfig.Float == literalClient.Float);
									break;
								// Literals of any other kind count as equal.
								default:
									break;
							}
						}
						else
						{
							// A kind mismatch stops the loop at once. A value mismatch leaves
							// bRetVal false and stops it on the next pass.
							break;
						}
					}
					catch (LanguageModelUtilitiesException)
					{
						// A bound that cannot be evaluated counts as a mismatch.
						bRetVal = false;
						break;
					}
				}
			}

			return bRetVal;
		}

		/// <summary>
		/// Parses both declarations. Identical text passes. Otherwise both must be arrays with the
		/// same base type text and the same number of dimensions, and the lower and upper borders
		/// of the first dimension must evaluate to the same signed values. For example, ARRAY[1..N]
		/// OF INT with N equal to 10 matches ARRAY[1..10] OF INT.
		/// </summary>
		private bool CheckArrayDeclaration(string stArrayDeclarationAtConfigurationTime, string stArrayDeclarationCurrent, Guid gdLanguageModelContext)
		{
			// Parse the string with the type from configuration time
			IScanner consCell = APEnvironment.LanguageModelMgr.CreateScanner(stArrayDeclarationAtConfigurationTime, false, false, false, false);
			IParser typeParser = APEnvironment.LanguageModelMgr.CreateParser(consCell);
			ICompiledType arrayDeclarationAtConfigurationTime = typeParser.ParseTypeDeclaration();

			// Parse the string with the current type
			IScanner typeScanner = APEnvironment.LanguageModelMgr.CreateScanner(stArrayDeclarationCurrent, false, false, false, false);
			IParser currentTypeParser = APEnvironment.LanguageModelMgr.CreateParser(typeScanner);
			ICompiledType currentArrayDeclaration = currentTypeParser.ParseTypeDeclaration();
			// A declaration that fails to parse counts as a mismatch.
			if (arrayDeclarationAtConfigurationTime == null || currentArrayDeclaration == null)
				return false;

			// Array data type the same?
			if (arrayDeclarationAtConfigurationTime.ToString().Equals(currentArrayDeclaration.ToString()))
			{
				return true;
			}

			bool bRetVal = true;
			IArrayType currentArrayType = null;
			IArrayType arrayTypeAtConfigurationTime = null;

			if (bRetVal)
			{
				currentArrayType = currentArrayDeclaration as IArrayType;
				arrayTypeAtConfigurationTime = arrayDeclarationAtConfigurationTime as IArrayType;
				bRetVal = ((currentArrayType != null) && (arrayTypeAtConfigurationTime != null));
			}

			// Base type the same? (e.g. BOOL or REAL)
			if (bRetVal)
			{
				bRetVal = arrayTypeAtConfigurationTime.Base.ToString().Equals(currentArrayType.Base.ToString());
			}

			// Array bounds the same?
			if (bRetVal)
			{
				bRetVal = arrayTypeAtConfigurationTime.Dimensions.Length == currentArrayType.Dimensions.Length;
			}

			try
			{
				IConstantEvaluator eval = null;

				if (bRetVal)
				{
					IEvaluationContext evalContext = APEnvironment.LanguageModelUtilities.PreCompileUtils.CreateContext(_initParams.OnlineApplication, gdLanguageModelContext);
					eval = APEnvironment.LanguageModelUtilities.PreCompileUtils.CreateConstantEvaluator(evalContext);

					// eval is always set when this block or the next one runs, because both
					// require bRetVal to be true, and bRetVal only stays true through this branch.
					ILiteralValue literalAtConfigurationTime = eval.Evaluate(arrayTypeAtConfigurationTime.Dimensions[0].LowerBorder);
					ILiteralValue literalCurrent = eval.Evaluate(currentArrayType.Dimensions[0].LowerBorder);
					bRetVal = literalAtConfigurationTime.SignedLong == literalCurrent.SignedLong;
				}

				if (bRetVal)
				{
					ILiteralValue literalAtConfigurationTime = eval.Evaluate(arrayTypeAtConfigurationTime.Dimensions[0].UpperBorder);
					ILiteralValue literalCurrent = eval.Evaluate(currentArrayType.Dimensions[0].UpperBorder);
					bRetVal = literalAtConfigurationTime.SignedLong == literalCurrent.SignedLong;
				}
			}
			catch (LanguageModelUtilitiesException)
			{
				// A border that cannot be evaluated counts as a mismatch.
				bRetVal = false;
			}

			return bRetVal;
		}

		private void DetermineColumnType()
		{
			if (_arrayVariableDescription != null)
			{
				TypeClass[] classes = _arrayVariableDescription.ColumnTypes;

				if (classes != null)
				{
					// Converts the array's X index to a zero-based index into ColumnTypes. For
					// example, FirstColumnIndex 1 and X 3 select classes[2]. Indexes outside that
					// range leave m_itype unchanged.
					int columnIndex = _callParams.Get_m_diindexx() - _arrayVariableDescription.FirstColumnIndex;
					if ((columnIndex >= 0) && (columnIndex < classes.Length))
					{
						TypeClass type = classes[columnIndex];
						_callParams.Set_m_itype((short)type);
					}
				}
			}
		}

		private bool IsOutOfRange()
		{
			bool bRetVal = false;

			if (_arrayVariableDescription != null)
			{
				if (_callParams != null)
				{
					int diindexx = _callParams.Get_m_diindexx();
					int diindexy = _callParams.Get_m_diindexy();

					int lowerBoundX = _arrayVariableDescription.FirstColumnIndex;
					int lowerBoundY = _arrayVariableDescription.FirstRowIndex;
					int upperBoundX = _arrayVariableDescription.FirstColumnIndex + _arrayVariableDescription.ColumnCount -1;
					int upperBoundY = _arrayVariableDescription.FirstRowIndex + _arrayVariableDescription.RowCount -1;
					
					// Bounds are inclusive. For example, FirstRowIndex 0 and RowCount 4 accept Y
					// from 0 to 3, and Y 4 is out of range.
					bRetVal = (lowerBoundX > diindexx || diindexx > upperBoundX || lowerBoundY > diindexy || diindexy > upperBoundY);
				}
			}

			// Every caller has already set _callParams, so the out-of-bounds flag is written on
			// each check and cleared when the index is valid.
			_callParams.Set_m_xindexoutofbounds(bRetVal);
			return bRetVal;
		}

		private bool IsNumericType()
		{
			bool bRetVal = false;
			if (_callParams != null)
			{
				TypeClass iType = (TypeClass)_callParams.Get_m_itype();
				// Date, time and time-of-day classes count as numeric here, so they are read and
				// written through the double accessors.
				bRetVal =  (
					(iType == TypeClass.Byte) ||
					(iType == TypeClass.Word) ||
					(iType == TypeClass.DWord) ||
					(iType == TypeClass.LWord) ||
					(iType == TypeClass.SInt) ||
					(iType == TypeClass.USInt) ||
					(iType == TypeClass.Int) ||
					(iType == TypeClass.DInt) ||
					(iType == TypeClass.LInt) ||
					(iType == TypeClass.UInt) ||
					(iType == TypeClass.UDInt) ||
					(iType == TypeClass.ULInt) ||
					(iType == TypeClass.Real) ||
					(iType == TypeClass.LReal) ||
					(iType == TypeClass.Date) ||
					(iType == TypeClass.DateAndTime) ||
					(iType == TypeClass.Time) ||
					(iType == TypeClass.TimeOfDay)
					);
			}

			return bRetVal;
		}
	}
}
