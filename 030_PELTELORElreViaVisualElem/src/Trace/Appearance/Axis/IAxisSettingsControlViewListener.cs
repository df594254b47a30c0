/*
 * Declares the calls an axis settings view makes into its controller. Initialize binds the axis
 * settings, the EAxis being edited and a working copy of the trace packet, and each later call
 * reports one user edit, mostly as raw strings. HasValidConfiguration returns an error reason
 * through its out parameter, and ConfigChanged lets subscribers react to changes.
 */
using System;

using PELTELOR.ElreVia.VisualElem.Trace.Objects;

namespace PELTELOR.ElreVia.VisualElem.Trace.Appearance.Axis
{
	internal interface IAxisSettingsControlViewListener
	{
		bool HasValidConfiguration(out string stErrorReason);
		void Initialize(IAxisSettings axisSettings, EAxis eAxis, ITraceMgrPacket traceMgrPacketWorkingCopy);
		event EventHandler ConfigChanged;

		void DisplayModeChanged(EAxisScaleMode eAxisScaleMode);
		/// <summary>
		/// Both bounds are passed on either change, so the handler has the pair together.
		/// </summary>
		void MinimumValueChanged(String stMinimumValue, String stMaximumValue);
		void MaximumValueChanged(String stMinimumValue, String stMaximumValue);
		void LengthChanged(String stLength);
		void GridChanged(Boolean bGrid);
		void GridColorChanged(INamedStyleColor color);
		void DescriptionChanged(Boolean bDescriptionAvailable);
		void DescriptionChanged(String stDescriptionText);
		void FontChanged(INamedFontDescription font);
		void FixedSpacingChanged(Boolean bFixedSpacing);
		void TickMarkDistanceChanged(String stDistance);
		void TickMarkSubdivisionsChanged(String stCountSubdivisions);
	}
}
