namespace Evsatro.Forms.ModulePages.CPU
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	using System.Security.Permissions;
	using System.Windows.Forms;

	/// <summary>
	/// Extend web browser control to allow access to additional webbrowser events to track navigation failures.
	/// </summary>
	public class ExtendedWebBrowser : WebBrowser
	{
		/// <summary>
		/// Handles the connection to the underlying ActiveX container.
		/// </summary>
		private AxHost.ConnectionPointCookie _cookie;

		/// <summary>
		/// Helper object that received events and passes them to the parent object.
		/// </summary>
		private WebBrowserEventHelper _helper;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedWebBrowser"/> class.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public ExtendedWebBrowser()
		{
		}

		/// <summary>
		/// Keep track when a navigation error occurs.
		/// </summary>
		public event EventHandler<WebBrowserNavigateErrorEventArgs> NavigateError;

		/// <summary>
		/// Create event source at the Windows Forms ActiveX control level, rather than the native control level.
		/// Main WebBrowser Control does not provide an event object that handles the NavigateError event, so we need to create it.
		/// </summary>
		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		protected override void CreateSink()
		{
			// Allow the base class to set up its event stuff
			base.CreateSink();

			// This runs after base.CreateSink so that ActiveXInstance exists. The cookie connects
			// the helper to the browser's DWebBrowserEvents2 connection point, which carries
			// NavigateError.
			this._helper = new WebBrowserEventHelper(this);
			this._cookie = new AxHost.ConnectionPointCookie(this.ActiveXInstance, this._helper, typeof(IDWebBrowserEvents2));
		}

		/// <summary>
		/// Detach our event object from the ActiveX container.
		/// </summary>
		[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
		protected override void DetachSink()
		{
			// The null check and the reset to null let this run safely when no sink was created,
			// or when it runs twice.
			if (this._cookie != null)
			{
				// The helper is disconnected before the base detaches, while the ActiveX instance
				// is still attached.
				this._cookie.Disconnect();
				this._cookie = null;
			}

			// Allow the base class to clean up its event stuff
			base.DetachSink();
		}

		/// <summary>
		/// OnNavigateError event method.
		/// </summary>
		/// <param name="e">Information about the event.</param>
		protected virtual void OnNavigateError(WebBrowserNavigateErrorEventArgs e)
		{
			if (this.NavigateError != null)
			{
				this.NavigateError(this, e);
			}
		}

		/// <summary>
		/// Designer method.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// This is a helper object to receive events fired at the ActiveX control level.
		/// </summary>
		private class WebBrowserEventHelper : StandardOleMarshalObject, IDWebBrowserEvents2
		{
			/// <summary>
			/// Reference to the parent object for events.
			/// </summary>
			private ExtendedWebBrowser _parent;

			/// <summary>
			/// Initializes a new instance of the <see cref="WebBrowserEventHelper"/> class.
			/// </summary>
			/// <param name="parent">Main ExtendedWebBrowser object.</param>
			public WebBrowserEventHelper(ExtendedWebBrowser parent)
			{
				this._parent = parent;
			}

			/// <summary>
			/// Events coming from the web browser.
			/// </summary>
			/// <param name="sender">The source of the event.</param>
			/// <param name="url">URL to be opened.</param>
			/// <param name="frame">Browser frame.</param>
			/// <param name="statusCode">Error status code.</param>
			/// <param name="cancel">Option to cancel navigation.</param>
			public void NavigateError(object sender, ref object url, ref object frame, ref object statusCode, ref bool cancel)
			{
				// The casts expect a string url and frame and an int status code. Any other boxed
				// type throws InvalidCastException.
				WebBrowserNavigateErrorEventArgs eventArgs = new WebBrowserNavigateErrorEventArgs((string)url, (string)frame, (int)statusCode, cancel);
				this._parent.OnNavigateError(eventArgs);

				// Values are copied back into the ref parameters so handlers can change them.
				// Setting Cancel to true stops the navigation.
				url = eventArgs.Url;
				frame = eventArgs.Frame;
				statusCode = eventArgs.StatusCode;
				cancel = eventArgs.Cancel;
			}
		}
	}
}
