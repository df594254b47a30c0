using System.Globalization;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices.Redundancy;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using CodeObject;

namespace Evsatro.Devices.Redundancy.Verifiers
{
    using Redundancy = _3S.ElreVia.Redundancy;

    internal static class AddressAreasVerifier
    {
        public static void Verify(RedundancyLinkParameters redLink, IVerifier verifier)
        {
            IecVariableRange MemoryQDvr = redLink.RedundancyQMemoryOffsetDvr;
            IecVariableRange MemoryQDiag = redLink.RedundancyQMemoryOffsetDiag;
            IecVariableRange MMemory = redLink.RedundancyMMemoryOffset;
            IecVariableRange IMemory = redLink.RedundancyIMemoryOffset;
            
            string message;
            // The test is >=, so an end address equal to the limit already fails: with a limit of
            // 512, an end at 512 is reported and an end at 511 is not.
            if (MemoryQDvr.End.Address >= redLink.RedundancyQMemoryLimit)
            {
                message = string.Format(CultureInfo.InvariantCulture, 
                                        Strings.NX4010Data_MemoryLimitError,
                                        redLink.RedundancyQMemoryLimit.ToString(CultureInfo.InvariantCulture),
                                        MemoryQDvr.ToString());
                verifier.NotifyError(redLink.MetaObject.ObjectGuid, message);
            }

            // The Diag range is held to the same Q limit as the Dvr range.
            if (MemoryQDiag.End.Address >= redLink.RedundancyQMemoryLimit)
            {
                message = string.Format(CultureInfo.InvariantCulture,
                            Strings.NX4010Data_MemoryLimitError,
                            redLink.RedundancyQMemoryLimit.ToString(CultureInfo.InvariantCulture),
                            MemoryQDiag.ToString());
                verifier.NotifyError(redLink.MetaObject.ObjectGuid, message);
            }
            
            if (MMemory.End.Address >= redLink.RedundancyMMemoryLimit)
            {
                message = string.Format(CultureInfo.InvariantCulture,
                                Strings.NX4010Data_MemoryLimitError,
                                redLink.RedundancyMMemoryLimit.ToString(CultureInfo.InvariantCulture),
                                MMemory.ToString());
                verifier.NotifyError(redLink.MetaObject.ObjectGuid, message);
            }

            if (IMemory.End.Address >= redLink.RedundancyIMemoryLimit)
            {
                message = string.Format(CultureInfo.InvariantCulture,
                                        Strings.NX4010Data_MemoryLimitError,
                                        redLink.RedundancyIMemoryLimit.ToString(CultureInfo.InvariantCulture),
                                        IMemory.ToString());
                verifier.NotifyError(redLink.MetaObject.ObjectGuid, message);
            }

            if (MemoryQDvr.Intersect(MemoryQDiag))
            {
                string overlappingErrorMessage = string.Format(CultureInfo.InvariantCulture,
                                                    Strings.NX4010Data_RedundancyAreasOverlapping,
                                                    MemoryQDvr.ToString(),
                                                    MemoryQDiag.ToString());
                verifier.NotifyError(redLink.MetaObject.ObjectGuid, overlappingErrorMessage);
            }
        }

