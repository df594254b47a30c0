using System;
using _3S.ElreVia.Core.Objects;

/*############################################################################
 * If you would change your LOCAL CONTROL FACTORY create a copy of this object
 * generator and rename it accordingly.  Otherwise everyone who works with your
 * customized local control factory will generate object with the same guid.
 *###########################################################################*/
#region LocalUniqueIdGenerator class
namespace Veltebex.PIDControl {
    /// <summary>
    /// Ids count up from 1 and are masked to 48 bits, so the next id after 2^48-1 wraps to 0.
    /// </summary>
    class LocalUniqueIdGenerator : IUniqueIdGenerator
    {
	    long _num = 0;

   	    #region IUniqueIdGenerator Members
   	    /// <summary>
   	    /// Without bMarkAsUsed the same id is returned again on the next call.
   	    /// </summary>
   	    public long GetNext(bool bMarkAsUsed)
	    {
		    long nextId = ((_num + 1) & 0xffffffffffff);
		    if (bMarkAsUsed)
			    _num = nextId;
		    return(nextId);

   	    }

   	    /// <summary>
   	    /// Every id up to the highest one used counts as used, even if it was never handed out.
   	    /// </summary>
   	    public bool IsUsed(long nId)
	    {
		    return(nId <= _num);
	    }

   	    public void Reset()
	    {
		    _num = 0;
	    }

   	    public void RestoreFromString(string st)
	    {
		    _num = long.Parse(st);
	    }

   	    public string StoreToString()
	    {
		    return(Convert.ToString(_num));
	    }

   	    public void Use(long nId)
	    {
		    // Never lowers the counter, so ids restored out of order cannot be issued again.
		    _num = Math.Max(_num, nId);
	    }
	    #endregion
   }
}
#endregion
