// Stand-in for the outside base library: the font name editor. Written from src/'s calls only.
using System;
using System.Collections;
using System.Drawing;

namespace Infragistics.Win
{
	/// <summary>
	/// A combo editor listing the installed font families, with the recently picked fonts on top.
	/// </summary>
	public class FontNameEditor : EditorWithCombo
	{
		private const int MaxRecentFonts = 5;

		private bool showFontNamesInFont;
		private FontNameList fontNames;
		private Hashtable fonts = new Hashtable();

		/// <summary>
		/// Creates the editor.
		/// </summary>
		public FontNameEditor()
		{
		}

		/// <summary>
		/// Whether each name in the list is drawn in its own font.
		/// </summary>
		public bool ShowFontNamesInFont
		{
			get { return this.showFontNamesInFont; }
			set { this.showFontNamesInFont = value; }
		}

		/// <summary>
		/// Recently picked fonts are kept.
		/// </summary>
		protected override int MaxMRUItems
		{
			get { return MaxRecentFonts; }
		}

		/// <summary>
		/// The installed font family names.
		/// </summary>
		protected override IValueList GetValueList(EmbeddableEditorOwnerBase owner, object ownerContext)
		{
			if (this.fontNames == null)
				this.fontNames = new FontNameList();

			return this.fontNames;
		}

		/// <summary>
		/// The font of the family when ShowFontNamesInFont is on.
		/// </summary>
		protected override Font GetItemFont(string text, Font defaultFont)
		{
			if (!this.showFontNamesInFont)
				return defaultFont;

			Font font = this.fonts[text] as Font;

			if (font == null && !this.fonts.ContainsKey(text))
			{
				try
				{
					FontFamily family = new FontFamily(text);
					FontStyle style = family.IsStyleAvailable(FontStyle.Regular) ? FontStyle.Regular
						: family.IsStyleAvailable(FontStyle.Bold) ? FontStyle.Bold : FontStyle.Italic;
					font = new Font(family, defaultFont.Size, style);
				}
				catch (ArgumentException)
				{
					font = null;
				}

				this.fonts[text] = font;
			}

			return font != null ? font : defaultFont;
		}

		/// <summary>
		/// Frees the fonts used to draw the names.
		/// </summary>
		protected override void OnDispose()
		{
			foreach (Font font in this.fonts.Values)
			{
				if (font != null)
					font.Dispose();
			}

			this.fonts.Clear();
		}

		private class FontNameList : IValueList
		{
			private string[] names;

			internal FontNameList()
			{
				ArrayList names = new ArrayList();

				foreach (FontFamily family in FontFamily.Families)
				{
					if (!names.Contains(family.Name))
						names.Add(family.Name);
				}

				names.Sort(StringComparer.CurrentCultureIgnoreCase);
				this.names = (string[])names.ToArray(typeof(string));
			}

			public int ItemCount
			{
				get { return this.names.Length; }
			}

			public string GetText(int index)
			{
				return this.names[index];
			}

			public object GetValue(int index)
			{
				return this.names[index];
			}
		}
	}
}
