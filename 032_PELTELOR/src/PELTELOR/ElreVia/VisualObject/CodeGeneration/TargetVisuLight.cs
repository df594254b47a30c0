/*
 * Resolves a project object to the visualization target settings of its parent device, then uses
 * those settings to strip unsupported elements and element members from visualization element
 * lists. Initialize must run first, either directly or through the two-argument constructor. For a
 * top-level object it may first switch to the primary project's visualization manager before
 * looking up the device. The filtering, limit, color and size methods all read the settings it
 * stores. When no settings were built they return false, -1 limits, null colors or an empty size,
 * and support decisions are passed on to TargetVisuLightHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    [TypeGuid("{53494E0C-D7F0-4C55-98DF-D4005C12C4D8}")]
    public class TargetVisuLight : ITargetVisuLight
    {
        private int _nProjectHandle = 0;
        /// <summary>
        /// Settings built from the device identification; they stay null when no parent device was
        /// found, and every reader checks for that.
        /// </summary>
        VisualizationTargetsettings _vts = null;
        private Guid _objectGuid = Guid.Empty;

        public TargetVisuLight()
        {
        }

        public TargetVisuLight(int nProjectHandle, Guid objectGuid)
        {
            Initialize(nProjectHandle, objectGuid);
        }

        #region ITargetVisuLight
        public void Initialize(int nProjectHandle, Guid objectGuid)
        {
            _nProjectHandle = nProjectHandle;
            _objectGuid = objectGuid;

            // The switch to a manager applies only to objects whose parent guid is empty, and only
            // when a primary project is open; managers are searched in the primary project, not in
            // nProjectHandle.
            if ((objectGuid != null && objectGuid != Guid.Empty)
                && APEnvironment.ObjectMgr.ExistsObject(nProjectHandle, objectGuid) 
                && APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid).ParentObjectGuid == Guid.Empty &&
                APEnvironment.Engine.Projects.PrimaryProject != null)
            {
                ICollection<IMetaObjectStub> colVisuManager = Utilities.FindAllVisualizationManagers(APEnvironment.Engine.Projects.PrimaryProject.Handle);
                // With exactly one manager its handle and guid replace the passed ones; with none,
                // the passed object is kept.
                if (colVisuManager.Count==1)
                {
                    foreach (IMetaObjectStub objStub in colVisuManager)
                    {
                        _nProjectHandle = objStub.ProjectHandle;
                        _objectGuid = objStub.ObjectGuid;
                        break;
                    }
                }
                else if (colVisuManager.Count > 1)
                {
                    // With several managers, each is probed by building a temporary
                    // TargetVisuLight for it. The object switches only if every probe reports visu
                    // light, and then to the last manager enumerated: if managers A and B both
                    // report true, B is used; if A reports false, nothing changes.
                    bool bAllVisuLight = true;
                    TargetVisuLight tvlTemp = null;
                    IMetaObjectStub objDecided = null;
                    foreach (IMetaObjectStub objStub in colVisuManager)
                    {
                        objDecided = objStub;
                        tvlTemp = new TargetVisuLight(objStub.ProjectHandle, objStub.ObjectGuid);
                        bAllVisuLight = (bAllVisuLight && tvlTemp.IsTargetVisuLight());
                    }
                    if (bAllVisuLight)
                    {
                        _nProjectHandle = objDecided.ProjectHandle;
                        _objectGuid = objDecided.ObjectGuid;
                    }
                }
            }

            IDeviceObject doDevice = null;
            // Lookup failures are swallowed, so the instance ends with null settings instead of
            // throwing.
            try
            {
                if (APEnvironment.ObjectMgr.ExistsObject(_nProjectHandle, _objectGuid))
                    doDevice = Utilities.GetParentDeviceObject(_nProjectHandle, _objectGuid);
            }
            catch (Exception)
            {
            }

            if (doDevice == null)
                return;

            IDeviceIdentification iDev = doDevice.DeviceIdentification;
            // Devices implementing IDeviceObject5 supply the non-simulation identification, and
            // that replaces the plain one for building the settings.
            IDeviceObject5 tDev2e5 = doDevice as IDeviceObject5;
            if (tDev2e5 != null)
            {
                iDev = tDev2e5.DeviceIdentificationNoSimulation;
            }
            _vts = new VisualizationTargetsettings(iDev);
        }

        public bool IsTargetVisuLight()
        {
            if (_vts == null)
                return false;

            return _vts.TargetVisuLight;
        }

        /// <summary>
        /// Rebuilds the nested array, keeping only supported elements. Each kept element loses
        /// unsupported members and has its own nested elements filtered in turn, while an
        /// unsupported element is dropped together with its whole subtree.
        /// </summary>
        public void RemoveNestedVisuLightLimitations(IVisualElem5 elem)
        {
            if (elem.NestedElements.Length != 0)
            {
                List<IVisualElem> velToModify = new List<IVisualElem>();
                foreach (IVisualElem tmpElem in elem.NestedElements)
                {
                    string s = TargetVisuLightHelper.GetElementNameHelp(tmpElem);
                    if (IsSupportedElement(s))
                    {
                        // IEC-Element wird unterstützt
                        velToModify.Add(tmpElem);
                        if (tmpElem is IVisualElem5)
                        {
                            IVisualElemMemberList velTemp = ((IVisualElem5)tmpElem).MemberList;
                            // Walks members backwards so that removing member j leaves the indexes
                            // still to be visited unchanged.
                            for (Int32 j = velTemp.Count - 1; j >= 0; j--)
                            {
                                IVisualElemMember vme = velTemp[j];
                                if (!IsSupportedElementMember(tmpElem, vme.Id, false))
                                {
                                    velTemp.Remove(vme);
                                }
                            }
                            if (((IVisualElem5)tmpElem).NestedElements != null && 
                                ((IVisualElem5)tmpElem).NestedElements.Length>0)
                            {
                                RemoveNestedVisuLightLimitations((IVisualElem5)tmpElem);
                            }
                        }
                    }
                }
                // Assigning the new array drops every nested element that was not added above.
                elem.NestedElements = velToModify.ToArray();
            }
        }

        /// <summary>
        /// Filters the list in place: unsupported elements are removed, and supported ones are
        /// trimmed of unsupported members and nested elements.
        /// </summary>
        public void RemoveTargetVisuLightLimitations(IVisualElemList velToModify)
        {
            for (int i = 0; i < velToModify.Count; i++)
            {
                IVisualElem telm = velToModify[i];
                string s = TargetVisuLightHelper.GetElementNameHelp(telm);
                if (!IsSupportedElement(s))
                {
                    // IEC-Element wird nicht unterstützt
                    velToModify.Remove(telm);
                    // Stepping i back after a removal examines the element that moved into slot i;
                    // removing index 2 of 5 shifts the old index 3 down to 2.
                    i--;
                    continue;
                }

                // IEC-Element wird unterstützt
                if (telm is IVisualElem5)
                {
                    IVisualElemMemberList velTemp = ((IVisualElem5)telm).MemberList;
                    for (Int32 j = velTemp.Count - 1; j >= 0; j--)
                    {
                        IVisualElemMember vme = velTemp[j];
                        if (!IsSupportedElementMember(telm, vme.Id, false))
                        {                            
                            velTemp.Remove(vme);
                        }
                    }

                    if (((IVisualElem5)telm).NestedElements != null &&
                        ((IVisualElem5)telm).NestedElements.Length > 0)
                    {
                        RemoveNestedVisuLightLimitations((IVisualElem5)telm);
                    }
                }                
            }
        }

        public bool IsSupportedElementMember(IVisualElem elem, long Id, bool bForPropertyView)
        {

            // Without settings a null table is passed, and the helper decides the outcome alone.
            Hashtable notSupported = null;
            if (_vts != null)
                notSupported = _vts.NotSupportedElementProperties;

            return TargetVisuLightHelper.IsSupportedTargetVisuLightElementMember(elem, Id, bForPropertyView, notSupported);
        }

        public bool IsSupportedElement(string stElementName)
        {
            return TargetVisuLightHelper.IsSupportedTargetVisuLightElement(stElementName);
        }

        /// <summary>
        /// Both limits are -1 when no settings exist; otherwise they come from the device settings.
        /// </summary>
        public void MaxNumOfPolygonPolylinePoints(ref int iMaxNumOfPolygonPoints, ref int iMaxNumOfPolylinePoints)
        {
            iMaxNumOfPolygonPoints = -1;
            iMaxNumOfPolylinePoints = -1;

            if (_vts == null)
                return;

            iMaxNumOfPolygonPoints = _vts.MaxNumOfPolygonPoints;
            iMaxNumOfPolylinePoints =_vts.MaxNumOfPolylinePoints;
        }

        public IVisualTargetColors GetTargetColors()
        {
            if (_vts == null)
                return null;
            return _vts.TargetColors;
        }
         
        #endregion

        #region internal
        /// <summary>
        /// Returns the display size
        /// </summary>
        /// <returns>Size</returns>
        internal System.Drawing.Size GetDisplaySize()
        {
            // An empty size signals that no device settings were available.
            if (_vts==null)
            {
                return System.Drawing.Size.Empty;
            }

            return _vts.TargetDisplaySize;
        }

        #endregion
    }
}
