/*
 * Exposes fixed guids for the COM2, COM3, LANA, LANB and CAN bus fieldbus slaves; each getter
 * builds a new Guid of the same value on every call, so compare these guids by value.
 */
using System;

namespace Evsatro.Forms.Wizard
{
  public static class FieldbusSlavesGuids
  {
    public static Guid COM2Guid
    {
      get { return new Guid("{793D6AAA-890C-4415-B9CB-BE94F7C4A3CD}"); }
    }

    public static Guid COM3Guid
    {
      get { return new Guid("{0D1E4234-447E-4042-BF04-6A163777A807}"); }
    }

    public static Guid LANAGuid
    {
      get { return new Guid("{F08EBAEF-B6AB-4CE0-83C4-A2BF13E963A6}"); }
    }

    public static Guid LANBGuid
    {
      get { return new Guid("{35A2211C-2487-4F54-A19B-ECCDCDC1EF51}"); }
    }

    public static Guid CANBusGuid
    {
      get { return new Guid("{0DBE19D4-DA84-4DDB-8F59-F9F6C0F7DE8C}"); }
    }
  }
}
