/*
 * Holds the name, the empty header and the Structured Text body of a generated POU that copies
 * single bits between the integrated I/O and the slot-00 variables. It also has a test that
 * recognises that POU by its type and name.
 */
using _3S.ElreVia.POUObject;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.ApplicationObject;

namespace Evsatro.DiagramEditor.Specials.ModbusTcpHeads
{
    public class Pous
    {
        public static class UpdateDigitalIo
        {
            /// <summary>
            /// IsUpdateDigitalIO looks the POU up by this name, so if the name is changed, an
            /// existing POU that still has the old name is no longer recognised.
            /// </summary>
            public static readonly string pouName = "UpdateDigitalIO";
            public static readonly string pouHeader = string.Empty;

            /// <summary>
            /// Bits 0–9 of SLOT00_NX5101_DigitalOutputs are written to outputs Q00–Q09, and inputs
            /// I00–I13 are written into bits 0–13 of SLOT00_NX5101_DigitalInputs. Data therefore
            /// flows into IntegratedIO for outputs and out of it for inputs, so both directions are
            /// refreshed on each run of the POU.
            /// </summary>
            public static readonly string pouBody =
    @" 
//Update Digital Output
IntegratedIO.DigitalOutputs.Q00 := SLOT00_NX5101_DigitalOutputs.0;
IntegratedIO.DigitalOutputs.Q01 := SLOT00_NX5101_DigitalOutputs.1;
IntegratedIO.DigitalOutputs.Q02 := SLOT00_NX5101_DigitalOutputs.2;
IntegratedIO.DigitalOutputs.Q03 := SLOT00_NX5101_DigitalOutputs.3;
IntegratedIO.DigitalOutputs.Q04 := SLOT00_NX5101_DigitalOutputs.4;
IntegratedIO.DigitalOutputs.Q05 := SLOT00_NX5101_DigitalOutputs.5;
IntegratedIO.DigitalOutputs.Q06 := SLOT00_NX5101_DigitalOutputs.6;
IntegratedIO.DigitalOutputs.Q07 := SLOT00_NX5101_DigitalOutputs.7;
IntegratedIO.DigitalOutputs.Q08 := SLOT00_NX5101_DigitalOutputs.8;
IntegratedIO.DigitalOutputs.Q09 := SLOT00_NX5101_DigitalOutputs.9;

//Update Digital Inputs
SLOT00_NX5101_DigitalInputs.0 := IntegratedIO.DigitalInputs.I00; 
SLOT00_NX5101_DigitalInputs.1 := IntegratedIO.DigitalInputs.I01; 
SLOT00_NX5101_DigitalInputs.2 := IntegratedIO.DigitalInputs.I02; 
SLOT00_NX5101_DigitalInputs.3 := IntegratedIO.DigitalInputs.I03; 
SLOT00_NX5101_DigitalInputs.4 := IntegratedIO.DigitalInputs.I04; 
SLOT00_NX5101_DigitalInputs.5 := IntegratedIO.DigitalInputs.I05; 
SLOT00_NX5101_DigitalInputs.6 := IntegratedIO.DigitalInputs.I06; 
SLOT00_NX5101_DigitalInputs.7 := IntegratedIO.DigitalInputs.I07; 
SLOT00_NX5101_DigitalInputs.8 := IntegratedIO.DigitalInputs.I08; 
SLOT00_NX5101_DigitalInputs.9 := IntegratedIO.DigitalInputs.I09; 
SLOT00_NX5101_DigitalInputs.10 := IntegratedIO.DigitalInputs.I10; 
SLOT00_NX5101_DigitalInputs.11 := IntegratedIO.DigitalInputs.I11; 
SLOT00_NX5101_DigitalInputs.12 := IntegratedIO.DigitalInputs.I12; 
SLOT00_NX5101_DigitalInputs.13 := IntegratedIO.DigitalInputs.I13; 
";

            /// <summary>
            /// Check the specified meta object stub indicates the updated system POU.
            /// </summary>
            /// <param name="mos">The meta object stub.</param>
            /// <returns>
            /// <c>true</c> if the specified meta object stub is a updated system POU; otherwise, <c>false</c>.
            /// </returns>
            public static bool IsUpdateDigitalIO(IMetaObjectStub mos)
            {
                // Both tests must pass: the stub's object type must implement IPOUObject, and the
                // name must match pouName exactly with an ordinal, case-sensitive comparison. For
                // example, a POU named updatedigitalio returns false.
                if (typeof(IPOUObject).IsAssignableFrom(mos.ObjectType) && mos.Name.Equals(pouName))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
