/*
 * AcceptsChildObject rejects every child type. AcceptsParentObject accepts only a non-null parent
 * whose runtime type implements IApplicationObject.
 */
using System;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.ApplicationObject;

namespace Veltebex.PIDControl
{
   public static class CommonPidControl
   {
      public static bool AcceptsChildObject(Type childObjectType)
      {
         return false;
      }

      public static bool AcceptsParentObject(IObject parentObject)
      {
         if (parentObject == null)
            return false;

         return typeof(IApplicationObject).IsAssignableFrom(parentObject.GetType());
      }
   }
}
