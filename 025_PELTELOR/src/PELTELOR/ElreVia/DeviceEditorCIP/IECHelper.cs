namespace _3S.ElreVia.DeviceEditorCIP
{
	using _3S.ElreVia.Core;
	using _3S.ElreVia.Core.LanguageModel;

	internal class IECHelper
	{
		/// <summary>
		/// Calculate the length of a one dimensionalarray declaration
		/// </summary>
		/// <param name="stArray">The array declaration</param>
		/// <salutation>stArray as a string may have the form: 'ARRAY [0..((14 + 1) * 6 / 2) - 1] of CHAR' </salutation>
		public static int GetIECArrayLength(string stArray)
		{
			int len = 0;
			if (!string.IsNullOrEmpty(stArray))
			{
				IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stArray, false, false, false, false);
				IParser2 parser = (IParser2)APEnvironment.LanguageModelMgr.CreateParser(scanner);
				IArrayType arrayType = parser.ParseTypeDeclaration() as IArrayType;
				if (arrayType != null)
				{
					ILiteralExpression upUpperBorder = arrayType.Dimensions[0].UpperBorder as ILiteralExpression;
					ILiteralExpression upLowerBorder = arrayType.Dimensions[0].LowerBorder as ILiteralExpression;
					len = (int)(upUpperBorder.LongValue - upLowerBorder.LongValue) + 1;
				}
			}
			return len;
		}

		/// <summary>
		/// Get the base type class of a declared type
		/// </summary>
		/// <param name="stDataType">data type</param>
		/// <returns>Type class</returns>
		public static TypeClass GetBaseTypeClass(string stDataType)
		{
			if (!string.IsNullOrEmpty(stDataType))
			{
				IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stDataType, false, false, false, false);
				IParser2 parser = (IParser2)APEnvironment.LanguageModelMgr.CreateParser(scanner);
				IType baseType = parser.ParseTypeDeclaration().BaseType;
				return baseType.Class;
			}
			return default(TypeClass);
		}

		/// <summary>
		/// Get the base type class of a declared type
		/// </summary>
		/// <param name="stDataType">data type</param>
		/// <returns>Type class</returns>
		public static TypeClass GetClass(string stDataType)
		{
			if (!string.IsNullOrEmpty(stDataType))
			{
				IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stDataType, false, false, false, false);
				IParser2 parser = (IParser2)APEnvironment.LanguageModelMgr.CreateParser(scanner);
				IType baseType = parser.ParseTypeDeclaration();
				return baseType.Class;
			}
			return default(TypeClass);
		}
	}
}
