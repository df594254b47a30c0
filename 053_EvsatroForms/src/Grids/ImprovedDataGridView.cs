namespace Evsatro.Forms.Grids
{
	using System.Diagnostics.CodeAnalysis;
	using System.Security.Permissions;
	using System.Windows.Forms;

	/// <summary>
	/// Allow the DataGridView to execute the OnKeyDown for Delete and F2 key events.
	/// Improved the execution of Delete and F2 that the user can modify the grid values even the grid is not readOnly.
	/// </summary>
	///
	/// <remarks>
	/// The original implementation of the DataGridView override the Delete button to clear the values of
	/// the selected cells, and F2 to start edit the cell content.
	/// Delete and F2 works only if the DataGridView property ReadOnly is false.
	/// This implementation allow the DataGridView to launch base.OnKeyDown when Delete and F2 key events
	/// are pressed regardless the value of ReadOnly.
	/// </remarks>
	public class ImprovedDataGridView : DataGridView
	{
		/// <summary>
		/// Processes a command key.
		/// </summary>
		/// <param name="msg">A System.Windows.Forms.Message, passed by reference, that represents the Win32 message to
		/// process.</param>
		/// <param name="keyData">One of the System.Windows.Forms.Keys values that represents the key to process.</param>
		/// <returns>
		/// True if the character was processed by the control; otherwise, false.
		/// </returns>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Shift, Ctrl and Alt are masked off, so Ctrl+Delete and Shift+F2 match too.
			Keys pureKeyCode = keyData & Keys.KeyCode;
			if (pureKeyCode == Keys.Delete || pureKeyCode == Keys.F2)
			{
				// The args are built from the full keyData, so handlers still see the modifiers.
				KeyEventArgs e = new KeyEventArgs(keyData);
				this.OnKeyDown(e);
				// Default command processing is skipped when a handler sets Handled, or when the grid is
				// read-only, since KeyDown has already been raised here. Otherwise the key continues to
				// the base class as usual.
				if (e.Handled || this.ReadOnly)
				{
					return true;
				}
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Designer method.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			this.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this).EndInit();
			this.ResumeLayout(false);
		}
	}
}
