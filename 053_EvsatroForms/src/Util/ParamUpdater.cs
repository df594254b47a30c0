using System;
using System.Collections.Generic;
using System.Globalization;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Forms.Util
{
    /// <summary>
    /// Reads and writes the parameters of the connector an editor holds, by parameter id.
    /// </summary>
    internal static class ParamUpdater
    {
        /// <summary>Whether the editor's connector has the parameter.</summary>
        public static bool ExistsParameter(IEditor editor, long parameterId)
        {
            return ParameterHelper.GetConnectorParameter(parameterId, editor.GetObject<IConnector>(false)) != null;
        }

        /// <summary>
        /// Sets the parameter of the editor's connector, opened for modifying, to the value unless it
        /// holds it already (as the comparer compares; ordinal without one). A missing parameter is
        /// passed over when ignoreNull is set.
        /// </summary>
        public static void UpdateParameterValue(string value, IEditor editor, long parameterId, bool ignoreNull, IEqualityComparer<string> comparer)
        {
            var parameter = ParameterHelper.GetConnectorParameter(parameterId, editor.GetObject<IConnector>(true));
            if (parameter == null)
            {
                if (ignoreNull)
                {
                    return;
                }

                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The connector has no parameter {0}.", parameterId), nameof(parameterId));
            }

            if (!(comparer ?? StringComparer.Ordinal).Equals(parameter.Value, value))
            {
                parameter.Value = value;
            }
        }
    }
}
