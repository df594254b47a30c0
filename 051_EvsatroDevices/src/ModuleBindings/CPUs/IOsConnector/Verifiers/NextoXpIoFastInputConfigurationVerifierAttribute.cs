using System;
using _3S.ElreVia.Core.Messages;
using DeviceBinding;
using CodeBase.DeviceBinding;
using DeviceBinding.Verifiers;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
  /// <summary>
  /// The attribute verifies the fast input configuration.
  /// </summary>
  [AttributeUsage(System.AttributeTargets.Property)]

  public sealed class NextoXpIoFastInputConfigurationVerifierAttribute : Attribute, ILegacyDeviceVerifier
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="NextoXpIoFastInputConfigurationVerifierAttribute"/> class.
    /// </summary>
    /// <param name="fastInputIndex">The fast input index.</param>
    public NextoXpIoFastInputConfigurationVerifierAttribute(int fastInputIndex)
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
    /// Verifies the fast input configuration. The check always passes.
    /// </summary>
    /// <param name="deviceBinding">The device binding.</param>
    /// <returns>Always <c>true</c>.</returns>
    public bool Verifier(IDeviceBinding deviceBinding)
    {
      // No message property is ever set here, so the strings stay null, the severity keeps its
      // default and IsDeniedSave stays false. FastInputIndex does not affect the result.
      return true;
    }
  }
}
