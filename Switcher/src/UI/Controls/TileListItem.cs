/*
 * Serves as the abstract base for items shown in a TileListBox. Subclasses supply Measure and
 * Draw, and they call UpdateItem from property setters so the owning list resizes or repaints
 * them. Each item belongs to at most one list, set through SetOwner, and its Selected state is
 * read from and written to that list. All items share one static ElementRenderer, created on first
 * access and rebuilt by RefreshRenderer. IsValid on that renderer decides whether items draw with
 * visual styles or with GDI+ fallbacks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Switcher.UI.Controls
{
	public abstract class TileListItem
	{
		public class ElementRenderer
		{
			private enum TEXTSTYLEPARTS
			{
				TEXT_MAININSTRUCTION = 1,
				TEXT_INSTRUCTION = 2,
				TEXT_BODYTITLE = 3,
				TEXT_BODYTEXT = 4,
				TEXT_SECONDARYTEXT = 5,
				TEXT_HYPERLINKTEXT = 6,
				TEXT_EXPANDED = 7,
				TEXT_LABEL = 8,
				TEXT_CONTROLLABEL = 9
			}

			public readonly VisualStyleRenderer ItemBackground;

			public readonly VisualStyleRenderer ItemBackgroundHot;

			public readonly VisualStyleRenderer ItemBackgroundSelected;

			public readonly VisualStyleRenderer ItemBackgroundSelectedHot;

			public readonly VisualStyleRenderer ItemBackgroundSelectedFocused;

			public readonly VisualStyleRenderer ItemBackgroundSelectedFocusedHot;

			public readonly VisualStyleRenderer ItemText;

			public readonly VisualStyleRenderer ItemTextDescription;

			public readonly VisualStyleRenderer ItemTextSummary;

			public readonly VisualStyleRenderer GroupText;

			private bool _valid;

			/// <summary>
			/// Picks one of six backgrounds. Focused counts only together with Selected; for
			/// example, Selected|Hot gives ItemBackgroundSelectedHot, and Focused|Hot alone gives
			/// ItemBackgroundHot.
			/// </summary>
			public VisualStyleRenderer GetItemBackground(TileListDrawStates state)
			{
				bool selected = (state & TileListDrawStates.Selected) == TileListDrawStates.Selected;
				bool focused = (state & TileListDrawStates.Focused) == TileListDrawStates.Focused;
				bool hot = (state & TileListDrawStates.Hot) == TileListDrawStates.Hot;
				if (selected)
				{
					if (focused)
					{
						if (!hot)
						{
							return ItemBackgroundSelectedFocused;
						}
						return ItemBackgroundSelectedFocusedHot;
					}
					if (!hot)
					{
						return ItemBackgroundSelected;
					}
					return ItemBackgroundSelectedHot;
				}
				if (!hot)
				{
					return ItemBackground;
				}
				return ItemBackgroundHot;
			}

			public bool IsValid => _valid;

			public ElementRenderer()
			{
				if (Application.RenderWithVisualStyles)
				{
					ItemBackground = CreateItemBackgroundRenderer(9);
					ItemBackgroundHot = CreateItemBackgroundRenderer(10);
					ItemBackgroundSelected = CreateItemBackgroundRenderer(13);
					ItemBackgroundSelectedHot = CreateItemBackgroundRenderer(14);
					ItemBackgroundSelectedFocused = CreateItemBackgroundRenderer(11);
					ItemBackgroundSelectedFocusedHot = CreateItemBackgroundRenderer(12);
					ItemText = CreateRenderer("TEXTSTYLE", (int)TEXTSTYLEPARTS.TEXT_BODYTEXT, 1);
					ItemTextDescription = CreateRenderer("TEXTSTYLE", (int)TEXTSTYLEPARTS.TEXT_CONTROLLABEL, 2);
					ItemTextSummary = CreateRenderer("TEXTSTYLE", (int)TEXTSTYLEPARTS.TEXT_INSTRUCTION, 1);
					GroupText = CreateRenderer("TEXTSTYLE", (int)TEXTSTYLEPARTS.TEXT_MAININSTRUCTION, 1);
					// Valid only when visual styles are active and every one of the ten elements
					// is defined by the current theme. Items check this before they dereference
					// any renderer.
					_valid = ((ItemBackground != null) && (ItemBackgroundHot != null) && (ItemBackgroundSelected != null) && (ItemBackgroundSelectedHot != null) && (ItemBackgroundSelectedFocused != null) && (ItemBackgroundSelectedFocusedHot != null) && (ItemText != null) && (ItemTextDescription != null) && (ItemTextSummary != null) && (GroupText != null));
				}
				else
				{
					// In this branch _valid stays false, so items use their non-themed drawing
					// paths.
					ItemBackground = null;
					ItemBackgroundHot = null;
					ItemBackgroundSelected = null;
					ItemBackgroundSelectedHot = null;
					ItemBackgroundSelectedFocused = null;
					ItemBackgroundSelectedFocusedHot = null;
					ItemText = null;
					ItemTextDescription = null;
					ItemTextSummary = null;
					GroupText = null;
				}
			}

			private static VisualStyleRenderer CreateRenderer(VisualStyleElement element)
			{
				// Returns null for elements the theme lacks, rather than constructing a
				// VisualStyleRenderer for an undefined element, which would throw.
				if (!VisualStyleRenderer.IsElementDefined(element))
				{
					return null;
				}
				return new VisualStyleRenderer(element);
			}

			private static VisualStyleRenderer CreateRenderer(string className, int part, int state)
			{
				return CreateRenderer(VisualStyleElement.CreateElement(className, part, state));
			}

			private static VisualStyleRenderer CreateItemBackgroundRenderer(int state)
			{
				return CreateRenderer("LISTVIEW", 6, state);
			}
		}

		private TileListBox _owner;

		private object _tag;

		/// <summary>
		/// Matches the DefaultValue attribute on the Padding property.
		/// </summary>
		private Padding _padding = new Padding(3, 3, 3, 3);

		private static object s_lock = new object();

		private static ElementRenderer s_renderer = null;

		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		/// <summary>
		/// Derived from the owner's SelectedItem. Without an owner it reads false and writes are
		/// ignored, and setting false clears the selection only when this item holds it.
		/// </summary>
		public bool Selected
		{
			get
			{
				if (_owner != null)
				{
					return _owner.SelectedItem == this;
				}
				return false;
			}
			set
			{
				if (_owner != null)
				{
					if (value)
					{
						_owner.SelectedItem = this;
					}
					else if (_owner.SelectedItem == this)
					{
						_owner.SelectedItem = null;
					}
				}
			}
		}

		[DefaultValue(typeof(Padding), "3, 3, 3, 3")]
		public virtual Padding Padding
		{
			get
			{
				return _padding;
			}
			set
			{
				_padding = value;
				UpdateItem(TileListItemUpdateType.Resize);
			}
		}

		internal void SetOwner(TileListBox list)
		{
			// Passing null detaches the item. Attaching an item that already has an owner throws,
			// even when it is the same list.
			if (_owner != null && list != null)
			{
				throw new InvalidOperationException("Cannot add item to multiple TileListBox controls");
			}
			_owner = list;
		}

		protected void UpdateItem(TileListItemUpdateType updateType)
		{
			if (_owner != null)
			{
				_owner.UpdateItem(this, updateType);
			}
		}

		public abstract void Draw(Graphics graphics, Control parent, TileListDrawStates state);

		public abstract SizeF Measure(Graphics graphics, Control parent);

		/// <summary>
		/// Single line, trimmed at a word boundary with an ellipsis; CreateDefaultTextFormat gives
		/// the same behavior on the themed text path.
		/// </summary>
		protected static StringFormat CreateDefaultStringFormat()
		{
			return new StringFormat(StringFormatFlags.NoWrap)
			{
				Trimming = StringTrimming.EllipsisWord
			};
		}

		protected static TextFormatFlags CreateDefaultTextFormat()
		{
			return TextFormatFlags.SingleLine | TextFormatFlags.WordEllipsis;
		}

		public static ElementRenderer Renderer
		{
			get
			{
				// Built on the first read; after that, only RefreshRenderer replaces it.
				if (s_renderer == null)
				{
					RefreshRenderer();
				}
				return s_renderer;
			}
		}

		public static void RefreshRenderer()
		{
			// Each call builds a new renderer from the current theme state and swaps it in under
			// the lock.
			lock (s_lock)
			{
				s_renderer = new ElementRenderer();
			}
		}
	}
}
