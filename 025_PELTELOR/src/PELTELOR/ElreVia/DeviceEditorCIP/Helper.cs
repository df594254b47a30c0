/*
 * Static checks used when editing EtherNet/IP devices, each returning false when the check fails.
 * CheckValues parses an IEC type with the language model and scans a comma-separated value list
 * against it. CheckRPI compares an RPI with the bus task cycle. CheckDuplicateIP looks for another
 * EtherNet/IP connector under the scanner with the same IP text.
 */
using System;
using System.Windows.Forms;

using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;
using _3S.ElreVia.Core.LanguageModel;



namespace _3S.ElreVia.DeviceEditorCIP
{
    public static class Helper
    {
        /// <summary>
        /// Module type of an EtherNet/IP device
        /// </summary>
        private const int MODULETYPE_ETHERNETIP = 101;

        public static bool CheckValues(string stDatatype, string stValues)
        {
            // Any exception in the try block, whether thrown below for a rejected token or raised
            // while parsing or scanning, makes the method return false rather than propagate.
            try
            {
                IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stDatatype, false, false, false, false);
                IParser2 parser = (IParser2)APEnvironment.LanguageModelMgr.CreateParser(scanner);
                ICompiledType type = parser.ParseTypeDeclaration();
                //%m = number of member
                int size = type.Size(null);
                //(%b/%m) = size of member
                int bsize = type.BaseType.Size(null);
                //%count = number of parsed member
                int count = 0;
                
                // Spaces are removed and each value gets the base type's text and '#' as prefix,
                // e.g. values "1, 2,3" become T#1,T#2,T#3 where T is that text.
                string newSearch = type.BaseType + "#" + stValues.Replace(" ", "").Replace(",", ","+type.BaseType+"#");
                scanner.Initialize(newSearch);

                IToken token;

                bool over;
                Operator opera;
                bool wasError;
                ulong ullValue;
                double linkeWertReal;


                scanner.GetNext(out token);
                do
                {
                    //TokenType.IntegerLiteral
                    if ((token.Type & TokenType.IntegerLiteral) != TokenType.None)
                    {
                        scanner.GetInteger(token, out ullValue, out over, out opera, out wasError);
                        if (wasError)
                        {
                            throw new Exception();
                        }
                    }
                    //TokenType.KeBuL
                    if ((token.Type & TokenType.KeBuL) != TokenType.None)
                    {
                        scanner.GetBoolean(token);
                    }
                    //TokenType.RealLiteral
                    if ((token.Type & TokenType.RealLiteral) != TokenType.None)
                    {
                        // Real literals are accepted only when the base type is float or double.
                        if ((type.BaseType.Class & TypeClass.Float) == TypeClass.None && (type.BaseType.Class & TypeClass.Double) == TypeClass.None)
                        {
                            throw new Exception();
                        }
                        scanner.GetReal(token, out linkeWertReal, out opera, out wasError);
                        if (wasError)
                        {
                            throw new Exception();
                        }
                    }
                    //TokenType.String
                    if ((token.Type & TokenType.String) != TokenType.None)
                    {
                        //Error: String
                        throw new Exception();
                    }
                    // Every non-comma token counts as one value. More values than size / bsize
                    // members are rejected, and fewer are accepted.
                    if ((token.Type & TokenType.Comma) == TokenType.None)
                    {
                        count += 1;
                    }

                    if (count > (size / bsize))
                    {
                        //Error: to many values
                        throw new Exception();
                    }
                    scanner.GetNext(out token);

                } while ((token.Type & TokenType.Null) == TokenType.None);

                return true;
            }
            catch
            {
            }
            return false;
        }

        public static bool CheckRPI(UInt32 uiRPI, IDeviceObject2 scanner)
        {
            Int64 cycle = CIPHelper.GetBusTaskCycleTime(scanner);
            //RPI must be a multiple of cycle
            if (uiRPI == 0 || cycle == 0 || ((Int64)uiRPI % cycle) != 0)
            {
                // e.g. a cycle of 4000 accepts an RPI of 8000 but rejects 6000; a zero RPI or zero
                // cycle is rejected as well.
                return false;
            }
            return true;
        }

        public static bool CheckDuplicateIP(IConnector adapter, IConnector9 scanner)
        {
            // Null arguments count as no duplicate and return true.
            if (adapter != null && scanner != null)
            {
                EthernetIPDevice eAdapter = new EthernetIPDevice(adapter);
                string s1 = eAdapter.GetIP();
                using (IIoModuleIterator iterator = scanner.CreateModuleIterator())
                {
                    // Only the first child and its siblings, as walked by MoveToFirstChild and
                    // MoveToNextSibling, are checked.
                    if (iterator.MoveToFirstChild())
                    do
                    {
                        if (iterator.Current.IsConnector)
                        {
                            using (IIoModuleEditorHelper helper = iterator.Current.CreateEditorHelper())
                            {
                                IConnector9 c = (IConnector9)helper.GetConnector(false);
                                // The adapter itself is skipped by reference comparison, and only
                                // connectors of module type 101 are compared.
                                if(adapter != c && c.ModuleType == MODULETYPE_ETHERNETIP) // Ethernet
                                {
                                    EthernetIPDevice eDevice = new EthernetIPDevice(c);
                                    string s2 = eDevice.GetIP();
                                    // IP texts are compared with ordinal string equality, so the
                                    // same address written differently doesn't count as a
                                    // duplicate.
                                    if(s1.Equals(s2))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    } while (iterator.MoveToNextSibling());
                }
            }
            return true;
        }
    }

}
