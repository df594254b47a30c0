#region Using Directives

using System;
using System.Windows.Forms;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;

using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElementRepository;
using PELTELOR.ElreVia.VisualObject;

#endregion

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// Local choice of the shown sub-screen: which frame element and which of its entries.
	/// </summary>
	[TypeGuid("{5AAFF85C-800D-4B11-A6BA-9C95533622A4}")]
	[StorageVersion("3.3.0.0")]
	public class SelectedFrameInfo : GenericObject2, ILocalFrameSelectionChange
	{
		#region Validation
		/// <summary>
		/// Valid only when both a frame element is set and an index other than -1 is chosen;
		/// Invalidate resets both to those sentinels.
		/// </summary>
		public bool Valid 
		{
			get { return (guidFrameElement != Guid.Empty && selectedindex != -1); }
		}

		public void Invalidate()
		{
			guidFrameElement = Guid.Empty;
			selectedindex = -1;
		}
		#endregion

		//Welches HMIElement hebt die gewhlte Variable hervor?
		[DefaultSerialization("SelectedFrame")]
		[StorageVersion("3.3.0.0")]
		[DefaultDuplication(DuplicationMethod.DuplicateSafely)]
		public Guid guidFrameElement = Guid.Empty;
		public Guid FrameElement 
		{
			get{ return guidFrameElement; }
			set{ guidFrameElement = value; }
		}

		//Welcher Index ist fr die Hervorhebung zustndig?
		[DefaultSerialization("Selection")]
		[StorageVersion("3.3.0.0")]
		[DefaultDuplication(DuplicationMethod.DuplicateSafely)]
		public int selectedindex = -1; 
		public int SelectedIndex
		{
			get { return this.selectedindex; }
			set{ selectedindex = value; }
		}

	}

	/// <summary>
	/// This object stores information about the global assignment of a frame object in any context 
	/// in which this frame object may be used
	/// </summary>
	[TypeGuid("{F8C6F6C5-051B-44D6-BA67-8D147EE35427}")]
	[StorageVersion("3.3.0.0")]
	public class GlobalFrameSelection : GenericObject2, IGlobalFrameSelectionChange
	{
        [DefaultSerialization("AssignType")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.DuplicateSafely)]
        public GlobalAssignType assignType;

		[DefaultSerialization("IndExpr")]
		[StorageVersion("3.3.0.0")]
		[DefaultDuplication(DuplicationMethod.DuplicateSafely)]
		public string stIndexExpression = string.Empty;

        /// <summary>
        /// internal, old serialization value. to be converted into the correct form in AfterDeserialize
        /// </summary>
        [DefaultSerialization("AssignDir")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.DuplicateSafely)]
        internal string stAssignDirectlyOld = string.Empty;

        [DefaultSerialization("AssignDir33")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.DuplicateSafely)]
        public string stAssignDirectly = string.Empty;

        [DefaultSerialization("AssignExpr")]
		[StorageVersion("3.3.0.0")]
		[DefaultDuplication(DuplicationMethod.DuplicateSafely)]
		public string stAssignExpression = string.Empty;

        /// <summary>
        /// Upgrades older projects that only stored "AssignDir" into "AssignDir33"; a value already
        /// present in the new field is kept unchanged.
        /// </summary>
        public override void AfterDeserialize()
        {
            base.AfterDeserialize();
            if (this.stAssignDirectly == string.Empty && this.stAssignDirectlyOld != null)
            {
                string[] parts = stAssignDirectlyOld.Split('.');
                // Applies only when the old path has at least four dot-separated parts, the second
                // does not start with GENELEMINST and the fourth does; then the first two parts
                // are dropped.
                if (parts.Length >= 4 && 
                    !parts[1].ToUpperInvariant().StartsWith("GENELEMINST") &&
                    parts[3].ToUpperInvariant().StartsWith("GENELEMINST"))
                {
                    // workaround for the old problem of wrongly concanidated global assignments - BUG-31850
                    // search direct encapsulation errors entailing with a GenElemInst earlier in path (that is no problem at all)
                    for (int i = 2; i < parts.Length; i++)
                    {
                        // Rejoins the kept parts with dots, e.g. "A.B.C.GenElemInst1.D" becomes
                        // "C.GenElemInst1.D".
                        if (i > 2)
                            stAssignDirectly += ".";
                        stAssignDirectly += parts[i];
                    }
                }
                else
                    stAssignDirectly = stAssignDirectlyOld;
            }
        }

        public GlobalAssignType Type
		{
            get { return (assignType); }
            set { assignType = value; }
		}

		public string AssignDirectly
		{
            get { return (stAssignDirectly); }
            set { stAssignDirectly = value; }
		}

		public string AssignExpression
		{
            get { return (stAssignExpression); }
			set { stAssignExpression = value; }
		}

		public string IndexExpression
		{
            get { return (stIndexExpression); }
			set { stIndexExpression = value; }
		}
	}
}
