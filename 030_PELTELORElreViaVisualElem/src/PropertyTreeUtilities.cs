/*
 * Walks a property-view node tree recursively through ChildCount and GetChild. One method collects
 * the distinct '|'-separated category names of a node and all its descendants into a single sorted
 * string. The other writes one category string onto every node of a subtree.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem
{
    internal static class PropertyTreeUtilities
    {
        private static void CollectCategoriesRecursive(IPropertyViewNode2 node, Dictionary<string, object> dictCategories)
        {
            System.Diagnostics.Debug.Assert(node != null);

            System.Diagnostics.Debug.Assert(dictCategories != null);

            if (!string.IsNullOrEmpty(node.Item.Category))
            {
                string[] stCategories = node.Item.Category.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string stCategory in stCategories)
                {
                    // The dictionary serves as a set: writing null under an existing key does
                    // nothing new, so names repeated across nodes end up as one entry. The split
                    // drops empty segments.
                    dictCategories[stCategory] = null;
                }
            }
            for (int childIdx = 0; childIdx < node.ChildCount; ++childIdx)
            {
                CollectCategoriesRecursive((IPropertyViewNode2)node.GetChild(childIdx), dictCategories);
            }
        }

        public static string GetCategoryCombinationOfAllChildren(IPropertyViewNode2 node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            Dictionary<string, object> dictCategories = new Dictionary<string, object>();
            CollectCategoriesRecursive(node, dictCategories);
            List<string> categories = new List<string>(dictCategories.Count);
            categories.AddRange(dictCategories.Keys);
            // Sorting makes the result independent of tree order. For example, a node with 'B|A'
            // and a child with 'A' yield 'A|B'. A subtree with no categories yields an empty
            // string.
            categories.Sort();
            return string.Join("|", categories.ToArray());
        }

        internal static void AssignCategoryRecursively(IPropertyViewNode2 node, string stCategory)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            if (stCategory == null)
            {
                throw new ArgumentNullException("stCategory");
            }

            // Sets the parent first, then each child, depth first. The whole string is assigned as
            // it is, without splitting on '|'.
            node.Item.Category = stCategory;
            for (int i = 0; i < node.ChildCount; ++i)
            {
                AssignCategoryRecursively((IPropertyViewNode2)node.GetChild(i), stCategory);
            }
        }
    }
}
