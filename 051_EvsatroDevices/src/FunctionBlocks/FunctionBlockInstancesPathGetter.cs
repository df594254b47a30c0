/*
 * Collects instance paths to variables whose type is one of a sorted list of function block names,
 * appending them to a StringBuilder that the caller owns. Starting from each given signature
 * except GvlVFInit, it visits user-defined, non-pointer variables. A variable of a listed type
 * adds its paths. Any other variable is followed into its type's signature, with its paths as the
 * new parent paths. Outside function blocks and programs, only variables that are retain or
 * persistent, directly or in a nested type, are followed, and that nested check is cached per
 * signature.
 */
namespace Evsatro.Devices.FunctionBlocks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using _3S.ElreVia.Core.LanguageModel;

    public class FunctionBlockInstancesPathGetter
    {
        /// <summary>
        /// Keyed by the signature's MessageGuid. Null marks a signature whose check is still
        /// running; true or false marks a finished one.
        /// </summary>
        private readonly Dictionary<Guid, bool?> retentivesOrPersistentsSignaturesCache;
        private readonly IPreCompileContext _projectPreCompile;
        /// <summary>
        /// Searched with List.BinarySearch, so the caller must pass it sorted by the default string
        /// comparer, or matches can be missed.
        /// </summary>
        private readonly List<string> _functionBlocks;
        private readonly StringBuilder _textPaths;
        private InstancePathComposer _instancePathComposer;

        public FunctionBlockInstancesPathGetter(IPreCompileContext projectPreCompile, List<string> functionBlocks, StringBuilder textPaths)
        {
            this._projectPreCompile = projectPreCompile;
            this._textPaths = textPaths;
            this._functionBlocks = functionBlocks;
            this.retentivesOrPersistentsSignaturesCache = new Dictionary<Guid, bool?>();
        }

        public StringBuilder GetFullPath(params ISignature[] signatures)
        {
            var completeParentPath = new List<string>();

            foreach (var signature in signatures)
            {
                // The GVL generated by ExecuteAllVFInitLanguageModelProviderV1 is skipped; the
                // names are compared without regard to case.
                if (!signature.OrgName.ToUpperInvariant().Equals("GvlVFInit".ToUpperInvariant()))
                {
                    CheckVariablesAndCreatePaths(completeParentPath, signature);
                    // Resets the parent path so the next signature starts at the top level.
                    completeParentPath.Clear();
                }
            }

            return this._textPaths;
        }

        /// <summary>
        /// Walks the types depth-first. For example, program P has variable x of unlisted type T,
        /// and T declares y of a listed block type. The paths of x become the parents for T's
        /// signature, and the paths of y built from them are appended. Recursion stops at a listed
        /// type or when no signature is found.
        /// </summary>
        private void CheckVariablesAndCreatePaths(List<string> completeParentPath, ISignature sign)
        {
            foreach (IVariable userVariable in GetUserdefVariables(sign))
            {
                this._instancePathComposer = new InstancePathComposer(sign, userVariable);
                var fullPath = new List<string>();
                fullPath.AddRange(this._instancePathComposer.GetInstancePaths(completeParentPath.ToArray()));
                var userdefExpression = (IVariableExpression)this.GetUserdefExpression(userVariable);
                var emptyName = userdefExpression.Name.ToUpperInvariant();
                // The name is matched as written and in upper case, so a list held in upper case
                // still matches a mixed-case type name.
                if (this._functionBlocks.BinarySearch(userdefExpression.Name) >= 0 || this._functionBlocks.BinarySearch(emptyName) >= 0)
                {
                    this._textPaths.AppendLine(string.Join("\n", fullPath));
                }
                else
                {
                    var variableTypeSignature = this.GetSignatureOfType(userdefExpression);
                    if (variableTypeSignature != null)
                    {
                        CheckVariablesAndCreatePaths(fullPath, variableTypeSignature);
                    }
                }
            }
        }

        private IVariable[] GetUserdefVariables(ISignature sign)
        {
            // Keeps user-defined types except pointers, sorted by name so the output
            // order is stable between runs.
            var variables = sign.All
                .Where(variable => ((IType)variable.OriginalType.BaseType).Class.Equals(TypeClass.Userdef))
                .Where(variable => !variable.OriginalType.Class.Equals(TypeClass.Pointer))
                .OrderBy(variable => variable.OrgName);

            // In function blocks and programs every such variable is kept. Elsewhere only variables
            // that are retain or persistent, directly or somewhere inside their type, are kept.
            if (sign.POUType != Operator.FunctionBlock && sign.POUType != Operator.Program)
            {
                return variables.Where(v => this.IsRetentiveOrPersistent(v)).ToArray();
            }

            return variables.ToArray();
        }

        /// <summary>
        /// Mutually recursive with the overloads below. A variable counts when it has the Retain or
        /// Persistent flag, or when its type's signature holds such a variable at any depth.
        /// </summary>
        private bool IsRetentiveOrPersistent(IVariable variable)
        {
            return variable.GetFlag(VarFlag.Retain) || variable.GetFlag(VarFlag.Persistent) || ContainsRententiveOrPersistent(variable.OriginalType.BaseType);
        }

        private bool ContainsRententiveOrPersistent(ICompiledType variableType)
        {
            // The type is looked up by its text. A type with no signature in the precompile
            // context counts as neither retain nor persistent.
            var userdefSign = this._projectPreCompile.GetSignature(variableType.ToString());
            if (userdefSign == null)
            {
                return false;
            }

            return this.ContainsRetentiveOrPersistentFromCache(userdefSign);
        }

        private bool ContainsRententiveOrPersistent(ISignature userdefSign)
        {
            foreach (IVariable variable in userdefSign.All)
            {
                if (this.IsRetentiveOrPersistent(variable))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The null entry stored before computing breaks cycles. If a type reaches itself through
        /// its own variables, the inner lookup finds null and treats it as false instead of
        /// recursing forever.
        /// </summary>
        private bool ContainsRetentiveOrPersistentFromCache(ISignature userdefSign)
        {
            var key = userdefSign.MessageGuid;
            if (!this.retentivesOrPersistentsSignaturesCache.TryGetValue(key, out bool? value))
            {
                this.retentivesOrPersistentsSignaturesCache[key] = null;
                value = this.ContainsRententiveOrPersistent(userdefSign);
                this.retentivesOrPersistentsSignaturesCache[key] = value;
            }

            return value.HasValue && value.Value;
        }

        /// <summary>
        /// Prefers the signature already resolved on the expression and falls back to a lookup by
        /// name.
        /// </summary>
        private ISignature GetSignatureOfType(IExpression typeExpression)
        {
            var identifierInfo = ((IExpression6)typeExpression).IdentifierInfo;
            if (identifierInfo != null)
            {
                return identifierInfo.Signature;
            }

            return this._projectPreCompile.GetSignature(((IVariableExpression)typeExpression).Name);
        }

        /// <summary>
        /// For a qualified type name, only the right-hand part is returned, so the bare type name
        /// is what gets matched against the list.
        /// </summary>
        private IExpression GetUserdefExpression(IVariable variable)
        {
            var userdefType = (IUserdefType2)variable.OriginalType.BaseType;
            if (userdefType.NameExpression is ICompoAccessExpression compoAccessExpression)
            {
                return compoAccessExpression.Right;
            }
            else
            {
                return userdefType.NameExpression;
            }
        }
    }
}
