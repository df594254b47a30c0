// Stand-in for the host platform: text lists (ids with a default text and a text per language).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.TextList
{
    public interface ITextListRow
    {
        string ID { get; set; }
        string Default { get; set; }

        /// <summary>The texts in the order of the list's languages.</summary>
        ArrayList LanguageTexts { get; }
    }

    public interface ITextListObject : ICloneable
    {
        /// <summary>The text list's object in the project.</summary>
        PELTELOR.ElreVia.Core.Objects.IMetaObject MetaObject { get; set; }

        ArrayList Languages { get; }
        int RowCount { get; }

        /// <summary>The number of rows, as the visual elements ask for it.</summary>
        int Count { get; }
        void AddLanguage(string stLanguage);
        void AddEmptyRow();
        void RemoveRowAt(int nRow);
        ITextListRow GetTextListRowAt(int nRow);

        /// <summary>The text of the id in the language ("" for the default text), or null.</summary>
        string GetTextFromID(string stID, string stLanguage);

        /// <summary>Writes the list as text: a line of languages, then one tab separated line per row.</summary>
        void Dump(TextWriter writer);

        /// <summary>Reads what Dump wrote into this list.</summary>
        void ReadDump(TextReader reader);
    }

    public interface ITextListObject3 : ITextListObject
    {
    }

    public interface ITextListObject4 : ITextListObject3
    {
        /// <summary>Writes the list as Dump does, with the separator between the fields.</summary>
        void Dump(TextWriter writer, char separator);
    }

    public interface ITextListObjectChangeNotifier
    {
    }

    public class TextListNotFoundException : Exception
    {
        public TextListNotFoundException(string stMessage) : base(stMessage) { }
    }

    [TypeGuid("{53da1be7-ad25-47c3-b0e8-e26286dad2e0}")]
    public class TextListRow : ITextListRow
    {
        public string ID { get; set; }
        public string Default { get; set; }
        public ArrayList LanguageTexts { get; } = new ArrayList();
    }

    [TypeGuid("{2bef0454-1bd3-412a-ac2c-af0f31dbc40f}")]
    public class TextListObject : ITextListObject4, ITextListObject3, ITextListObject2, IObject, ICloneable
    {
        private ArrayList _rows = new ArrayList();

        public int Count => RowCount;

        /// <summary>The text lists of the object's project, in the order they were added.</summary>
        public IMetaObjectStub[] GetAllTextLists(int nProjectHandle, Guid objectGuid) =>
            new ObjectManager().GetAllObjects(nProjectHandle).Where(mo => mo.Object is ITextListObject).Cast<IMetaObjectStub>().ToArray();

        public IMetaObject MetaObject { get; set; }
        public ArrayList Languages { get; private set; } = new ArrayList();
        public int RowCount => _rows.Count;

        public void AddLanguage(string stLanguage)
        {
            Languages.Add(stLanguage);
            foreach (TextListRow row in _rows)
                row.LanguageTexts.Add(null);
        }

        public void AddEmptyRow()
        {
            TextListRow row = new TextListRow();
            foreach (object language in Languages)
                row.LanguageTexts.Add(null);
            _rows.Add(row);
        }

        public void RemoveRowAt(int nRow) => _rows.RemoveAt(nRow);

        public ITextListRow GetTextListRowAt(int nRow) => (ITextListRow)_rows[nRow];

        public string GetTextFromID(string stID, string stLanguage)
        {
            ITextListRow row = _rows.Cast<ITextListRow>().FirstOrDefault(r => r.ID == stID);
            if (row == null)
                return null;
            if (string.IsNullOrEmpty(stLanguage))
                return row.Default;
            int nIndex = Languages.IndexOf(stLanguage);
            return nIndex < 0 ? null : row.LanguageTexts[nIndex] as string;
        }

        public void Dump(TextWriter writer)
        {
            Dump(writer, '\t');
        }

        public void Dump(TextWriter writer, char separator)
        {
            string stSeparator = separator.ToString();
            writer.WriteLine(string.Join(stSeparator, Languages.Cast<string>()));
            foreach (ITextListRow row in _rows)
                writer.WriteLine(string.Join(stSeparator, new[] { Escape(row.ID), Escape(row.Default) }.Concat(row.LanguageTexts.Cast<object>().Select(t => Escape(t as string)))));
        }

        public void ReadDump(TextReader reader)
        {
            string stLanguages = reader.ReadLine();
            if (string.IsNullOrEmpty(stLanguages) == false)
                foreach (string stLanguage in stLanguages.Split('\t'))
                    AddLanguage(stLanguage);
            for (string stLine = reader.ReadLine(); stLine != null; stLine = reader.ReadLine())
            {
                string[] fields = stLine.Split('\t').Select(Unescape).ToArray();
                AddEmptyRow();
                ITextListRow row = GetTextListRowAt(RowCount - 1);
                row.ID = fields[0];
                row.Default = fields.Length > 1 ? fields[1] : null;
                for (int i = 2; i < fields.Length && i - 2 < Languages.Count; i++)
                    row.LanguageTexts[i - 2] = fields[i];
            }
        }

        private static string Escape(string st) => st == null ? "\\0" : st.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");

        private static string Unescape(string st)
        {
            if (st == "\\0")
                return null;
            return st.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
        }

        public object Clone()
        {
            TextListObject clone = (TextListObject)MemberwiseClone();
            clone.Languages = new ArrayList(Languages);
            clone._rows = new ArrayList();
            foreach (ITextListRow row in _rows)
            {
                TextListRow copy = new TextListRow { ID = row.ID, Default = row.Default };
                copy.LanguageTexts.AddRange(row.LanguageTexts);
                clone._rows.Add(copy);
            }
            return clone;
        }
    }
}
