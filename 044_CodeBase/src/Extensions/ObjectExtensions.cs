using System;
using System.Globalization;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.TaskConfig;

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
            return editor.GetObject<T>(true);
        }

        /// <summary>
        /// Modifies the editor's object and saves it; when the modification throws, the modified
        /// copy is dropped and false is returned.
        /// </summary>
        public static bool TryModifyAndSaveObject(this IEditor editor, Action<IEditor> modify)
        {
            return editor.TryModifyAndSaveObject(e =>
            {
                modify(e);
                return true;
            });
        }

        /// <summary>
        /// Gets a copy of the object, opened for modifying; saving its meta object writes it back.
        /// </summary>
        public static T GetModifyCopy<T>(this T obj)
            where T : class, IObject
        {
            return SystemInstances.ObjectMgr.GetObjectToModify(obj.MetaObject.ProjectHandle, obj.MetaObject.ObjectGuid).Object as T;
        }

        /// <summary>
        /// Gets a copy of the meta object, opened for modifying; saving it writes the object back.
        /// </summary>
        public static IMetaObject GetModifyCopy(this IMetaObject metaObject)
        {
            return SystemInstances.ObjectMgr.GetObjectToModify(metaObject.ProjectHandle, metaObject.ObjectGuid);
        }

        /// <summary>
        /// Gets the task's cycle time, the interval as a whole number; null when the interval is
        /// not one.
        /// </summary>
        public static int? GetTaskCycleTime(this ITaskObject task)
        {
            return int.TryParse(task.Interval, NumberStyles.Integer, CultureInfo.InvariantCulture, out int cycleTime) ? cycleTime : (int?)null;
        }

        /// <summary>
        /// Gets the editor's object as <typeparamref name="T"/>, for modifying when writable.
        /// </summary>
        public static T GetObject<T>(this IEditor editor, bool writable)
            where T : class
        {
            return (writable ? editor.GetObjectToModify() : editor.GetObjectToRead()).Object as T;
        }

        /// <summary>
        /// Modifies the editor's object and saves it when the modification tells it changed
        /// something; else, or when the modification throws, the modified copy is dropped. False
        /// when the modification threw.
        /// </summary>
        public static bool TryModifyAndSaveObject(this IEditor editor, Func<IEditor, bool> modify)
        {
            try
            {
                if (modify(editor))
                {
                    editor.Save(true);
                }
                else
                {
                    editor.Reload();
                }

                return true;
            }
            catch (Exception)
            {
                editor.Reload();
                return false;
            }
        }
    }
}
