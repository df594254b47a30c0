using PELTELOR.ElreVia.OnlineCommands;
using Microsoft.Win32;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Summary description for VisuDownloadLoginService.
	/// </summary>
	internal class VisuDownloadLoginService
	{
		/// <summary>
		/// This is static, so all instances share the service from the most recent
		/// InitializeLoginService call.
		/// </summary>
		internal static ILoginService _svc = null;

        /// <summary>
        /// Flag for startup of visu after a download
        /// </summary>
        bool _bDuringLogin = false;
		
	
		/// <summary>
		/// Class for visualization download to target
		/// </summary>
		public VisuDownloadLoginService()
		{ 			
		}
		

		/// <summary>
		/// Resets the login flag after a compound login has finished -- Handler
		/// </summary>
		private void CompoundAfterLoginFinished(object sender, LoginServiceEventArgs e)
		{
            _bDuringLogin = false;
		}

		/// <summary>
		/// Sets the login flag when a compound login starts -- Handler
		/// </summary>
		private void CompoundLoginStarted(object sender, LoginServiceEventArgs e)
		{
            _bDuringLogin = true;
		}



        /// <summary>
        /// Holds if the visu is currently in the process of a compound login and visu is shoult be skipped
        /// </summary>
        public bool DuringLogin
        {
           // This is true only between the compound login start and finish events. It stays false
           // if subscribing failed.
           get { return _bDuringLogin; }
        }
     

        /// <summary>
        /// Initializes the login service for the listening for the login activity
        /// </summary>
		internal void InitializeLoginService()
		{
            // Any failure while creating the service or subscribing is swallowed, so the handlers
            // may never run.
            try
			{
				_svc = APEnvironment.CreateLoginService();
				_svc.CompoundLoginStarted   += new CompoundLoginStartedHandler(CompoundLoginStarted);
				_svc.CompoundAfterLoginFinished += new CompoundAfterLoginFinishedHandler(CompoundAfterLoginFinished);
			}
			catch
			{
			}
		}
  

	}
}
