/*
 * Loads CIP EDS descriptions for connectors, keeps parsed files in a shared time-limited cache
 * keyed by lowercase repository file path, and converts EDS value text into IEC literal syntax.
 * EDSHelper finds a connector's file reference and asks the cache through TryGetEDS. On a miss it
 * builds a new CIPEDSFile and stores it with AddToCache. A one-shot timer, armed by the first add,
 * evicts entries idle for the caching time, except the entry most recently requested, and rearms
 * itself at half that interval. Installing, updating or uninstalling any device description clears
 * the whole cache.
 */
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace _3S.ElreVia.DeviceEditorCIP
{
  public class EdsCache
  {
    Timer _timer;
    bool _timerStarted = false;
    TimeSpan _cachingTime;
    Dictionary<string, EdsCacheInfo> _cache = new Dictionary<string, EdsCacheInfo>();
    IRepositoryFileReference2 _lastFileRef = null;

    public EdsCache(TimeSpan cachingTime)
    { 
      // Parsed files may no longer match the repository after these events, so each of them
      // empties the cache.
      APEnvironment.DeviceRepository.DescriptionInstalled += new DescriptionEventHandler(OnDeviceRepositoryChanged);
      APEnvironment.DeviceRepository.DescriptionUpdated += new DescriptionEventHandler(OnDeviceRepositoryChanged);
      APEnvironment.DeviceRepository.DescriptionUninstalled += new DescriptionEventHandler(OnDeviceRepositoryChanged);

      _cachingTime = cachingTime;
      // The timer starts disarmed, and every Change passes an Infinite period, so it fires once
      // and each tick decides whether to schedule the next one.
      _timer = new Timer(OnTimerTick, null, Timeout.Infinite, Timeout.Infinite);
    }

    private void OnTimerTick(object state)
    {
      lock (_cache)
      {
        // With a one-minute caching time, an entry last read 70 seconds ago is removed unless its
        // FileRef is the same reference object last passed to TryGetEDS.
        var outdatedEntry = _cache.Where(pair => (DateTime.Now.Subtract(pair.Value.LastAccess) >= _cachingTime) && pair.Value.FileRef != _lastFileRef).Select(pair => pair.Key).ToList();
        foreach (var key in outdatedEntry)
        {
          _cache.Remove(key);
        }

        // The timer keeps running only while more than one entry remains; with zero or one entry
        // it stops until the next AddToCache rearms it.
        if (_cache.Count > 1)
        {
          _timer.Change((int)(_cachingTime.TotalMilliseconds / 2), Timeout.Infinite);
          _timerStarted = true;
        }
        else
        {
          _timer.Change(Timeout.Infinite, Timeout.Infinite);
          _timerStarted = false;
        }
      }
    }

    public void AddToCache(IRepositoryFileReference2 fileRef, CIPEDSFile EDS)
    {
      var entry = new EdsCacheInfo(fileRef, EDS);
      lock (_cache)
      {
        // Paths that differ only in case share one entry, and adding the same path again replaces
        // the earlier entry.
        _cache[entry.FileRef.GetFilePath.ToLowerInvariant()] = entry;
        if (!_timerStarted)
        {
          // A one-minute caching time gives a 30000 ms delay.
          _timer.Change((int)(_cachingTime.TotalMilliseconds / 2), Timeout.Infinite);
          _timerStarted = true;
        }
      }
    }

    public bool TryGetEDS(IRepositoryFileReference2 fileRef, out CIPEDSFile EDS)
    {
      bool retVal = false;
      EdsCacheInfo cachedEntry = null;
      EDS = null;

      lock (_cache)
      {
        if (_cache.TryGetValue(fileRef.GetFilePath.ToLowerInvariant(), out cachedEntry))
        {
          EDS = cachedEntry.EDS;
          // A hit refreshes LastAccess, which postpones eviction.
          cachedEntry.LastAccess = DateTime.Now;
          retVal = true;
        }
        // This is recorded on a miss too, so the entry added right after a miss is protected from
        // the next sweep.
        _lastFileRef = fileRef;
      }

      return retVal;
    }

    private void OnDeviceRepositoryChanged(object sender, DeviceRepositoryEventArgs e)
    {
      lock (_cache)
      {
        _cache.Clear();
      }
    }
  }

  public class EdsCacheInfo
  {
    public EdsCacheInfo(IRepositoryFileReference2 fileRef, CIPEDSFile EDS)
    {
      LastAccess = DateTime.Now;
      this.EDS = EDS;
      FileRef = fileRef;
    }

    public DateTime LastAccess { get; set; }
    public IRepositoryFileReference2 FileRef { get; }
    public CIPEDSFile EDS { get; }
  }

  public static class EDSHelper
  {
    /// <summary>
    /// One cache is shared by all callers; while it holds entries it is checked every 30 seconds.
    /// </summary>
    private static EdsCache _cache = new EdsCache(TimeSpan.FromMinutes(1));

    public static bool HasEDSFile(IConnector con)
    {
      DeviceObject.IRepositoryFileReference fileRef = null;
      IDeviceObject deviceObject = con.GetDeviceObject();
      if ((deviceObject != null) &&
          (deviceObject.DeviceInfo != null))
      {
        fileRef = deviceObject.DeviceInfo.AdditionalFiles["Common.File.EDS.NativeDescription"];
      }

      // This is false when the device object or its DeviceInfo is null.
      return (fileRef != null);
    }

    public static CIPEDSFile LoadEDSFile(IConnector con)
    {
      return LoadEDSFile(con, "Common.File.EDS.NativeDescription");
    }

    public static CIPEDSFile LoadEDSFile(IConnector con, string fileKey)
    {
      CIPEDSFile retVal = null;
      IDeviceObject deviceObject = con.GetDeviceObject();

      if ((deviceObject != null) &&
          (deviceObject.DeviceInfo != null))
      {
        // Only IRepositoryFileReference2 references are cached. A missing or other reference loads
        // a fresh CIPEDSFile on every call.
        var fileRef = deviceObject.DeviceInfo.AdditionalFiles[fileKey] as IRepositoryFileReference2;
        if (fileRef == null)
        {
          retVal = new CIPEDSFile(con, fileKey);
        }
        else
        {
          if (!_cache.TryGetEDS(fileRef, out retVal))
          {
            retVal = new CIPEDSFile(con, fileKey);
            _cache.AddToCache(fileRef, retVal);
          }
        }
      }

      // This is null when the device object or its DeviceInfo is null.
      return retVal;
    }
  }

  public static class EdsParser
  {
    static IConverterFromIEC2 conv = APEnvironment.LanguageModelMgr.GetConverterFromIEC() as IConverterFromIEC2;

    public static string ConvertToIEC(string stEDSValue, CIPDataType eDataType)
    {
      stEDSValue = stEDSValue.Trim();
      string stIECValue = stEDSValue;
      object valueObj = null;
      TypeClass tyClass = default(TypeClass);

      if (eDataType.IsSignedInteger() ||
          eDataType.IsUnsignedInteger() ||
          eDataType.IsBitString())
      {
        // For example, "0x1F" becomes "16#1F". "0b101" becomes "2#101", but only for bit strings.
        if (stEDSValue.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
        {
          //Reformat Hex numbers
          stIECValue = "16#" + stEDSValue.Substring(2);
        }
        else if (eDataType.IsBitString() && stEDSValue.StartsWith("0b", StringComparison.InvariantCultureIgnoreCase))
        {
          stIECValue = "2#" + stEDSValue.Substring(2);
        }

        if (eDataType == CIPDataType.BOOL)
        {
          //format value as Boolean Literal FALSE or TRUE
          try
          {
            // Zero gives FALSE and any other value gives TRUE. If parsing throws, the reformatted
            // text is returned unchanged.
            conv.GetInteger(stIECValue, out valueObj, out tyClass);
            if (Convert.ToUInt32(valueObj) == 0)
            {
              stIECValue = "FALSE";
            }
            else
            {
              stIECValue = "TRUE";
            }
          }
          catch { }
        }
      }
      else if (eDataType.IsString())
      {
        // For example, "abc" in double quotes becomes 'abc' for STRING, while other string types
        // keep double quotes.
        string delim = eDataType == CIPDataType.STRING ? "'" : "\"";
        if (stEDSValue.StartsWith("\"", StringComparison.InvariantCultureIgnoreCase))
        {
          //recast first char to delimiter
          stIECValue = delim + stEDSValue.Substring(1);
        }

        if (stEDSValue.EndsWith("\"", StringComparison.InvariantCultureIgnoreCase))
        {
          //recast last char to delimiter
          stIECValue = stIECValue.Substring(0, stIECValue.Length - 1) + delim;
        }
      }
      return stIECValue;
    }
  }
}
