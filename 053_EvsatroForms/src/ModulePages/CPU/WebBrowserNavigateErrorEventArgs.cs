namespace Evsatro.Forms.ModulePages.CPU
{
	using System;
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Event parameters for NavigateError event.
	/// </summary>
	public class WebBrowserNavigateErrorEventArgs : EventArgs
	{
		/// <summary>
		/// Url to be loaded.
		/// </summary>
		private string _url;

		/// <summary>
		/// Browser frame.
		/// </summary>
		private string _frame;

		/// <summary>
		/// Status code of error.
		/// </summary>
		private int _statusCode;

		/// <summary>
		/// Bool to indicate if navigation should be cancelled.
		/// </summary>
		private bool _cancel;

		/// <summary>
		/// Initializes a new instance of the <see cref="WebBrowserNavigateErrorEventArgs"/> class.
		/// </summary>
		/// <param name="url">Url to be loaded.</param>
		/// <param name="frame">Browser frame.</param>
		/// <param name="statusCode">Status code of error.</param>
		/// <param name="cancel">Bool to indicate if navigation should be cancelled.</param>
		[SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
		public WebBrowserNavigateErrorEventArgs(string url, string frame, int statusCode, bool cancel)
		{
			// Values are stored as given, with no checks.
			this._url = url;
			this._frame = frame;
			this._statusCode = statusCode;
			this._cancel = cancel;
		}

		/// <summary>
		/// Gets or sets the Url that this navigation will open.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
		public string Url
		{
			// Every property has a setter because the browser's event helper writes these values
			// back to the browser after the handlers run.
			get { return this._url; }
			set { this._url = value; }
		}

		/// <summary>
		/// Gets or sets the frame that this navigation will open.
		/// </summary>
		public string Frame
		{
			get { return this._frame; }
			set { this._frame = value; }
		}

		/// <summary>
		/// Gets or sets the status code of the error that has occurred.
		/// </summary>
		public int StatusCode
		{
			get { return this._statusCode; }
			// The status code is written back to the browser as a boxed int.
			set { this._statusCode = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to cancel further navigation.
		/// </summary>
		public bool Cancel
		{
			// Setting this to true is passed back to the browser as the cancel flag and stops the
			// navigation.
			get { return this._cancel; }
			set { this._cancel = value; }
		}
	}
}
