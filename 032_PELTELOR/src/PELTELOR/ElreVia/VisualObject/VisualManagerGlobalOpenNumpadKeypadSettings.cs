using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Base;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Visu manager global open numpad keypad settings class to hold all needed stuff for checks and handling the data and generate the code
    /// </summary>
    [TypeGuid("{422ED780-41E9-4352-8132-B322B16154C1}")]
    [StorageVersion("3.5.11.0")]
    public class VisualManagerGlobalOpenNumpadKeypadSettings : GenericObject2
    {
        /// <summary>
        /// Global open numpad keypad type like none, global or target
        /// </summary>
        [DefaultSerialization("GlobalOpenNumpadKeypadType"), StorageVersion("3.5.11.0"), StorageDefaultValue(GlobalOpenNumpadKeypadType.None), DefaultDuplication(DuplicationMethod.Full)]
        private GlobalOpenNumpadKeypadType _GlobalOpenNumpadKeypadType;

        /// <summary>
        /// Definition of resizeable x position for numpad and keypad
        /// </summary>
        [DefaultSerialization("PositionX"), StorageVersion("3.5.11.0"), StorageDefaultValue((object)null), DefaultDuplication(DuplicationMethod.Empty)]
        private string _stPositionX;

        /// <summary>
        /// Definition of resizeable y position for numpad and keypad
        /// </summary>
        [DefaultSerialization("PositionY"), StorageVersion("3.5.11.0"), StorageDefaultValue((object)null), DefaultDuplication(DuplicationMethod.Empty)]
        private string _stPositionY;
        
        /// <summary>
        /// Empty constructor
        /// </summary>
        public VisualManagerGlobalOpenNumpadKeypadSettings()
        {
        }
        
        /// <summary>
        /// Gets or sets global open numpad keypad type like none, global or target
        /// </summary>
        public GlobalOpenNumpadKeypadType GlobalOpenNumpadKeypadType
        {
            // This is copied in full on duplication. It is None when stored data has no value for
            // it.
            get
            {
                return _GlobalOpenNumpadKeypadType;
            }
            set
            {
                _GlobalOpenNumpadKeypadType = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the pos x property
        /// </summary>
        public string PositionX
        {
            // The position is kept as text and is not checked here. It is null by default, and a
            // duplicate gets an empty value instead of a copy.
            get
            {
                return _stPositionX;
            }
            set
            {
                // Any string is accepted, including null.
                _stPositionX = value;
            }
        }

        /// <summary>
        /// Gets or sets the pos y property
        /// </summary>
        public string PositionY
        {
            // Same storage and duplication rules as PositionX.
            get
            {
                return _stPositionY;
            }
            set
            {
                _stPositionY = value;
            }
        }
    }
}
