/*
 * Keeps the libraries a PID control object needs in the library manager of its application. Once
 * every system instance is available, it subscribes to the object-added and before-compile events.
 * Both handlers resolve a stub and pass it to AddLibrariesForPidControl, which does nothing unless
 * the stub is a PIDControlObject. For such a stub it opens the library manager found from it and,
 * in one modify-and-save edit, adds each required library that is not yet present.
 */
using System.Windows.Forms;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.LibManObject;
using CodeObject;
using CodeBase.Guids;
using CodeBase.Helper;

namespace Veltebex.PIDControl
{
   [TypeGuid("{c9d51c0b-e4ac-4966-a97f-8f0abe3e51b2}")]
   [SystemInterface("Veltebex.PIDControl.LibrariesInclude")]
   public class LibrariesInclude : ISystemInstanceRequiresInitialization
   {
      public void OnAllSystemInstancesAvailable()
      {
         // Each call adds another subscription, and nothing here removes them.
         AP.Deps.ObjectMgr.ObjectAdded += OnObjectAdded;
         AP.Deps.EventMgr.BeforeCompile += OnBeforeCompile;         
      }

      void OnBeforeCompile(object sender, CompileEventArgs e)
      {
         // Before compiling, the PIDControlObject child of the compiled application, looked up in
         // the primary project, is checked.
         AddLibrariesForPidControl(Finder.GetApplicationChildFrom<PIDControlObject>(Stubber.ToStub(AP.PrimaryProject, e.ApplicationGuid)));
      }

      void OnObjectAdded(object sender, ObjectEventArgs e)
      {
         // Every added object reaches this handler; the type filter is applied in
         // AddLibrariesForPidControl.
         AddLibrariesForPidControl(Stubber.ToStub(e.ProjectHandle, e.ObjectGuid));         
      }

      private static void AddLibrariesForPidControl(IMetaObjectStub stub)
      {
         if (stub.Is<PIDControlObject>())
         {
            IMetaObjectStub libMan = Finder.GetLibManFrom(stub);
            libMan.To<ILibManObject>(false);
            // All seven checks run inside a single edit that TryModifyAndSaveObject opens and
            // saves.
            EditorHelper.TryModifyAndSaveObject(libMan, delegate(IEditor editor)
                                                                     {
                                                                        CheckLibraries(editor, "NextoPID",  "#NextoPID");
                                                                        CheckLibraries(editor, "SysTime",   "#SysTime");
                                                                        CheckLibraries(editor, "CAA",       "#CAA Types");
                                                                        CheckLibraries(editor, "RSM",       "#CAA ResMan");
                                                                        CheckLibraries(editor, "MBM",       "#CAA MemBlockMan");
                                                                        CheckLibraries(editor, "CB",        "#CAA Callback");
                                                                        CheckLibraries(editor, "FILE",      "#CAA File");
                                                                     });
         }
      }

      private static void CheckLibraries(IEditor editor, string libName, string placeholderName)
      {
         // Presence is tested by the short name, and a missing library is added by its placeholder
         // name, so an existing entry under the short name prevents the addition.
         if (!LibraryHelper.HasLibrary(editor, libName))
            LibraryHelper.AddLibrary(editor, placeholderName);
      }
   }
}
