/*
 * Declares two editor views for alarm class objects and for alarm class templates. They differ
 * only in the embedded icon resource path each reports, and all other behaviour comes from
 * AbstractAlarmClassObjectEditorView.
 */
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Core.Plugins;
using PELTELOR.ElreVia.Core.Scripting;
using PELTELOR.ElreVia.Controls;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmClass
{
	/// <summary>
	/// View for ordinary alarm class objects. AlarmClassObjectViewFactory creates it.
	/// </summary>
	[TypeGuid("{3923C179-F614-4096-A4B6-C2862E94B49E}")]
	internal sealed class AlarmClassObjectEditorView : AbstractAlarmClassObjectEditorView
	{
		protected override string SmallIconName
		{
			get { return "PELTELOR.ElreVia.AlarmConfigurationEditors.Resources.AlarmClassSmall.ico"; }
		}


	}

	/// <summary>
	/// View for alarm class templates. AlarmClassTemplateObjectViewFactory creates it.
	/// </summary>
	[TypeGuid("{40E02212-B5C1-4E84-AE72-2A2EAF814BA3}")]
	internal sealed class AlarmClassTemplateObjectEditorView : AbstractAlarmClassObjectEditorView
	{
		protected override string SmallIconName
		{
			get { return "PELTELOR.ElreVia.AlarmConfigurationEditors.Resources.AlarmClassTemplateSmall.ico"; }
		}

	}
}
