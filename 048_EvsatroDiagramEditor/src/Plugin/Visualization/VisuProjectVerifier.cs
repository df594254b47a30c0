/*
 * Adds compile errors for visualization objects that the primary project's target device cannot
 * run. The constructor waits for all system instances to be created, and only then hooks the
 * language model's BeforeCompile event. On each compile, the stubs of every object in the primary
 * project are collected once, and one TargetInfo is built from the target device stub, the device
 * repository and the target settings. Both are passed to two checks that branch on opposite values
 * of the same visualization flag, so in a single run at most one of them adds messages.
 */
namespace Evsatro.DiagramEditor.Plugin.Visualization
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using _3S.ElreVia.Core;
  using _3S.ElreVia.Core.Components;
  using _3S.ElreVia.Core.Device;
  using _3S.ElreVia.Core.LanguageModel;
  using _3S.ElreVia.Core.Messages;
  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.Core.TargetSettings;
  using _3S.ElreVia.DeviceObject;
  using _3S.ElreVia.VisualObject;
  using CodeBase.Extensions;
  using CodeBase.Messages;
  using Evsatro.Resources;

  [TypeGuid("41045677-6174-4c10-93bb-926dd426e85f")]
  [SystemInterface("Evsatro.DiagramEditor.Plugin.Visualization.VisuProjectVerifier")]
  public class VisuProjectVerifier
  {
    public VisuProjectVerifier()
    {
      ComponentManager.Singleton.AllSystemInstancesCreated += OnAllSystemInstancesCreated;
    }

    /// <summary>
    /// Builds a new TargetInfo on each call, so the target device and its settings are read again
    /// every time.
    /// </summary>
    public static bool IsVisualizationEnabled(int projectHandle)
    {
      TargetInfo targetInfo = new TargetInfo(projectHandle);
      return targetInfo.IsVisualizationEnabled;
    }

    /// <summary>
    /// Adds nothing when the target supports visualization. Otherwise, every stub whose type
    /// implements IVisualObject or IVisualManagerObject gets an Error message tied to that stub's
    /// own project handle and object GUID.
    /// </summary>
    private static void VerifyTargetSupportVisu(int projectHandle, TargetInfo targetInfo, IEnumerable<IMetaObjectStub> allObjectsStubs)
    {
      if (!targetInfo.IsVisualizationEnabled)
      {
        // The leading space goes into the message format. A target named X gives " X", and a blank
        // or missing name gives an empty string.
        string cpuName = string.IsNullOrWhiteSpace(targetInfo.TargetName) ? string.Empty : " " + targetInfo.TargetName;
        CompilationMessageStore.AddMessages(allObjectsStubs
          .Select(stub => new
          {
            stub,
            isVisuObj = typeof(IVisualObject).IsAssignableFrom(stub.ObjectType)
          })

          .Select(a => new
          {
            a,
            isVisualMgr = typeof(IVisualManagerObject).IsAssignableFrom(a.stub.ObjectType)
          })

          .Where(a => a.a.isVisuObj || a.isVisualMgr)

          .Select(a => a.a.stub)

          .Select(visuStub => new
          {
            visuStub,
            messageText = string.Format(CultureInfo.InvariantCulture, Strings.VisuProjectVerifier_VisuObjectNotSupported, cpuName)
          })

          .Select(a => new Message(a.visuStub.ProjectHandle, a.visuStub.ObjectGuid, a.messageText, Severity.Error, false, -1L, 0, 0)));
      }
    }

    /// <summary>
    /// Only when visualization is enabled, each stub whose type implements IHMIVisualizationObject
    /// is reported as an error.
    /// </summary>
    private static void VerifyHmiVisuObject(bool isVisualizationEnabled, IEnumerable<IMetaObjectStub> allObjectsStubs)
    {
      if (isVisualizationEnabled)
      {
        CompilationMessageStore.AddMessages(allObjectsStubs
          .Where(stub => typeof(IHMIVisualizationObject).IsAssignableFrom(stub.ObjectType))
          .Select(hmiStub => new { hmiStub, messageText = Strings.VisuProjectVerifier_HmiVisuObjectNotSupported })
          .Select(a => new Message(a.hmiStub.ProjectHandle, a.hmiStub.ObjectGuid, a.messageText, Severity.Error, false, -1L, 0, 0)));
      }
    }

    /// <summary>
    /// Subscribing here rather than in the constructor means SystemInstances is only used once
    /// every system instance exists.
    /// </summary>
    private void OnAllSystemInstancesCreated(object sender, EventArgs e)
    {
      SystemInstances.LanguageModelMgr.BeforeCompile += OnBeforeCompile;
    }

    private void OnBeforeCompile(object sender, CompileEventArgs e)
    {
      VisuVerifierBeforeCompile();
    }

    /// <summary>
    /// This always checks the primary project and ignores the compile event's arguments. Being
    /// public and static, it can also be run directly.
    /// </summary>
    public static void VisuVerifierBeforeCompile()
    {
      int projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;

      // Only the stub is kept from each pair. The stubs are put into a list so that both checks go
      // over the same set without querying the object manager twice.
      List<IMetaObjectStub> allObjectsStubs = SystemInstances.ObjectMgr.GetAllObjects(projectHandle)

        .Select(objectGuid => new
        {
          objectGuid,
          stub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid)
        })

        .Select(a => a.stub)
        .ToList();

      TargetInfo targetInfo = new TargetInfo(projectHandle);

      VerifyTargetSupportVisu(projectHandle, targetInfo, allObjectsStubs);
      VerifyHmiVisuObject(targetInfo.IsVisualizationEnabled, allObjectsStubs);
    }

    private class TargetInfo
    {
      public TargetInfo(int projectHandle)
      {
        var targetDeviceStub = SystemInstances.ObjectMgr.GetTargetDeviceStub(projectHandle);
        var targetDeviceId = GetDeviceIdentification(targetDeviceStub);
        var targetSettings = SystemInstances.TargetSettingsMgr.Settings.GetTargetSettingsById(targetDeviceId);
        var targetDevice = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>().GetDevice(targetDeviceId);

        this.TargetDeviceStub = targetDeviceStub;
        // The name is empty when the repository returns no device for the identification.
        this.TargetName = targetDevice != null ? targetDevice.DeviceInfo.Name : string.Empty;
        this.IsVisualizationEnabled = GetVisualizationEnable(targetDeviceStub, targetSettings);
      }

      public string TargetName { get; private set; }

      public IMetaObjectStub TargetDeviceStub { get; private set; }

      public bool IsVisualizationEnabled { get; private set; }

      /// <summary>
      /// With no target device stub, the result is true. With a stub but no settings, it is false.
      /// Otherwise it is true if either setting is true, and each setting defaults to false when
      /// absent; for example, web false and target true gives true.
      /// </summary>
      private static bool GetVisualizationEnable(IMetaObjectStub targetDeviceStub, ITargetSettings targetSettings)
      {
        if (targetDeviceStub == null)
        {
          return true;
        }

        if (targetSettings != null)
        {
          bool webVisualization = targetSettings.GetBoolValue("visualization\\targetsupport\\webvisualization", false);
          bool targetVisualization = targetSettings.GetBoolValue("visualization\\targetsupport\\targetvisualization", false);
          return webVisualization || targetVisualization;
        }

        return false;
      }

      /// <summary>
      /// Takes the identification from the first property that is an IDeviceProperty. It yields
      /// null when the stub is null or has no such property.
      /// </summary>
      private static IDeviceIdentification GetDeviceIdentification(IMetaObjectStub targetDeviceStub)
      {
        return targetDeviceStub?.Properties
          .Select(property => new
          {
            property,
            deviceProperty = property as IDeviceProperty
          })

          .Where(a => a.deviceProperty != null)

          .Select(a => a.deviceProperty.DeviceIdentification)
          .FirstOrDefault();
      }
    }
  }
}
