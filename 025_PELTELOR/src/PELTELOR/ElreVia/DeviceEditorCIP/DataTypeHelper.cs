/*
 * Returns the bit size of an IEC type declaration by parsing it with the language model and
 * multiplying its byte size by 8, or 0 for null or empty text.
 */
using System;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.LanguageModel;
using System.Windows.Forms;

namespace _3S.ElreVia.DeviceEditorCIP
{
    public static class DataTypeHelper
    {
        public static UInt32 GetDataTypeBitSize(string stIECDataType)
        {
            if (!string.IsNullOrEmpty(stIECDataType))
            {
                IScanner sw = APEnvironment.LanguageModelMgr.CreateScanner(stIECDataType, false, false, false, false);
                IParser2 parser = APEnvironment.LanguageModelMgr.CreateParser(sw) as IParser2;

                return (UInt32)(parser.ParseTypeDeclaration().Size(null))*8;
            }


            return 0;
        }
    }
}
