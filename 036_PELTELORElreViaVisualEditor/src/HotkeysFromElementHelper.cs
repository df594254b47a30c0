using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Used to update the hotkeys configuration of the current visualization according to the incorrespondancies between the visu elements and the hotkeys config
    /// </summary>
    class HotkeysFromElementHelper
    {
        /// <summary>
        /// Configuration that every update writes into. It is never null after construction.
        /// </summary>
        IHotkeysConfiguration _config;
        public HotkeysFromElementHelper(IHotkeysConfiguration hotkeysConfig)
        {
            if (hotkeysConfig == null)
                throw new ArgumentNullException("hotkeysConfig");
            _config = hotkeysConfig;
        }

        /// <summary>
        /// Updates the hotkeys dialog accoridling to the data returned by the specific visual element. Only hotkeys that are no longer correct are changed(ie. modifier Alt not contained anymore in a hotkey that already has the Alt key).
        /// </summary>
        /// <param name="e"></param>
        /// <param name="bUpdatePropertyView"></param>
        /// <returns>true if anything changed, false otherwise</returns>
        internal bool Update(VisualElementHotkeyConfigurationChangedEventArgs e, out bool bUpdatePropertyView)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            bUpdatePropertyView = false;
            // A negative id stands for no element. Nothing changes and the out flag stays false.
            if (e.ElementId < 0)
                return false;

            // No access rights are passed on. A key name change then creates inputs with null
            // rights, and an AccessRights change sets null on every input.
            return DoUpdate(e.ElementId, e.KeyName, e.Alt, e.Shift, e.Control, e.ChangedValue, e.HotkeyEvents, null, out bUpdatePropertyView);
            
        }

        /// <summary>
        /// Same as the ordinary Update, but also updates the specific access rights.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="bUpdatePropertyView"></param>
        /// <returns>true if anything changed, false otherwise</returns>
        internal bool UpdateWithAccessRights(VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights e, out bool bUpdatePropertyView)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            bUpdatePropertyView = false;
            if (e.ElementId < 0)
                return false;

            // Same as Update, except the element's access rights are copied into the configuration
            // in DoUpdate.
            return DoUpdate(e.ElementId, e.KeyName, e.Alt, e.Shift, e.Control, e.ChangedValue, e.HotkeyEvents, e.HotkeyAccessRightsFromElement, out bUpdatePropertyView);          
        }

        private bool DoUpdate(int ElementId, string KeyName, bool bAlt, bool bShift, bool bControl, VisualElementHotkeyConfigurationChangedValue ChangedValue, HotkeyRaiseEvents HotkeyEvents, ICollection<IVisuAccessRightInHotkey> HotkeyAccessRightsFromElement, out bool bUpdatePropertyView)
        {
            bUpdatePropertyView = false;

            List<IHotkeyInput> lstHotkeysToUpdate = GetHotkeysByElement(ElementId);

            List<IVisuAccessRightHotkeyInfo> lstVarAccessRights = new List<IVisuAccessRightHotkeyInfo>();
            // Each right is copied into a new info object from the environment. An item that
            // fails, for example on the cast, is skipped silently, so the list may be shorter than
            // the input.
            if (HotkeyAccessRightsFromElement != null)
            {
                foreach (object item in HotkeyAccessRightsFromElement)
                {
                    try
                    {
                        IVisuAccessRightHotkeyInfo accessRight = APEnvironment.CreateVisuAccessRightHotkeyInfo();
                        IVisuAccessRightInHotkey vari = (IVisuAccessRightInHotkey)item;
                        accessRight.GroupId = vari.GroupId;
                        accessRight.GroupName = vari.GroupName;
                        accessRight.IsOperable = vari.IsOperable;
                        lstVarAccessRights.Add(accessRight);
                    }
                    catch 
                    {
                    }
                }
            }
            else
            {
                // Null rather than an empty list is kept, and the update methods store it as it
                // is.
                lstVarAccessRights = null;
            }

            // Each case handles one changed setting and ignores the other arguments; for UseAlt,
            // only bAlt matters. Unknown values change nothing.
            switch (ChangedValue)
            {
                case VisualElementHotkeyConfigurationChangedValue.KeyName:
                    return UpdateKeyName(lstHotkeysToUpdate, KeyName, ElementId, out bUpdatePropertyView, lstVarAccessRights);			
			
                case VisualElementHotkeyConfigurationChangedValue.UseAlt:
                    return UpdateModifiers(lstHotkeysToUpdate, HotkeyModifiers.Alt, bAlt);
                    			
                case VisualElementHotkeyConfigurationChangedValue.UseShift:
                    return UpdateModifiers(lstHotkeysToUpdate, HotkeyModifiers.Shift, bShift);
                    			
                case VisualElementHotkeyConfigurationChangedValue.UseControl:
                    return UpdateModifiers(lstHotkeysToUpdate, HotkeyModifiers.Control, bControl);
                    			
                case VisualElementHotkeyConfigurationChangedValue.HotkeyEvents:
                    return UpdateEvents(lstHotkeysToUpdate, HotkeyEvents, out bUpdatePropertyView);
			
                case VisualElementHotkeyConfigurationChangedValue.AccessRights:
                    return UpdateAccessRights(lstHotkeysToUpdate, lstVarAccessRights);
       
                default:
                    return false;			
            }
        }

        /// <summary>
        /// Adjusts the element's inputs to the requested key-down and key-up events. It removes
        /// inputs depending on ReactToKeyDown, then may add one new input built from the last input
        /// seen.
        /// </summary>
        private bool UpdateEvents(List<IHotkeyInput> lstHotkeysToUpdate, HotkeyRaiseEvents hotkeyRaiseEvents, out bool bUpdatePropertyView)
        {
            bUpdatePropertyView = false;
            bool bKeyDown = (hotkeyRaiseEvents & HotkeyRaiseEvents.KeyDown) != 0;
            bool bKeyUp = (hotkeyRaiseEvents & HotkeyRaiseEvents.KeyUp) != 0;
            bool bHasUpHotkeys = false;
            bool bHasDownHotkeys = false;
			
            IHotkeyInput prototypeInput = null;
            bool bModified = false;
            foreach (IHotkeyInput input in lstHotkeysToUpdate)
            {
                prototypeInput = input;
                // Only key down requested: inputs without ReactToKeyDown are removed, and the
                // rest are only counted in bHasDownHotkeys.
                if (bKeyDown && !bKeyUp)
                {
                    //because we need to replace the input, we do not add the input to the list
                    //instead we remove the input from the config, and add the input later
                    if (!input.Hotkey.ReactToKeyDown)
                    {          
                        _config.RemoveHotkeyInput(input.Id);
                        bModified = true;
                    }
                    else
                    {
                        bHasDownHotkeys = true;
                    }
			
                }
                else if (!bKeyDown && bKeyUp)
                {
                    //because we need to replace the input, we do not add the input to the list
                    //instead we remove the input from the config, and add the input later
                    if (input.Hotkey.ReactToKeyDown)
                    {
                        _config.RemoveHotkeyInput(input.Id);
                        bModified = true;
                    }
                    else
                    {
                        bHasUpHotkeys = true;
                    }
			
                }
                else if (bKeyDown && bKeyUp)
                {
                    prototypeInput = input;
                    bHasUpHotkeys = bHasUpHotkeys || !input.Hotkey.ReactToKeyDown;				
                    bHasDownHotkeys = bHasDownHotkeys || input.Hotkey.ReactToKeyDown;
                }
                else
                {
                    // Neither requested: every input of the element is removed and the property
                    // view must refresh.
                    _config.RemoveHotkeyInput(input.Id);
                    bUpdatePropertyView = true;
                    bModified = true;
                }
            }
			
            // prototypeInput is the last input in the list, even if it was just removed. It is
            // null only when the element had no inputs, so then nothing is added.
            if (prototypeInput != null)
            {
                if ((bKeyDown && !bHasDownHotkeys)||(bKeyUp && !bHasUpHotkeys))
                {
                    //add the prototype eventhough no prototype was found previously
                    IHotkeyAction prototypeAction = prototypeInput.InputAction!=null?(IHotkeyAction)prototypeInput.InputAction.Clone():null;				
                    // The new input takes the prototype's key name, modifiers and element. Its
                    // third argument is the negation of the prototype's ReactToKeyDown, and its
                    // action is cloned rather than reused.
                    _config.AddHotkeyInput(_config.CreateHotkey(prototypeInput.Hotkey.CanonicalKeyName, prototypeInput.Hotkey.Modifiers, !prototypeInput.Hotkey.ReactToKeyDown, prototypeAction, prototypeInput.ElementId));
                    bModified = true;
                }
            }
            return bModified;
    }

        /// <summary>
        /// Sets or clears one modifier flag on every input of the element in place. Any non-empty
        /// list reports a change, even if the flag already had that state.
        /// </summary>
        private bool UpdateModifiers(List<IHotkeyInput> lstHotkeysToUpdate, HotkeyModifiers hotkeyModifiers, bool bModifierUsed)
        {
            foreach (IHotkeyInput input in lstHotkeysToUpdate)
            {
                if (bModifierUsed)
                {
                    input.Hotkey.Modifiers |= hotkeyModifiers;
                }
                else
                {
                    input.Hotkey.Modifiers &= ~hotkeyModifiers;
                }
            }
            return lstHotkeysToUpdate.Count > 0;
        }

        /// <summary>
        /// updates the KeyName of all input hotkeys according to the new keyname
        /// if no hotkeys are returned by the visual element, the configuration is checked for hotkeys for document accessrights, if such a hotkey is found, the new keyname is incorporated, otherwise a mousebutton hotkeyinput is created with start access rights
        /// </summary>
        /// <param name="lstHotkeysToUpdate"></param>
        /// <param name="stKeyName"></param>
        /// <param name="iElementId"></param>
        /// <param name="bUpdatePropertyView"></param>
        /// <param name="HotkeyAccessRightsFromElement"></param>
        /// <returns>true if anything changed, false otherwise</returns>
        private bool UpdateKeyName(List<IHotkeyInput> lstHotkeysToUpdate, string stKeyName, int iElementId, out bool bUpdatePropertyView, List<IVisuAccessRightHotkeyInfo> HotkeyAccessRightsFromElement)
        {
            bUpdatePropertyView = false;
            bool bChanged = false;
            try
            {
                // A non-empty list with a mouse button leaves the key name untouched; an empty
                // list changes nothing.
                if (string.IsNullOrEmpty(stKeyName))
                {
                    // it is a mouse button; we kick every hotkey we have found					
                    foreach (IHotkeyInput input in lstHotkeysToUpdate)
                    {
                        _config.RemoveHotkeyInput(input.Id);
                        bUpdatePropertyView = true;
                        bChanged = true;
                    }
                }
                else if (lstHotkeysToUpdate.Count > 0)
                {
                    // update the key name
                    foreach (IHotkeyInput input in lstHotkeysToUpdate)
                    {
                        // bChanged stays set once any input differed, and the property view flag
                        // follows it. The name is assigned even when it is equal.
                        bChanged |= input.Hotkey.CanonicalKeyName != stKeyName;
                        input.Hotkey.CanonicalKeyName = stKeyName;
                        bUpdatePropertyView = bUpdatePropertyView || bChanged;
                    }
                }
                else
                {
                    // The element has no inputs yet. Two are created, with the third argument true
                    // and then false, no modifiers, and a new mouse action each.
                    IHotkeyInput newHotkey = _config.CreateHotkey(stKeyName, HotkeyModifiers.None, true, _config.ActionFactory.CreateMouseAction(), iElementId);

                    if (Utilities.GetCurrentVisuElemsVersion() >= new Version(3, 5, 5, 0))
                    {
                        IHotkeyInput2 newHotkey2 = (IHotkeyInput2)newHotkey;
                        newHotkey2.AccessRights = HotkeyAccessRightsFromElement;
                        _config.AddHotkeyInput(newHotkey2);
                    }
                    else
                    {
                        _config.AddHotkeyInput(newHotkey);
                    }

                    newHotkey = _config.CreateHotkey(stKeyName, HotkeyModifiers.None, false, _config.ActionFactory.CreateMouseAction(), iElementId);

                    if (Utilities.GetCurrentVisuElemsVersion() >= new Version(3, 5, 5, 0))
                    {
                        IHotkeyInput2 newHotkey2 = (IHotkeyInput2)newHotkey;
                        newHotkey2.AccessRights = HotkeyAccessRightsFromElement;
                        _config.AddHotkeyInput(newHotkey2);
                    }
                    else
                    {
                        _config.AddHotkeyInput(newHotkey);
                    }
                    bChanged = true;
                    bUpdatePropertyView = true;
                }
            }
            catch (Exception exc)
            {
                // Any failure is shown as an error and reported as a change with a property view
                // refresh. Inputs removed before the failure stay removed.
                APEnvironment.MessageService.Error(exc.Message, "VisualEditor_UpdateKeyName_Error");
                bUpdatePropertyView = true;
                bChanged = true;
            }
            return bChanged;
        }

        /// <summary>
        /// updates access rights of the input hotkeys
        /// </summary>
        /// <param name="lstHotkeysToUpdate"></param>
        /// <param name="HotkeyAccessRightsFromElement"></param>
        /// <returns>true if anything changed, false otherwise</returns>
        private bool UpdateAccessRights(List<IHotkeyInput> lstHotkeysToUpdate, List<IVisuAccessRightHotkeyInfo> HotkeyAccessRightsFromElement)
        {
            bool bChanged = false;
            // Every input must implement IHotkeyInput2, or the cast throws InvalidCastException,
            // which is not caught here. All inputs receive the same list instance, or null.
            if (lstHotkeysToUpdate.Count > 0)
            {
                // update the access rights
                foreach (IHotkeyInput input in lstHotkeysToUpdate)
                {
                    ((IHotkeyInput2)input).AccessRights = HotkeyAccessRightsFromElement;

                    bChanged = true;
                }
            }
            return bChanged;
        }

        private List<IHotkeyInput> GetHotkeysByElement(int iElementId)
        {
            return Utilities.GetHotkeysForElement(_config, iElementId, true);
        }
    }
}
