/*
 * Writes into a caller-supplied StringBuilder the instance paths of nested variables whose
 * user-defined type is in a given list of function-block names. GetFullPath skips two signatures
 * by name and starts a depth-first descent for each remaining one. CheckVariablesAndCreatePaths
 * extends the parent paths through an InstancePathComposer for each variable. When the variable's
 * type is in the list it records those paths; otherwise it recurses into that type's signature.
 * For signatures that are neither function blocks nor programs, it follows only variables that are
 * retain or persistent, either directly or through a member of their type, and it caches that test
 * per signature GUID. The builder is appended to across calls and returned, so output accumulates
 * in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using _3S.ElreVia.Core.LanguageModel;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Utilities.ST_Helpers;

namespace Evsatro.Devices.FunctionBlocks
{
    public class FunctionBlockInstancesPathGetter
    {
        /// <summary>
        /// Maps a signature's MessageGuid to whether it holds a retain or persistent variable. A
        /// null value marks a signature whose check is still running.
        /// </summary>
        private readonly Dictionary<Guid, bool?> retentivesOrPersistentsSignaturesCache;
        private readonly IPreCompileContext _projectPreCompile;
        /// <summary>
        /// Searched with BinarySearch, so it must already be sorted ascending under the default
        /// string comparer; otherwise lookups can miss names that are present.
        /// </summary>
        private readonly List<string> _functionBlocks;
        /// <summary>
        /// Owned by the caller and only appended to, never cleared here.
        /// </summary>
        private readonly StringBuilder _textPaths;
        /// <summary>
        /// Replaced for every variable visited, so it only ever holds the composer of the latest
        /// variable.
        /// </summary>
        private InstancePathComposer _instancePathComposer;

        public FunctionBlockInstancesPathGetter(
            IPreCompileContext projectPreCompile,
            List<string> functionBlocks,
            StringBuilder textPaths)
        {
            _projectPreCompile = projectPreCompile;
            _textPaths = textPaths;
            _functionBlocks = functionBlocks;
            retentivesOrPersistentsSignaturesCache = new Dictionary<Guid, bool?>();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public StringBuilder GetFullPath(params ISignature[] signatures)
        {
            var completeParentPath = new List<string>();
            // The name comparison upper-cases both sides, so the two skipped signatures match in
            // any letter case.
            foreach (var sign in signatures)
                if (!sign.OrgName.ToUpperInvariant().Equals("GvlVFInit".ToUpperInvariant()) &&
                    !sign.OrgName.ToUpperInvariant().Equals("Callback_vfInit_GVL".ToUpperInvariant()))
                {
                    CheckVariablesAndCreatePaths(completeParentPath, sign);
                    completeParentPath.Clear();
                }
            return _textPaths;
        }

        private void CheckVariablesAndCreatePaths(List<string> completeParentPath, ISignature sign)
        {
            foreach (var variable in GetUserdefVariables(sign))
            {
                _instancePathComposer = new InstancePathComposer(sign, variable);
                var temporaryCompleteParentPath = new List<string>();
                // Builds this variable's paths from the paths of its parents. At the first level
                // the parent list is empty, so the composer works from the signature and variable
                // alone.
                temporaryCompleteParentPath.AddRange(_instancePathComposer.GetInstancePaths(completeParentPath.ToArray()));
                // Throws InvalidCastException if the type name expression is not a variable
                // expression.
                var userdefExpression = (IVariableExpression)GetUserdefExpression(variable);
                var variableNameToUpper = userdefExpression.Name.ToUpperInvariant();

                // Looking up both the name as written and its upper-case form lets a match succeed
                // whichever spelling the sorted list stores.
                if (_functionBlocks.BinarySearch(userdefExpression.Name) >= 0 ||
                    _functionBlocks.BinarySearch(variableNameToUpper) >= 0)
                {
                    // Joining with "\n" and then calling AppendLine puts each path on its own
                    // line. For example, paths "A.b" and "A.c" give "A.b\nA.c" followed by
                    // Environment.NewLine.
                    _textPaths.AppendLine(string.Join("\n", temporaryCompleteParentPath));
                }
                else
                {
                    // The type is not a listed function block, so the search descends into the
                    // type's own signature with the extended paths as the new parents. An
                    // unresolved type (null) ends this branch.
                    var signatureType = GetSignatureOfType(userdefExpression);
                    if (signatureType != null)
                    {
                        CheckVariablesAndCreatePaths(temporaryCompleteParentPath, signatureType);
                    }
                }
            }
        }

        private IVariable[] GetUserdefVariables(ISignature sign)
        {
            // Keeps variables whose base type is user-defined, excluding those whose own type is a
            // pointer, sorted by original name so that output order does not depend on declaration
            // order.
            var allUserdefVariables = sign.All
                .Where(variable => variable.OriginalType.BaseType.Class.Equals(TypeClass.Userdef))
                .Where(variable => !variable.OriginalType.Class.Equals(TypeClass.Pointer))
                .OrderBy(variable => variable.OrgName);
            // Outside function blocks and programs, only variables that carry retained or
            // persistent data are followed.
            if (sign.POUType != Operator.FunctionBlock && sign.POUType != Operator.Program)
            {
                return allUserdefVariables.Where(v => IsRetentiveOrPersistent(v)).ToArray();
            }

            return allUserdefVariables.ToArray();
        }

        private bool IsRetentiveOrPersistent(IVariable variable)
        {
            // The flags are checked first, so the type's members are only inspected when neither
            // flag is set on the variable itself.
            return variable.GetFlag(VarFlag.FlagRetain) || variable.GetFlag(VarFlag.FlagPersistent) || ContainsRententiveOrPersistent(variable.OriginalType.BaseType);
        }

        private bool ContainsRententiveOrPersistent(ICompiledType variableType)
        {
            // The type is resolved by its string form; a type with no signature counts as holding
            // nothing retained.
            var userdefSign = _projectPreCompile.GetSignature(variableType.ToString());
            if (userdefSign == null)
            {
                return false;
            }
            return ContainsRetentiveOrPersistentFromCache(userdefSign);
        }

        private bool ContainsRententiveOrPersistent(ISignature userdefSign)
        {
            foreach (var variable in userdefSign.All)
            {
                if (IsRetentiveOrPersistent(variable))
                {
                    return true;
                }
            }
            return false;
        }

        private bool ContainsRetentiveOrPersistentFromCache(ISignature userdefSign)
        {
            var key = userdefSign.MessageGuid;
            // Storing null before computing means that if a type refers back to itself, the nested
            // lookup finds the key and reads null as false instead of recursing without end. The
            // real result then overwrites the null.
            if (!retentivesOrPersistentsSignaturesCache.TryGetValue(key, out var contains))
            {
                retentivesOrPersistentsSignaturesCache[key] = default;
                contains = ContainsRententiveOrPersistent(userdefSign);
                retentivesOrPersistentsSignaturesCache[key] = contains;
            }
            return contains.HasValue && contains.Value;
        }

        private ISignature GetSignatureOfType(IExpression typeExpression)
        {
            // Prefers the signature already bound to the identifier and falls back to a lookup by
            // name. Either cast throws if the expression is not of that type.
            var identifierInfo = ((IExpression6)typeExpression).IdentifierInfo;
            if (identifierInfo != null)
            {
                return identifierInfo.Signature;
            }

            return _projectPreCompile.GetSignature(((IVariableExpression)typeExpression).Name);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "TODO: Fix and remove this when possible.")]
        private IExpression GetUserdefExpression(IVariable variable)
        {
            var userdefType = (IUserdefType2)variable.OriginalType.BaseType;
            var compoAccessExpression = userdefType.NameExpression as ICompoAccessExpression;
            // For a compound access name, only the right-hand operand is returned, so the caller
            // gets the last identifier rather than the whole qualified expression.
            if (compoAccessExpression != null)
            {
                return compoAccessExpression.Right;
            }
            return userdefType.NameExpression;
        }
    }
}
