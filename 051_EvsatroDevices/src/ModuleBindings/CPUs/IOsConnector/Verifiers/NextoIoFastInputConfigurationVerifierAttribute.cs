using System;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;
using DeviceBinding.Verifiers;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
  /// <summary>
  /// The attribute verifies the fast input configuration.
  /// </summary>
  [AttributeUsage(System.AttributeTargets.Property)]
  public sealed class NextoIoFastInputConfigurationVerifierAttribute : Attribute, ILegacyDeviceVerifier
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="NextoIoFastInputConfigurationVerifierAttribute"/> class.
    /// </summary>
    /// <param name="fastInputIndex">The fast input index.</param>
    public NextoIoFastInputConfigurationVerifierAttribute(int fastInputIndex)
    {
      this.FastInputIndex = fastInputIndex;
    }

    /// <summary>
    /// Gets the fast input index.
    /// </summary>
    public int FastInputIndex { get; private set; }

    /// <summary>
    /// Gets a string that describes the message in more detail.
    /// </summary>
    public string FullMessage { get; private set; }

    /// <summary>
    /// Gets a string that briefly describes the message.
    /// </summary>
    public string ShortMessage { get; private set; }

    /// <summary>
    /// Gets a value that indicates the message severity.
    /// </summary>
    public Severity Severity { get; private set; }

    /// <summary>
    /// Gets a value indicating whether saving the object, which contains the IDeviceMessage, has to be denied.
    /// </summary>
    public bool IsDeniedSave { get; private set; }

    /// <summary>
    /// Validates that current instance of the <see cref="NX3003IoFastInputsBinding"/> meets the following criteria:
    /// if the <see cref="FastInputIndex"/> equals to 1 or 2; if the current value belongs to the valid values; if the previous
    /// fast input doesn’t have value configured to interrupt based setting.
    /// If validation is not passed, current instance of the <see cref="ShortMessage"/> and <see cref="FullMessage"/> properties get values and the <see cref="Severity"/> is set to the <see cref="Severity.Error"/>.
    /// </summary>
    /// <param name="deviceBinding">The device binding.</param>
    /// <returns><c>true</c> if the check is passed, <c>false</c> otherwise.</returns>
    public bool Verifier(IDeviceBinding deviceBinding)
    {
      // Only NX3003IoFastInputsBinding and types derived from it are checked; every other binding
      // passes.
      if (typeof(NX3003IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
      {
        NX3003IoFastInputsBinding ioFastInputsBinding = (NX3003IoFastInputsBinding)deviceBinding;
        int fastSourceValue = ioFastInputsBinding.GetFastInputConfiguration(ioFastInputsBinding, this.FastInputIndex);
        // Enum.GetName returns null for a value that is not a defined FastInputConfiguration
        // member; the name is only used in the error text.
        string selectedValueName = Enum.GetName(typeof(FastInputConfiguration), fastSourceValue);

        // Index 0 has no earlier input to compare with, so it always passes.
        if (this.FastInputIndex > 0)
        {
          int previousFastInputIndex = this.FastInputIndex - 1;
          // Inputs 1 and 2 are both checked against input 0; from 3 on, the earlier input is the
          // one just below, e.g. 2 → 0 and 5 → 4.
          if (this.FastInputIndex == 1 || this.FastInputIndex == 2)
          {
            previousFastInputIndex = 0;
          }

          int previousFastSourceValue = ioFastInputsBinding.GetFastInputConfiguration(ioFastInputsBinding, previousFastInputIndex);
          string previousSelectedValueName = Enum.GetName(typeof(FastInputConfiguration), previousFastSourceValue);

          // Which values are allowed for this input depends on what the earlier input is set to.
          if (ioFastInputsBinding.GetValidValues(this.FastInputIndex, previousFastSourceValue).Contains(fastSourceValue))
          {
            return true;
          }
          else
          {
            this.ShortMessage = Evsatro.Resources.Strings.FastInputConfigurationVerifierAttribute_ShortMessage;
            // Format arguments in order: this index, its value name, the earlier index and that
            // input's value name.
            this.FullMessage = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.FastInputConfigurationVerifierAttribute_FullMessage, this.FastInputIndex, selectedValueName, previousFastInputIndex, previousSelectedValueName);
            this.IsDeniedSave = true;
            this.Severity = Severity.Error;
            return false;
          }
        }
      }

      return true;
    }
  }
}
