/*
 * Stores per-project settings in the project option root, under a subkey named after a GUID's
 * string form, and writes that root into the workspace object. SetProjectValue creates the subkey
 * on first use, while GetProjectValue and GetProjectKey throw ArgumentException if it is missing.
 * Values reach the project's workspace data only once PresistProjectData saves the option root
 * into it.
 */
using System;
using System.IO;
using System.Globalization;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.WorkspaceObject;
using CodeBase.Guids;
using Veltebex.PIDControl.Properties;

namespace Veltebex.PIDControl
{
public static class OptionStorageHelper
{
   public static void SetProjectValue(Guid keyId, string fieldName, object value)
   {
      // A null value throws here, before any key is opened or created.
      Type dataType = value.GetType();

      string keyName = keyId.ToString();
      IOptionKey root = AP.Deps.OptionStorage.GetRootKey(OptionRoot.Project);
      IOptionKey key = root.HasSubKey(keyName) ? root.OpenSubKey(keyName) : root.CreateSubKey(keyName);
      key[fieldName] = value;
   }

   public static object GetProjectValue(Guid keyId, string fieldName)
   {
      IOptionKey key = GetProjectKey(keyId);
      return key[fieldName];
   }


   public static IOptionKey GetProjectKey(Guid keyId)
   {
      string keyName = keyId.ToString();
      IOptionKey root = AP.Deps.OptionStorage.GetRootKey(OptionRoot.Project);
      if (!root.HasSubKey(keyName))
         throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.KeyNotFoundException_Text, keyName), "keyId");
      return root.OpenSubKey(keyName);
   }

   public static void PresistProjectData(int projectHandle)
   {
      IMetaObject workspaceObject = AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, ObjectGuids.WorkspaceObjectGuid);
      using (MemoryStream memory = new MemoryStream())
      {
         AP.Deps.OptionStorage.Save(OptionRoot.Project, memory);
         // MemoryStream.ToArray still returns the written bytes after Close, so the serialized
         // options are copied out intact.
         memory.Close();
         (workspaceObject.Object as IWorkspaceObject).OptionData = memory.ToArray();
         AP.Deps.ObjectMgr.SetObject(workspaceObject, true, null);
      }
   }
}
}
