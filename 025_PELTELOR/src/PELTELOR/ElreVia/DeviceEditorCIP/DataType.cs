/*
 * Holds a CIP data type together with either a size or a first/last bit range, and the constructor
 * used decides which one applies.
 */
namespace _3S.ElreVia.DeviceEditorCIP {
  public class DataType {
    public DataType(CIPDataType dataType, int nSize) {
      _dataType = dataType;
      _nSize = nSize;
    }

    /// <summary>
    /// This bitfield form leaves Size at 0. The size form instead leaves both bit positions at -1
    /// and IsBitfield false.
    /// </summary>
    public DataType(CIPDataType dataType, int nFirstBit, int nLastBit) {
      _dataType = dataType;
      _bBitfield = true;
      _nFirstBit = nFirstBit;
      _nLastBit = nLastBit;
    }

    public int Size {
      get {
        return _nSize;
      }
    }

    public bool IsSigned {
      get {
        return _dataType.IsSignedInteger();
      }
    }

    public int FirstBit {
      get {
        return _nFirstBit;
      }
    }

    public int LastBit {
      get {
        return _nLastBit;
      }
    }

    public bool IsBitfield {
      get {
        return _bBitfield;
      }
    }

    /// <summary>
    /// Copies all four fields explicitly, so a bitfield copy keeps its range even though it is
    /// built through the size constructor.
    /// </summary>
    public DataType Duplicate() {
      var newDataType = new DataType(_dataType, _nSize);
      newDataType._nFirstBit = _nFirstBit;
      newDataType._nLastBit = _nLastBit;
      newDataType._bBitfield = _bBitfield;
      return newDataType;
    }

    #region Private members
    int _nSize;
    CIPDataType _dataType;
    bool _bBitfield = false;
    int _nFirstBit = -1, _nLastBit = -1;
    #endregion

    public CIPDataType CIPDataType {
      get {
        return _dataType;
      }
    }
  }
}
