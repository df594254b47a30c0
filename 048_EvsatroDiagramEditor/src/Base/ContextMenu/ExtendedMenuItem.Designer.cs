using System;
using System.Windows.Forms;
using Nevron.Diagram;

namespace Evsatro.DiagramEditor.Base.ContextMenu
{
	/// <summary>
	///  Расширение класса MenuItem для создания локальных контекстных меню
	/// </summary>
	public class ExtendedMenuItem : MenuItem
	{
		/// <summary>
		/// Инициализирует новый экземпляр класса ExtendedMenuItem
		/// </summary>
		public ExtendedMenuItem()
			: base("-")
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса ExtendedMenuItem
		/// </summary>
		/// <param name="text">Текст, отображающийся на элементе меню</param>
		/// <param name="onClick">Событие Клик по элементу меню</param>
		public ExtendedMenuItem(string text, EventHandler onClick, NShape shape, ContextMenuCommand command)
			: base(text, onClick)
		{
			_shape = shape;
			_command = command;
		}


		/// <summary>
		/// Инициализирует новый экземпляр класса ExtendedMenuItem
		/// </summary>
		/// <param name="text">Текст, отображающийся на элементе меню</param>
		/// <param name="onClick">Событие Клик по элементу меню</param>
		/// <param name="shortcut">Горячая клавиша, соответствующая элементу меню</param>
		public ExtendedMenuItem(string text, EventHandler onClick, Shortcut shortcut, NShape shape, ContextMenuCommand command)
			: base(text, onClick, shortcut)
		{
			_shape = shape;
			_command = command;
		}

		private NShape _shape;
		private ContextMenuCommand _command;

		#region Designer сгенерированный код

		/// <summary>
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private static void InitializeComponent()
		{
		}

		#endregion

		/// <summary>
		/// Доступ к объекту Shape, ассоциированному с элементом меню
		/// </summary>
		public NShape Shape
		{
			get
			{
				return _shape;
			}
		}

		/// <summary>
		/// Команда, которой соответствует элемент меню
		/// </summary>
		public ContextMenuCommand Command
		{
			get
			{
				return _command;
			}
		}
	}
}