        public static void CopyToRedudancyObject(RedundancyLinkParameters redLink)
        {
            Redundancy.IRedundancyObject redundancyObject = ObjectMgrHelper.Get3SRedundancyObject(AP.PrimaryProject.Handle);
            // Returns without changes when the primary project has no redundancy object.
            if (redundancyObject == null)
                return;

            List<RedundantAreaObject> adrAreaObjList = new List<RedundantAreaObject>();

            // Ids 1 to 4 stay in place unless the redundancy object holds exactly four default
            // areas.
            RedundantAreaObject memoryM   = new RedundantAreaObject(1);
            RedundantAreaObject memoryI   = new RedundantAreaObject(2);
            RedundantAreaObject memoryQDvr  = new RedundantAreaObject(3);
            RedundantAreaObject memoryQDiag = new RedundantAreaObject(4);

            // Check to see if these are the "factory settings", and id's are already
            // properly set - if so, don't touch them.  Otherwise, create them with
            // the correct id's.
            if (redundancyObject.DefaultRedundantAreas.Count == 4)
            {
                // Ids are copied by position, in the same M, I, Q Dvr, Q Diag order used to
                // register the areas below. For example, existing ids 7, 8, 9 and 10 make
                // memoryM.Id 7 and memoryQDiag.Id 10.
                memoryM.Id = redundancyObject.DefaultRedundantAreas[0].Id;
                memoryI.Id = redundancyObject.DefaultRedundantAreas[1].Id;
                memoryQDvr.Id = redundancyObject.DefaultRedundantAreas[2].Id;
                memoryQDiag.Id = redundancyObject.DefaultRedundantAreas[3].Id;
            }

            // Only the start address of each range is stored, as text, so it can be compared with
            // the stored area's Start string.
            memoryM.Start = redLink.RedundancyMMemoryOffset.Start.ToString();
            memoryM.Size = redLink.RedundancyMMemoryLength;
            memoryI.Start = redLink.RedundancyIMemoryOffset.Start.ToString();
            memoryI.Size = redLink.RedundancyIMemoryLength;
            memoryQDvr.Start = redLink.RedundancyQMemoryOffsetDvr.Start.ToString();
            memoryQDvr.Size = redLink.RedundancyQMemoryLengthDvr;
            memoryQDiag.Start = redLink.RedundancyQMemoryOffsetDiag.Start.ToString();
            memoryQDiag.Size = redLink.RedundancyQMemoryLengthDiag;

            adrAreaObjList.Add(memoryM);
            adrAreaObjList.Add(memoryI);
            adrAreaObjList.Add(memoryQDvr);
            adrAreaObjList.Add(memoryQDiag);

            // Indexes the current areas by id; Dictionary.Add throws ArgumentException if two
            // areas share an id.
            Dictionary<long, Redundancy.IRedundantArea> redundancyNameToAreaDict = new Dictionary<long, Redundancy.IRedundantArea>();
            foreach (Redundancy.IRedundantArea a in redundancyObject.DefaultRedundantAreas)
                redundancyNameToAreaDict.Add(a.Id, a);

            bool somethingChanged = false;
            // A staged id that is missing from the dictionary counts as a change, and so does any
            // start or size that differs. The loop stops at the first change, because one change
            // is enough to rewrite all four areas. For example, if the object holds three areas,
            // the ids stay 1 to 4, so at least one id has no match.
            foreach (RedundantAreaObject newArea in adrAreaObjList)
            {
                if (redundancyNameToAreaDict.ContainsKey(newArea.Id))
                {
                    Redundancy.IRedundantArea a = redundancyNameToAreaDict[newArea.Id];
                    // Starts are compared as exact ordinal strings, so text differing only in
                    // letter case counts as changed.
                    bool theStartChanged = string.CompareOrdinal(a.Start, newArea.Start) != 0;
                    bool theSizeChanged  = (a.Size != newArea.Size);
                    somethingChanged |= (theStartChanged || theSizeChanged);
                }
                else
                    somethingChanged = true;

                if (somethingChanged) break;
            }

            // if nothing has changed, don't bother recreating the redundancy object.  If we don't do this,
            // we keep marking the redundancy object dirty, which isn't what we want.  
            if (somethingChanged)
            {
                // Gets an editable copy from the object manager and replaces its default areas
                // with a fresh list. It then registers the four areas in M, I, Q Dvr, Q Diag
                // order, reading them again from redLink, and stores the copy with SetObject.
                Redundancy.IRedundancyObject newRedundancyObject = AP.Deps.ObjectMgr.GetObjectToModify(redundancyObject.MetaObject).To<Redundancy.IRedundancyObject>(false);

                newRedundancyObject.DefaultRedundantAreas = new List<Redundancy.IRedundantArea>();

                newRedundancyObject.RegisterDefaultRedundantArea(redLink.RedundancyMMemoryOffset.Start.ToString(), redLink.RedundancyMMemoryLength);
                newRedundancyObject.RegisterDefaultRedundantArea(redLink.RedundancyIMemoryOffset.Start.ToString(), redLink.RedundancyIMemoryLength);
                newRedundancyObject.RegisterDefaultRedundantArea(redLink.RedundancyQMemoryOffsetDvr.Start.ToString(), redLink.RedundancyQMemoryLengthDvr);
                newRedundancyObject.RegisterDefaultRedundantArea(redLink.RedundancyQMemoryOffsetDiag.Start.ToString(), redLink.RedundancyQMemoryLengthDiag);

                AP.Deps.ObjectMgr.SetObject(newRedundancyObject.MetaObject, true, null);
            }
        }
    }
}
