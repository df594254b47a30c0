/*
 * Checks the serial settings of each COM connector returned by the injected connector source,
 * posting errors through the messager. Verify reads three enumeration parameters as key and
 * visible-name pairs. It first rejects two data-bit and stop-bit key combinations, and only then
 * sums the numeric bits against a ceiling, so a connector gets at most one error.
 */
using System;
using System.Globalization;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Devices;
using CdsObjectsHelper.Messages;
using CommunityToolkit.Diagnostics;
using NextoSystem.CpuConnectors.Services;
using NextoSystem.LanguageModel.Actions;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Verifications.COM
{
    internal class VerifySerialParameters : IBeforeCompileNextoSystemAction
    {
        /// <summary>
        /// Ceiling for data bits plus stop bits plus one parity bit; a total of exactly 11 still
        /// passes.
        /// </summary>
        private const int MaxSerialDataBits = 11;

        private readonly IMessager messager;
        private readonly IParameterHelper parameterHelper;
        private readonly IGetNextoCpuComConnectors getNextoCpuComConnectors;

        public VerifySerialParameters(IMessager messager, IParameterHelper parameterHelper, IGetNextoCpuComConnectors getNextoCpuComConnectors)
        {
            Guard.IsNotNull(messager, nameof(messager));
            Guard.IsNotNull(parameterHelper, nameof(parameterHelper));
            Guard.IsNotNull(getNextoCpuComConnectors, nameof(getNextoCpuComConnectors));

            this.messager = messager;
            this.parameterHelper = parameterHelper;
            this.getNextoCpuComConnectors = getNextoCpuComConnectors;
        }

        public void Execute()
        {
            foreach (IExplicitConnector connector in this.getNextoCpuComConnectors.Execute())
            {
                Verify(connector);
            }
        }

        public void Verify(IExplicitConnector connector)
        {
            var (dataBitsKey, dataBits) = GetParameterKeyValue(connector, 4);
            var (stopBitsKey, stopBits) = GetParameterKeyValue(connector, 5);
            string parity_key = GetParameterKeyValue(connector, 3).Item1;
            var container = connector.MetaObject;
            var incorrectConnector = (container.ProjectHandle, container.ObjectGuid);

            // Rejects data-bits key "5" with stop-bits key "2", and stop-bits key "3" with any
            // other data-bits key.
            if ((dataBitsKey == "5" && stopBitsKey == "2") ||
                (dataBitsKey != "5" && stopBitsKey == "3"))
            {
                this.messager.Add(incorrectConnector, Severity.Error, Strings.ComPageControl_DataStopBits_Invalid, dataBits, stopBits);
                return;
            }

            // The visible names must be invariant-culture numbers here, or decimal.Parse throws.
            decimal numDataBits = decimal.Parse(dataBits, CultureInfo.InvariantCulture);
            int clean_par = parity_key != "0" ? 1 : 0;
            decimal numStopBits = decimal.Parse(stopBits, CultureInfo.InvariantCulture);
            // Example: names "8" and "2" with a parity key other than "0" give 8 + 2 + 1 = 11 and
            // pass; "9" instead of "8" gives 12 and an error.
            if ((numDataBits + numStopBits + clean_par) > MaxSerialDataBits)
            {
                this.messager.Add(incorrectConnector, Severity.Error, Strings.ComPageControl_BitsPerChar_Invalid);
            }
        }

        /// <summary>
        /// Returns the parameter's stored key and the visible name of the enumeration entry that
        /// key selects.
        /// </summary>
        public (string, string) GetParameterKeyValue(IConnector connector, long parameterId)
        {
            IParameter parameter = this.parameterHelper.GetParameter(connector, parameterId);
            string keyData = parameter.Value;
            IEnumerationDataElement enumParameter = parameter as IEnumerationDataElement;
            string value = Convert.ToString(enumParameter.GetEnumerationValue(keyData, out _).VisibleName);
            return (keyData, value);
        }
    }
}
