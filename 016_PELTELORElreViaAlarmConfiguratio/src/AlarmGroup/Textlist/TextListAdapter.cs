/*
 * Wraps a text list object so the alarm editor can read and write alarm messages by alarm ID. Rows
 * are found by a linear search for a matching ID. SetText first adds a row for an ID that has
 * none, and language texts are stored at the language's position in the list's Languages. Reads
 * return a row adapter that looks up texts through the same Languages list. With no text list,
 * reads find nothing and default-text writes do nothing.
 */
using System.Collections;
using PELTELOR.ElreVia.TextList;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Textlist
{
	/// <summary>
	/// One row of the alarm group's text list: the default text and the texts per language.
	/// </summary>
	internal interface ITextListRowAdapter
	{
		string ID { get; }
		string Default { get; }
		string GetText(string stLanguage);
	}

	/// <summary>
	/// The alarm group editor's access to the text list that holds the alarm messages.
	/// </summary>
	internal abstract class TextListAdapter
	{
		internal abstract string Name { get; }
		internal abstract bool ContainsId(string stID);
		internal abstract void AddId(string stID);
		internal abstract void RemoveId(string stID);
		internal abstract ITextListRowAdapter GetText(string stID);
		internal abstract void SetText(string stID, string stDefault);
		internal abstract void SetText(string stID, string stLanguage, string stText);
	}

	/// <summary>
	/// The text list adapter over a text list object; without a text list it holds nothing.
	/// </summary>
	internal sealed class DefaultTextListAdapter : TextListAdapter
	{
		private readonly ITextListObject _textList;

		internal DefaultTextListAdapter(ITextListObject textList)
		{
			_textList = textList;
		}

		internal ITextListObject TextList => _textList;

		internal override string Name => _textList == null ? string.Empty : ((Core.Objects.IObject)_textList).MetaObject?.Name ?? string.Empty;

		internal override bool ContainsId(string stID) => _textList != null && Row(stID) != null;

		internal override void AddId(string stID)
		{
			// No duplicates are made: an ID already present is left as it is. The new empty row is
			// the last one, so its ID is set there.
			if (_textList == null || ContainsId(stID))
				return;
			_textList.AddEmptyRow();
			_textList.GetTextListRowAt(_textList.RowCount - 1).ID = stID;
		}

		internal override void RemoveId(string stID)
		{
			if (_textList == null)
				return;
			// Removes only the first row with the ID.
			for (int i = 0; i < _textList.RowCount; i++)
				if (_textList.GetTextListRowAt(i).ID == stID)
				{
					_textList.RemoveRowAt(i);
					return;
				}
		}

		internal override ITextListRowAdapter GetText(string stID)
		{
			ITextListRow row = Row(stID);
			// A new adapter on each call, reading the row's values when asked.
			return row == null ? null : new RowAdapter(row, _textList);
		}

		internal override void SetText(string stID, string stDefault)
		{
			AddId(stID);
			ITextListRow row = Row(stID);
			if (row != null)
				row.Default = stDefault;
		}

		internal override void SetText(string stID, string stLanguage, string stText)
		{
			// No language means the default text.
			if (string.IsNullOrEmpty(stLanguage))
			{
				SetText(stID, stText);
				return;
			}
			AddId(stID);
			// An unknown language is added first so that its index exists; with languages [de,
			// en], "en" writes slot 1.
			if (!_textList.Languages.Contains(stLanguage))
				_textList.AddLanguage(stLanguage);
			Row(stID).LanguageTexts[_textList.Languages.IndexOf(stLanguage)] = stText;
		}

		private ITextListRow Row(string stID)
		{
			// The null check in the loop condition makes a missing text list give null.
			for (int i = 0; _textList != null && i < _textList.RowCount; i++)
				if (_textList.GetTextListRowAt(i).ID == stID)
					return _textList.GetTextListRowAt(i);
			return null;
		}

		private sealed class RowAdapter : ITextListRowAdapter
		{
			private readonly ITextListRow _row;
			private readonly ITextListObject _textList;

			internal RowAdapter(ITextListRow row, ITextListObject textList)
			{
				_row = row;
				_textList = textList;
			}

			public string ID => _row.ID;
			public string Default => _row.Default;

			public string GetText(string stLanguage)
			{
				int iIndex = _textList.Languages.IndexOf(stLanguage);
				// A language the list lacks gives null, and so does a slot that doesn't hold a
				// string.
				return iIndex < 0 ? null : _row.LanguageTexts[iIndex] as string;
			}
		}
	}
}
