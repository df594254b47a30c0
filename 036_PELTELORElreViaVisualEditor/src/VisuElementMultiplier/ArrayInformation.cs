using System;
using System.Linq;
using _3S.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    /// <summary>
    /// The array (its dimensions) that an element's binding names through the multiplier's index
    /// placeholders. The entries share one instance found during the analysis.
    /// </summary>
    internal class ArrayInformation
    {
        private readonly long[] _lowerBounds;
        private readonly long[] _upperBounds;

        private ArrayInformation(long[] lowerBounds, long[] upperBounds)
        {
            _lowerBounds = lowerBounds;
            _upperBounds = upperBounds;
        }

        internal bool Is1Dim
        {
            get { return _upperBounds.Length == 1; }
        }

        internal bool Is2Dim
        {
            get { return _upperBounds.Length == 2; }
        }

        internal int Min1stDimension
        {
            get { return (int)_lowerBounds[0]; }
        }

        internal int Max1stDimension
        {
            get { return (int)_upperBounds[0]; }
        }

        /// <summary>The second dimension's bounds; those of the first for a one-dimensional array.</summary>
        internal int Min2ndDimension
        {
            get { return (int)_lowerBounds[Is2Dim ? 1 : 0]; }
        }

        internal int Max2ndDimension
        {
            get { return (int)_upperBounds[Is2Dim ? 1 : 0]; }
        }

        /// <summary>Whether the other array has the same dimensions with the same bounds, so one index pair fits both.</summary>
        internal bool HasSameStructure(ArrayInformation other)
        {
            return other != null && _lowerBounds.SequenceEqual(other._lowerBounds) && _upperBounds.SequenceEqual(other._upperBounds);
        }

        /// <summary>
        /// The array the binding indexes (the variable `POU.name` before the first index bracket), as
        /// the last build of the object's application declares it; null where the binding names no
        /// array or the application is not built. IncompatibleArrayException for an array the copies
        /// cannot be indexed in (more than two dimensions, bounds that are no constants).
        /// </summary>
        internal static ArrayInformation GetIfArray(int nProjectHandle, Guid objectGuid, string stConfigurationValue)
        {
            int iBracket = stConfigurationValue.IndexOf('[');
            if (iBracket <= 0)
                return null;
            string[] path = stConfigurationValue.Substring(0, iBracket).Trim().Split('.');
            if (path.Length != 2)
                return null;
            Guid applicationGuid = PELTELOR.ElreVia.VisualElem.Utilities.GetApplicationGuid(nProjectHandle, objectGuid);
            ILanguageModelManager languageModelMgr = _3S.ElreVia.Core.Components.ComponentManager.Singleton.GetSystemInstance<ILanguageModelManager>();
            ICompileContext context = languageModelMgr != null ? languageModelMgr.GetCompileContext(applicationGuid) : null;
            ISignature signature = context != null ? context.GetSignature(path[0].Trim()) : null;
            IVariable variable = signature != null
                ? signature.All.FirstOrDefault(v => string.Equals(v.Name, path[1].Trim(), StringComparison.OrdinalIgnoreCase))
                : null;
            IArrayType arrayType = variable != null ? variable.OriginalType as IArrayType : null;
            if (arrayType == null || arrayType.Dimensions.Length < 1)
                return null;
            // The copies are indexed in one or two dimensions only.
            if (arrayType.Dimensions.Length > 2)
                throw new IncompatibleArrayException();
            long[] lowerBounds = new long[arrayType.Dimensions.Length];
            long[] upperBounds = new long[arrayType.Dimensions.Length];
            for (int i = 0; i < arrayType.Dimensions.Length; ++i)
            {
                ILiteralExpression lower = arrayType.Dimensions[i].LowerBorder as ILiteralExpression;
                ILiteralExpression upper = arrayType.Dimensions[i].UpperBorder as ILiteralExpression;
                if (lower == null || upper == null)
                    throw new IncompatibleArrayException();
                lowerBounds[i] = lower.LongValue;
                upperBounds[i] = upper.LongValue;
            }
            return new ArrayInformation(lowerBounds, upperBounds);
        }
    }
}
