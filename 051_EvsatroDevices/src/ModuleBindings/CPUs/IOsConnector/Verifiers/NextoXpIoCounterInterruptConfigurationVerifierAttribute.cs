using System;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;
using DeviceBinding.Verifiers;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
  /// <summary>
  /// The attribute verifies the configuration for a counter and interrupt.
  /// </summary>
  [AttributeUsage(System.AttributeTargets.Property)]
  public sealed class NextoXpIoCounterInterruptConfigurationVerifierAttribute : Attribute, ILegacyDeviceVerifier
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="NextoXpIoCounterInterruptConfigurationVerifierAttribute"/> class.
    /// </summary>
    /// <param name="counterInterruptIndex">The counter and interrupt index.</param>
    public NextoXpIoCounterInterruptConfigurationVerifierAttribute(int counterInterruptIndex)
    {
      CounterInterruptIndex = counterInterruptIndex;
    }

    /// <summary>
    /// Gets the counter and interrupt index.
    /// </summary>
    public int CounterInterruptIndex { get; private set; }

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
    /// Validates that if counter and interrupt index is set to 0, then the counter and interrupt configuration is one of the valid values for the fast input configuration.
    /// If validation is not passed, current instance of the <see cref="ShortMessage"/> and <see cref="FullMessage"/> properties get values and the <see cref="Severity"/> is set to the <see cref="Severity.Error"/>.
    /// </summary>
    /// <param name="deviceBinding">The device binding.</param>
    /// <returns><c>true</c> if the check is passed, <c>false</c> otherwise.</returns>
    public bool Verifier(IDeviceBinding deviceBinding)
    {
      // Stays null when the binding is none of the listed types; the check is then skipped and the
      // method returns true.
      NextoXpIoFastInputsBinding ioFastInputsBinding = null;
      // The types are tested in this order, so a binding that derives from more than one listed
      // type takes the first matching branch.
      if (typeof(XP35xIoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
      {
        ioFastInputsBinding = (XP35xIoFastInputsBinding)deviceBinding;
      }
      else if (typeof(XP340IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
      {
        ioFastInputsBinding = (XP340IoFastInputsBinding)deviceBinding;
      }
      else if (typeof(XP325IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
      {
        ioFastInputsBinding = (XP325IoFastInputsBinding)deviceBinding;
      }
      else if (typeof(XP315IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
      {
        ioFastInputsBinding = (XP315IoFastInputsBinding)deviceBinding;
      }
      else if (typeof(XP300IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
      {
        ioFastInputsBinding = (XP300IoFastInputsBinding)deviceBinding;
      }
      else if (typeof(NL717IoFastInputsBinding).IsAssignableFrom(deviceBinding.GetType()))
      {
        ioFastInputsBinding = (NL717IoFastInputsBinding)deviceBinding;
      }

      // Only counter index 0 is validated; any other index returns true without reading the
      // configuration.
      if (ioFastInputsBinding != null && this.CounterInterruptIndex == 0)
      {
        int fastSourceValue = ioFastInputsBinding.GetFastInputConfiguration(ioFastInputsBinding, this.CounterInterruptIndex);
        int interruptValue = ioFastInputsBinding.GetCounterInterruptConfiguration(ioFastInputsBinding, this.CounterInterruptIndex);
        // The allowed counter/interrupt values depend on the fast input setting at the same index,
        // e.g. for index 0 the value of counter 0 is checked against the list built from fast
        // input 0.
        if (ioFastInputsBinding.GetValidValuesCI(this.CounterInterruptIndex, fastSourceValue).Contains(interruptValue))
        {
          return true;
        }
        else
        {
          this.ShortMessage = Evsatro.Resources.Strings.CounterInterruptConfigurationVerifierAttribute_ShortMessage;
          // The index fills both format arguments, and the invariant culture keeps the number
          // format the same on every machine.
          this.FullMessage = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.CounterInterruptConfigurationVerifierAttribute_FullMessage, this.CounterInterruptIndex, this.CounterInterruptIndex);
          // A passing call never clears these values, so they stay set on this instance after a
          // failure.
          this.IsDeniedSave = true;
          this.Severity = Severity.Error;
          return false;
        }
      }

      return true;
    }
  }
}
