/*
 * Wraps a reply byte array with a read cursor that starts at 0 or at a given index; NextByte
 * returns the byte at the cursor and then advances it, and Count is the full array length, not
 * what remains after the cursor.
 */
namespace Evsatro.DiagramEditor.Communication.ResumeNetwork {
  public class Content {
    private byte[] _bytes;
    private int _index;

    public Content(byte[] content, int startIndex)
      : this(content) {
      _index = startIndex;
    }

    public Content(byte[] content) {
      _bytes = content;
    }

    public byte[] Bytes {
      get { return _bytes; }
    }

    public int Index {
      get { return _index; }
    }

    public int Count {
      get { return _bytes.Length; }
    }

    public byte NextByte() {
      return Bytes[_index++];
    }

    public void IncIndex(int inc) {
      _index += inc;
    }
  }
}
