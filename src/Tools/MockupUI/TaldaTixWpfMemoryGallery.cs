/*
 * Immutable record of one mockup gallery entry: its tab, group, title, description and notes, a
 * factory delegate that builds the WPF element on demand, and a settable Migrated flag.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using WinFormsMessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace TaldaTix.Tools.MockupUI {
	public sealed class MockupEntry {
		private readonly string _group;
		private readonly string _title;
		private readonly string _description;
		private readonly string _tab;
		/// <summary>
		/// The delegate is stored here but never called; the element is built only when a caller
		/// invokes Create.
		/// </summary>
		private readonly Func<FrameworkElement> _create;
		private readonly string[] _notes;
		private bool _migrated;

		public MockupEntry(string tab, string group, string title, string description, Func<FrameworkElement> create, params string[] notes) {
			_group = group;
			_title = title;
			_description = description;
			_tab = tab;
			_create = create;
			// Because of params, omitting notes gives an empty array, though a caller can still
			// pass null explicitly.
			_notes = notes;
		}

		public string Group { get { return _group; } }
		public string Title { get { return _title; } }
		public string Description { get { return _description; } }
		public string Tab { get { return _tab; } }
		public Func<FrameworkElement> Create { get { return _create; } }
		public string[] Notes { get { return _notes; } }
		/// <summary>
		/// The only mutable member; it starts false because the constructor never sets it.
		/// </summary>
		public bool Migrated { get { return _migrated; } set { _migrated = value; } }
	}
}
