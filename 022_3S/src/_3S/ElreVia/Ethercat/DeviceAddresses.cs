/*
 * Holds one input and one output IEC address, used as the next free addresses. The default pair is
 * %IB0 and %QB0, and the copy constructor builds new IecVariable values from another pair's.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.Ethercat
{
    public class DeviceAddresses
    {
        public DeviceAddresses()
        {
            Input = new IecVariable("%IB0");
            Output = new IecVariable("%QB0");
        }

        public DeviceAddresses(DeviceAddresses devAddresses)
        {
            Input = new IecVariable(devAddresses.Input);
            Output = new IecVariable(devAddresses.Output);
        }

        #region [Properties] Input
        public IecVariable Input 
		{
			get;
			set; 
	    }

		#endregion

		#region [Properties] Output

		public IecVariable Output
		{
			get;
			set;
		}

		#endregion

	}
}
