/*
 * Carries the settings of an alarm font description plus the index of an additional Y axis, which
 * is fixed at construction and can only be read afterwards.
 */
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualObject.CodeGenerationAlarmTableDefinition;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete.Trace
{
	using System;

	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.LanguageModel;
	using PELTELOR.ElreVia.Utilities;
	using PELTELOR.ElreVia.VisualElem.Repository;
	using PELTELOR.ElreVia.VisualObject;
	using PELTELOR.ElreVia.VisualObject.CodeGenerationAlarmTableDefinition;
	using PELTELOR.ElreVia.VisualObject.StateEnums;
	using PELTELOR.ElreVia.VisualObject.Trace;
    using PELTELOR.ElreVia.VisualObject.CodeGeneration.Trace;


    internal sealed class TraceFontDescription : AlarmFontDescription
    {
        /// <summary>
        /// Holds the constructor argument unchanged; no range check is made, so any int value,
        /// including a negative one, is kept as given.
        /// </summary>
        int _iWhichAdditionalYAxis;

        internal TraceFontDescription(string stFontName, float fFontSize, int iFontStyle, int iWhichAdditionalYAxis)
            : base(stFontName, fFontSize, iFontStyle)
        {
            _iWhichAdditionalYAxis=iWhichAdditionalYAxis;
        }

        internal int WhichAdditionalYAxis
        {
            get { return _iWhichAdditionalYAxis; }
        }

    }

}
