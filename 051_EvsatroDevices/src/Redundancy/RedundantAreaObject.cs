/*
 * Mutable holder for one redundant area's id, start address text and size. Size stays 0 and Start
 * null until they are set.
 */
namespace Evsatro.Devices.Redundancy
{
    public class RedundantAreaObject
    {
        private long _id;
        private long _size;
        private string _start;

        public RedundantAreaObject(long id)
        {
            _id = id;
        }

        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public long Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public string Start
        {
            get { return _start; }
            set { _start = value; }
        }
    }
}
