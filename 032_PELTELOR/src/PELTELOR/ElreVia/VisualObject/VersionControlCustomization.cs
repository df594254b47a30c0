/*
 * Keeps revision-control selections of visualisation objects and their global text lists and image
 * pools consistent. VerifySelection takes the nodes that the user and other hooks want to select,
 * and then those they want to deselect. For each set, HandleChangeSet records in an
 * ISelectionModificationInfo which kinds of object the set holds. CollectNecessaryObjects then
 * walks the whole virtual project tree and yields a RequiredChange for each added or modified
 * object that this state marks as a needed companion, and VerifySelection passes it back as a
 * request. RcsUtils maps virtual nodes to project-structure nodes and finds their nearest object
 * ancestor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.RevisionControlHooks;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.ImagePool;
using Debug = System.Diagnostics.Debug;

namespace PELTELOR.ElreVia.VisualObject
{
  /// <summary>
  /// Keeps no state between calls: each change set gets fresh modification info inside
  /// HandleChangeSet.
  /// </summary>
  [PELTELOR.ElreVia.Core.Components.TypeGuid ("{D94A587F-D72A-4C04-876E-8F5E7F096AB3}")]
  public class VersionControlCustomization : IRcsSelectionVerificationHook
  {
    public void VerifySelection (IRcsSelectionVerificationArgs args)
    {
      // Any other verification action returns without requesting anything.
      if (args.Action == RcsSelectionVerificationAction.VerifyOnCommit || args.Action == RcsSelectionVerificationAction.OnUserModification)
      {

        // Insert additional selections.
        IEnumerable<IRcsVirtualProjectNode> addComponents = args.UserWantsToSelect.Concat(args.HooksWantToSelect);
        // HandleChangeSet classifies the set before it returns, but the tree walk is lazy, so each
        // RequestSelection runs while the walk is still in progress.
        foreach (RequiredChange rq in HandleChangeSet (args, addComponents))
        {
          args.RequestSelection (rq.NecessaryNode, rq.CausingNode, rq.Reason);
        }

        // Deselections are classified with their own new modification info, so nothing recorded
        // for the additions carries over into this pass.
        IEnumerable<IRcsVirtualProjectNode> delComponents = args.UserWantsToDeSelect.Concat(args.HooksWantToDeSelect);

        // remove deselections, which would cause a project to broke.
        foreach (RequiredChange rq in HandleChangeSet(args, delComponents))
        {
          // Companions found for the deselected nodes are deselected as well, with the deselected
          // node as cause, so no half of a visu/global pair stays selected alone.
          args.RequestDeSelection (rq.NecessaryNode, rq.CausingNode, rq.Reason);
        }
      }
    }

    /// <summary>
    /// Corrects a list of selection or deselection operations. The corrections are proposals to avoid a broken or unusable project.
    /// </summary>
    private IEnumerable<RequiredChange> HandleChangeSet (IRcsSelectionVerificationArgs args, IEnumerable<IRcsVirtualProjectNode> changeSet)
    {
      Debug.Assert (args != null, "args != null");
      Debug.Assert (changeSet != null, "changeSet != null");

      // create the correct modification info depending on pool setting
      ISelectionModificationInfo modificationInfo;
      // When this returns true, state is kept per parent object, so a visual object only pulls in
      // globals that share its nearest object ancestor; otherwise one state covers the whole
      // project.
      if (CodeGeneration.LanguageModelUtils.GetNoPoolObjectsProjectSpecific(0, false))
      {
        modificationInfo = new SelectionModificationNoPoolObjects();
      }
      else
      {
        modificationInfo = new SelectionModificationInfoStd();
      }

      // Handle the changeSet (if it is the add list or the delete list)
      foreach (IRcsVirtualProjectNode node in changeSet)
      {
        // Nodes that are not objects, or are neither added nor changed in content, are not
        // classified.
        if (IsRelevantObjectNode(node))
        {
          IRcsVirtualObjectNode objNode = node as IRcsVirtualObjectNode;
          Debug.Assert (objNode != null, "objNode != null");
          IPSNode psNode = RcsUtils.GetPSNode (objNode);

          // The tests run in this order, so a type matching several interfaces is classified as a
          // text list first, then as an image pool.
          if (typeof (IGlobalTextListObject).IsAssignableFrom (psNode.ObjectType))
          {
            modificationInfo.SetGlobalTextListContained (objNode);
          }
          else if (typeof(IGlobalImagePoolObject).IsAssignableFrom (psNode.ObjectType))
          {
            modificationInfo.SetGlobalImagePoolContained (objNode);
          }
          else if (typeof(IVisualObject).IsAssignableFrom(psNode.ObjectType))
          {
            modificationInfo.SetGlobalObjectsNecessary(objNode);
          }
        }
      }

      // create the list of necessary selections from the modification info and the changeSet
      return CollectNecessaryObjects (args.VirtualProject.RootNode, modificationInfo);
    }

    /// <summary>
    /// Pre-order, depth-first walk that proposes every relevant node whose kind the state marks as
    /// needed. Example: the user selects only visual V while text list T and image pool P are
    /// modified. V sets both flags true with cause V, so the walk yields (T, V) and (P, V).
    /// </summary>
    private IEnumerable<RequiredChange> CollectNecessaryObjects (IRcsVirtualProjectNode node, ISelectionModificationInfo modificationInfo)
    {
      Debug.Assert (node != null, "node != null");
      Debug.Assert (modificationInfo != null, "modificationInfo != null");

      // Case: The given node concerns visu relevant objects  (visu element, global pooll or global text list)
      if (IsRelevantObjectNode (node))
      {
        IRcsVirtualObjectNode objNode = (IRcsVirtualObjectNode) node;
        IPSNode psNode = RcsUtils.GetPSNode (objNode);

        // Here a visual object is tested before the image pool, unlike in HandleChangeSet.
        // Example: the user selects only T while V is modified. T leaves its own flag false and
        // becomes the visu cause, so only (V, T) is yielded.
        if (typeof (IGlobalTextListObject).IsAssignableFrom (psNode.ObjectType) && modificationInfo.GlobalTextListNecessary (objNode))
        {
          yield return new RequiredChange (objNode, modificationInfo.GlobalObjectsCausingNode (objNode), Strings.VisuGlobalTextListSelectionVerificationHook);
        }
        else if (typeof (IVisualObject).IsAssignableFrom (psNode.ObjectType) && modificationInfo.VisuNecessary (objNode))
        {
          yield return new RequiredChange (objNode, modificationInfo.VisusCausingNode (objNode), modificationInfo.VisuCausingReason (objNode));
        }
        else if (typeof (IGlobalImagePoolObject).IsAssignableFrom (psNode.ObjectType) && modificationInfo.GlobalImagePoolNecessary (objNode))
        {
          yield return new RequiredChange (objNode, modificationInfo.GlobalObjectsCausingNode (objNode), Strings.VisuGlobalImagePoolSelectionVerificationHook);
        }
      }

      // Handle child nodes
      foreach (IRcsVirtualProjectNode child in node.ChildNodes)
      {
        // Each recursion level re-yields its children's results, so changes arrive in tree order.
        foreach (RequiredChange rc in CollectNecessaryObjects (child, modificationInfo))
        {
          yield return rc;
        }
      }
    }

    private bool IsRelevantObjectNode(PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualProjectNode node)
    {
      Debug.Assert(node != null, "node != null");
      // Untouched or non-object nodes are never classified and never proposed.
      return node.IsObjectNode && (node.IsAdded||node.HasModifiedContent);
    }

    /// <summary>
    /// Holds the decision state for one scope. Globals become necessary only because a visual
    /// object was seen, and visual objects become necessary only because a global was seen.
    /// </summary>
    private class SelectionModificationInfoStd : ISelectionModificationInfo
    {
      #region fields
      //This combination of fields forms a hierarchical filter for decisions
      private IRcsVirtualObjectNode _visuCausingNode;
      private IRcsVirtualObjectNode _globalsCausingNode;
      /// <summary>
      /// Null means undecided, true means a visual object asked for globals, and false means the
      /// global itself is in the change set. False wins whichever order the nodes arrive in.
      /// </summary>
      private bool? _gtlNecessary;
      private bool? _gipNecessary;

      /// <summary>
      /// Set together with _visuCausingNode, which keeps the assertion in VisuNecessary true.
      /// </summary>
      private string _visuReason;
      #endregion

      #region ISelectionModificationInfo Members
      public bool GlobalTextListNecessary (IRcsVirtualObjectNode gtlNode)
      {
        return _gtlNecessary.HasValue && _gtlNecessary.Value;
      }

      public bool GlobalImagePoolNecessary (IRcsVirtualObjectNode gipNode)
      {
        return _gipNecessary.HasValue && _gipNecessary.Value;
      }

      public bool VisuNecessary (IRcsVirtualObjectNode visuNode)
      {
        // A cause without a reason would make RequiredChange reject an empty reason.
        Debug.Assert(_visuCausingNode == null || _visuReason != null, "_visuCausingNode == null || _visuReason != null");
        return _visuCausingNode != null;
      }

      public IRcsVirtualObjectNode VisusCausingNode (IRcsVirtualObjectNode visuNode)
      {
        return _visuCausingNode;
      }

      public string VisuCausingReason (IRcsVirtualObjectNode visuNode)
      {
        return _visuReason;
      }
      
      public IRcsVirtualObjectNode GlobalObjectsCausingNode (IRcsVirtualObjectNode visuNode)
      {
        return _globalsCausingNode;
      }

      public void SetGlobalObjectsNecessary (IRcsVirtualObjectNode caller)
      {
        Debug.Assert(caller != null, "caller != null");

        // Only an undecided flag is raised. A false set by an earlier text list or pool in the
        // same set stays false, because that global is already part of the change.
        if (!_gtlNecessary.HasValue)
        {
          _gtlNecessary = true;
        }
        if (!_gipNecessary.HasValue)
        {
          _gipNecessary = true;
        }
        // The last visual object in the change set becomes the cause reported for every global.
        _globalsCausingNode = caller;
      }

      public void SetGlobalTextListContained (IRcsVirtualObjectNode caller)
      {
        Debug.Assert (caller != null, "caller != null");
        // Overwrites any earlier true, so a text list already in the set is never proposed again.
        _gtlNecessary = false;
        // The first global in the set stays the cause, but the reason comes from whichever of the
        // two global setters ran last.
        if (_visuCausingNode == null)
        {
          _visuCausingNode = caller;
        }
        _visuReason = Strings.VisuGlobalTextListSelectionVerificationHook;
      }

      public void SetGlobalImagePoolContained (IRcsVirtualObjectNode caller)
      {
        Debug.Assert(caller != null, "caller != null");
        _gipNecessary = false;
        if (_visuCausingNode == null)
        {
          _visuCausingNode = caller;
        }
        _visuReason = Strings.VisuGlobalImagePoolSelectionVerificationHook;
      }
      #endregion
    }

    /// <summary>
    /// Splits the state by the GUID of each node's nearest object ancestor, so decisions for
    /// objects under different parents stay apart.
    /// </summary>
    private class SelectionModificationNoPoolObjects : ISelectionModificationInfo
    {
      private Dictionary<Guid, SelectionModificationInfoStd> _parentGuid2Modification = new Dictionary<Guid, SelectionModificationInfoStd>();

      #region ISelectionModificationInfo Members

      public bool GlobalTextListNecessary (IRcsVirtualObjectNode gtlNode)
      {
        return Entry (gtlNode).GlobalTextListNecessary (gtlNode);
      }

      public bool GlobalImagePoolNecessary (IRcsVirtualObjectNode gipNode)
      {
        return Entry(gipNode).GlobalImagePoolNecessary(gipNode);
      }

      public bool VisuNecessary (IRcsVirtualObjectNode visuNode)
      {
        return Entry (visuNode).VisuNecessary (visuNode);
      }

      public IRcsVirtualObjectNode VisusCausingNode (IRcsVirtualObjectNode visuNode)
      {
        return Entry (visuNode).VisusCausingNode (visuNode);
      }

      public string VisuCausingReason (IRcsVirtualObjectNode visuNode)
      {
        return Entry (visuNode).VisuCausingReason (visuNode);
      }

      public IRcsVirtualObjectNode GlobalObjectsCausingNode (IRcsVirtualObjectNode objNode)
      {
        return Entry (objNode).GlobalObjectsCausingNode (objNode);
      }

      public void SetGlobalObjectsNecessary (IRcsVirtualObjectNode caller)
      {
        Entry (caller).SetGlobalObjectsNecessary (caller);
      }

      public void SetGlobalTextListContained (IRcsVirtualObjectNode caller)
      {
        Entry (caller).SetGlobalTextListContained (caller);
      }

      public void SetGlobalImagePoolContained (IRcsVirtualObjectNode caller)
      {
        Entry (caller).SetGlobalImagePoolContained (caller);
      }

      #endregion

      private SelectionModificationInfoStd Entry (IRcsVirtualObjectNode node)
      {
        Debug.Assert(node != null, "node != null");

        IRcsVirtualObjectNode parent = RcsUtils.GetParentObjectNode (node);
        // Nodes with no object ancestor all share the Guid.Empty entry.
        Guid parentGuid = parent != null ? parent.ObjectGuid : Guid.Empty;
        SelectionModificationInfoStd info;
        // Queries also create an entry. A fresh entry is fully undecided, so it reports nothing
        // necessary and null causes.
        if (!_parentGuid2Modification.TryGetValue (parentGuid, out info))
        {
          info = new SelectionModificationInfoStd();
          _parentGuid2Modification.Add (parentGuid, info);
        }
        return info;
      }
    }

    /// <summary>
    /// Defines what a correction does in detail. Concerning the selecition/deselection a RequestSelection/RequestDeselection has to be executed.
    /// </summary>
    private class RequiredChange
    {
      #region fields
      private IRcsVirtualObjectNode _necessaryNode;
      private IRcsVirtualObjectNode _causingNode;
      private string _reason;
      #endregion

      #region ctor
      /// <summary>
      /// A null cause cannot occur when the flags are set only through the setters, because a flag
      /// turns true only when its cause is set at the same time.
      /// </summary>
      internal RequiredChange (IRcsVirtualObjectNode necessaryNode, IRcsVirtualObjectNode causingNode, string reason)
      {
        Debug.Assert (necessaryNode != null, "necessaryNode != null");
        Debug.Assert (causingNode != null, "causingNode != null");
        Debug.Assert (!String.IsNullOrEmpty (reason), "!string.IsNullOrEmpty(reason)");
        _necessaryNode = necessaryNode;
        _causingNode = causingNode;
        _reason = reason;
      }
      #endregion

      #region properties
      internal IRcsVirtualObjectNode NecessaryNode { get { return _necessaryNode; } }
      internal IRcsVirtualObjectNode CausingNode { get { return _causingNode; } }
      internal string Reason { get { return _reason; } }
      #endregion
    }

    /// <summary>
    /// Set methods record what a change set contains, and the remaining methods answer, per node,
    /// whether it is needed, which node caused that and why.
    /// </summary>
    private interface ISelectionModificationInfo
    {
      #region global interface
      bool GlobalTextListNecessary (IRcsVirtualObjectNode gtlNode);
      bool GlobalImagePoolNecessary (IRcsVirtualObjectNode gipNode);
      #endregion

      #region visu interface
      bool VisuNecessary (IRcsVirtualObjectNode visuNode);
      IRcsVirtualObjectNode VisusCausingNode (IRcsVirtualObjectNode visuNode);
      string VisuCausingReason (IRcsVirtualObjectNode visuNode);
      #endregion

      #region Object-Organization
      IRcsVirtualObjectNode GlobalObjectsCausingNode (IRcsVirtualObjectNode globalObjNode);
      void SetGlobalObjectsNecessary (IRcsVirtualObjectNode caller);
      void SetGlobalTextListContained (IRcsVirtualObjectNode caller);
      void SetGlobalImagePoolContained (IRcsVirtualObjectNode caller);
      #endregion
    }
  }

  /// <summary>
  /// Helpers that translate revision-control virtual nodes into project-structure terms.
  /// </summary>
  static class RcsUtils
  {
    internal static IPSNode GetPSNode (IRcsVirtualObjectNode objNode)
    {
      Debug.Assert (objNode != null, "objNode != null");
      IProjectStructure ps = APEnvironment.ObjectMgr.GetProjectStructure (objNode.ProjectHandle);
      Debug.Assert (ps != null, "ps != null");
      // The lookup uses the node's project handle and object GUID. A missing project structure or
      // node is caught only by the asserts.
      IPSNode node = ps.FindNode (objNode.ObjectGuid, true);
      Debug.Assert (node != null, "node != null");
      return node;
    }

    internal static IRcsVirtualObjectNode GetParentObjectNode (IRcsVirtualObjectNode objNode)
    {
      Debug.Assert (objNode != null, "objNode != null");
      IRcsVirtualProjectNode pn = objNode.ParentNode;
      // Folders and other non-object nodes are climbed past, so the result is the nearest object
      // ancestor, or null at the root.
      while (pn != null && !pn.IsObjectNode)
      {
        pn = pn.ParentNode;
      }
      return pn as IRcsVirtualObjectNode;
    }
  }
}
