/*
 * Adds one item to project archives: the file beside the project named after the project plus
 * "_OnlineVarsRef". On extraction, the item is written back beside the project.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.ProjectArchive;
using System;
using System.Collections.Generic;
using System.IO;

using Evsatro.Resources;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin

{
  [TypeGuid("{51502fb6-fa05-4e23-802e-93d8a566a317}")]
  public class ProjectArchiveOnlineVars : IProjectArchiveCategory
    {
    private const string OnlineVarsId = "OnlineVarsRef";

    public string Description
    {
      get { return Strings.ProjectArchiveOnlineVars_Description; }
    }

    public string Name
    {
      get { return Strings.ProjectArchiveOnlineVars_OptionName; }
    }

    public bool SelectByDefault
    {
      get { return true; }
    }

    /// <summary>
    /// The loop grows a suffix until it holds a backslash, e.g. "\Demo.project" from
    /// "C:\p\Demo.project". The path then becomes "C:\p\" and the name "Demo", which gives
    /// "C:\p\Demo_OnlineVarsRef".
    /// </summary>
    public bool ExtractArchiveItem(string stProjectFilePath, string stArchiveItemId, Stream stream, IExtractProjectArchiveNotifyHandler notifyHandler)
    {
      string dirName = string.Empty;
      int count = 0;
      // extrait le nom du dossier sauvegardé
      while (!dirName.Contains(@"\"))
      {
        dirName = stProjectFilePath.Substring(stProjectFilePath.Length - count);
        count++;
      }
      dirName = dirName.Remove(dirName.IndexOf(@"\"), 1);
      stProjectFilePath = stProjectFilePath.Remove(stProjectFilePath.IndexOf(dirName, StringComparison.OrdinalIgnoreCase));
      dirName = dirName.Remove(dirName.IndexOf(".project", StringComparison.OrdinalIgnoreCase));


      string outputPath = Path.GetFullPath(stProjectFilePath + dirName + "_" + stArchiveItemId);
      // Returns false without writing when the resolved output directory is not the project
      // directory, for example when the item id contains "..\".
      string baseDir = Path.GetFullPath(stProjectFilePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      string outputDir = Path.GetDirectoryName(outputPath);
      if (outputDir == null || !string.Equals(outputDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), baseDir, StringComparison.OrdinalIgnoreCase))
        return false;

      // FileMode.Create replaces an existing file of the same name.
      using (FileStream outputStream = new FileStream(outputPath, FileMode.Create))
      {
        stream.CopyTo(outputStream);
      }
      return true;
    }

    public void FinishArchiveItems(string stProjectFilePath, string[] stArchiveItemIds)
    {
      return;
    }

    public string GetArchiveItemDisplayName(string stArchiveItemId)
    {
      if (stArchiveItemId == OnlineVarsId)
        return OnlineVarsId;
      else
        return "UNKNOW";
    }

    /// <summary>
    /// The single item id also forms the file name suffix used in saving and extracting.
    /// </summary>
    public IEnumerable<string> GetArchiveItemIds(int projectHandle)
    {
      // donnera le nom du fichier
      yield return OnlineVarsId;
    }

    public void SaveArchiveItem(int nProjectHandle, string stArchiveItemId, Stream stream)
    {
      var primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
      // path of the project
      string path = System.IO.Path.GetDirectoryName(primaryProject.Path);
      // name of the project without path nor extension 
      string projectName = System.IO.Path.GetFileNameWithoutExtension(primaryProject.Path);

      if (stArchiveItemId == OnlineVarsId)
      {
        // When the file is missing, nothing is written to the stream, so the archived item is
        // empty.
        if (File.Exists(path + @"\" + projectName + "_" + OnlineVarsId)) // check if file exist since device can have this archive or not (error)
        {
          byte[] stContent = File.ReadAllBytes(path + @"\" + projectName + "_" + OnlineVarsId);
          stream.Write(stContent,0,stContent.Length);
        }
        }
      }

  }
}
