/*
 * Takes part in choosing editor-view factories under its own type GUID. EditEditorViewFactoryList
 * receives the candidate factory GUID list, the object type and any embedded types, and evaluates
 * whether the object type is assignable to PIDControlObject.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.Components;
using CodeObject;

namespace Veltebex.PIDControl
{
   [TypeGuid("{a1516daf-7e49-4167-85b3-6b250dd68b2f}")]
	public class CustomizedEditorViewFactorySelector : ICustomizedEditorViewFactorySelector
	{	
      static readonly Guid NewFactory = new Guid("{97435d38-dea7-4be0-97c3-c4b312f8a7c8}");

      public void EditEditorViewFactoryList(IList<Guid> editorViewFactoryGuids, 
                                            Type objectType, 
                                            Type[] embeddedObjectTypes)
      {
         typeof(PIDControlObject).IsAssignableFrom(objectType);
      }
   }
}
