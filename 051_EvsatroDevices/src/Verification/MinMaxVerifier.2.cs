/*
 * Checks one device parameter against a range described by a validation parameter. The validation
 * parameter supplies ConnectorID, ID, Minimum and Maximum. The code finds the connector with that
 * id, looks up the parameter in its host set, and parses all values as invariant integers. It
 * returns a result that is either success or a formatted message. Every failure, including any
 * thrown exception, becomes a result rather than propagating.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using _3S.ElreVia.DeviceObject;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.Verification
{
  public class MinMaxVerifier : IParameterVerifier
  {
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exception catching is appropriate here")]
    public ParameterVerificationResult Verify(IConnectorCollection connectors, IParameter validationParameter)
    {
      IConnector connectorOfValidationParameter = null;
      try
      {
        // ConnectorID must parse as an int. Otherwise the raw text goes into the
        // connector-not-found message.
        if (int.TryParse(validationParameter["ConnectorID"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int connectorId))
        {
          // The first connector with a matching id wins; later duplicates are ignored.
          foreach (IConnector connector in connectors)
          {
            if (connector.ConnectorId.Equals(connectorId))
            {
              connectorOfValidationParameter = connector;
              break;
            }
          }

          if (connectorOfValidationParameter == null)
          {
            string result = string.Format(CultureInfo.InvariantCulture, Resources.Strings.MinMaxVerifier_ConnectorNotFound, connectorId);
            return new ParameterVerificationResult(null, result);
          }

          // A non-numeric ID gives the parameter-not-found message with the raw ID text in place
          // of a number.
          if (long.TryParse(validationParameter["ID"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long parameterId))
          {
            // A parameter that is missing, or is not an IParameter7, is treated as not found.
            IParameter7 parameter = connectorOfValidationParameter.HostParameterSet.GetParameter(parameterId) as IParameter7;
            if (parameter != null)
            {
              // An unparsable or empty Minimum, Maximum or current value falls back to 0. For
              // example, a missing Maximum with a Minimum of 5 is reported as min greater than
              // max.
              if (!long.TryParse(validationParameter["Minimum"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long minimumValue))
              {
                minimumValue = 0L;
              }

              if (!long.TryParse(validationParameter["Maximum"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long maximumValue))
              {
                maximumValue = 0L;
              }

              if (!long.TryParse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long parameterValue))
              {
                parameterValue = 0L;
              }

              // A reversed range is reported before the value is compared, with the parameter
              // attached to the result.
              if (minimumValue > maximumValue)
              {
                return new ParameterVerificationResult(parameter, Resources.Strings.MinMaxVerifier_MinGreaterThanMax);
              }
              else if (parameterValue >= minimumValue && parameterValue <= maximumValue)
              {
                // Both bounds are inclusive. With a Minimum of 0 and a Maximum of 10, the values 0
                // and 10 pass and 11 fails.
                return new ParameterVerificationResult(parameter, true);
              }
              else
              {
                // The message receives the value, the minimum and the maximum, in that order.
                string result = string.Format(CultureInfo.InvariantCulture, Resources.Strings.MinMaxVerifier_ValueOutOfRange, parameterValue, minimumValue, maximumValue);
                return new ParameterVerificationResult(parameter, result);
              }
            }
            else
            {
              string result = string.Format(CultureInfo.InvariantCulture, Resources.Strings.MinMaxVerifier_ParameterNoFound, parameterId, connectorId);
              return new ParameterVerificationResult(null, result);
            }
          }
          else
          {
            string result = string.Format(CultureInfo.InvariantCulture, Resources.Strings.MinMaxVerifier_ParameterNoFound, validationParameter["ID"].Value, connectorId);
            return new ParameterVerificationResult(null, result);
          }
        }
        else
        {
          string result = string.Format(CultureInfo.InvariantCulture, Resources.Strings.MinMaxVerifier_ConnectorNotFound, validationParameter["ConnectorID"].Value);
          return new ParameterVerificationResult(null, result);
        }
      }
      catch (Exception ex)
      {
        // -1 marks a failure before any connector was matched. The exception's message is carried
        // into the result.
        string result = string.Format(CultureInfo.InvariantCulture, Resources.Strings.MinMaxVerifier_UnspecifiedError, connectorOfValidationParameter != null ? connectorOfValidationParameter.ConnectorId : -1, ex.Message);
        return new ParameterVerificationResult(null, result);
      }
    }
  }
}
