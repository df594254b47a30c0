using System;
using _3S.ElreVia.Core.Objects;

namespace CodeBase.Extensions
{
    /// <summary>
    /// Helpers to read and modify the objects of the object manager.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Gets the editor's object, for modifying, as <typeparamref name="T"/>.
        /// </summary>
        public static T GetObject<T>(this IEditor editor)
            where T : class
        {
            return editor.GetObjectToModify().Object as T;
        }

        /// <summary>
        /// Modifies the editor's object and saves it; when the modification throws, the modified
        /// copy is dropped and false is returned.
        /// </summary>
        public static bool TryModifyAndSaveObject(this IEditor editor, Action<IEditor> modify)
        {
            try
            {
                modify(editor);
                editor.Save(true);
                return true;
            }
            catch (Exception)
            {
                editor.Reload();
                return false;
            }
        }

        /// <summary>
        /// Gets the editor's object as <typeparamref name="T"/>, for modifying when writable.
        /// </summary>
        public static T GetObject<T>(this IEditor editor, bool writable)
            where T : class
        {
            return (writable ? editor.GetObjectToModify() : editor.GetObjectToRead()).Object as T;
        }
    }
}
