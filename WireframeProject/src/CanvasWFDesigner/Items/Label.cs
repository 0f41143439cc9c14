/*
 * Defines a text label sketch item for the wireframe canvas, whose text and formatting live in the
 * textField part declared in its markup. Both constructors run the same setup, which starts with a
 * transparent, borderless item showing "Label" and configures a quick panel that targets
 * textField. The formatting overrides and properties pass the quick panel and property grid's
 * requests through to textField, and double-click and focus loss switch text editing on and off.
 * For saving and cloning, the item exposes its inline flow content, and for export it exposes a
 * single bitmap part.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using System.Windows.Media;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using System.ComponentModel;
using System.Windows;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;
using Rennorel.Projects.Wireframe.PropertyGrid;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items {
	/// <summary>
	/// Interaction logic for Label.xaml
	/// </summary>
	public partial class Label : SketchItemCommonUIWithText
	{
		public Label()
		{
			Init();
		}

		public Label(CanvasWFDesigner da)
			: base(da)
		{
			Init();
		}

		/// <summary>
		/// Initialization method
		/// </summary>
		private void Init()
		{
			// InitializeComponent must come first because it creates textField, which the
			// following lines and the quick panel configuration use.
			InitializeComponent();
			this.ItemBorderThickness = 0;
			this.ItemBackground = Brushes.Transparent;
			this.textField.TextContent = "Label";

			// The quick panel shows text and alignment tools, allows variable insertion, and
			// applies its text tools to textField instead of to the item itself.
			QuickPanelConfiguration = new QuickPanelConfiguration(this);
			QuickPanelConfiguration.ShowTextTools = true;
			QuickPanelConfiguration.ShowTextAlignTools = true;
			QuickPanelConfiguration.CanInsertVariables = true;
			QuickPanelConfiguration.TextToolsTarget = this.textField;

			// These are the events that can be attached to a label: clicks, hover in and out, and
			// swipes in four directions.
			ObjectEvents.Add(new LeftButtonClickEvent());
			ObjectEvents.Add(new RightButtonClickEvent());
			ObjectEvents.Add(new MouseOverEvent());
			ObjectEvents.Add(new MouseOutEvent());
			ObjectEvents.Add(new SwipeLeftEvent());
			ObjectEvents.Add(new SwipeRightEvent());
			ObjectEvents.Add(new SwipeUpEvent());
			ObjectEvents.Add(new SwipeDownEvent());
		}

		private void label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Only a double click (ClickCount of 2) enters editing, and it flags both textField
			// and the item as editing; a single click does nothing in this handler.
			if (e.ClickCount == 2)
			{
				textField.IsInEditMode = true;
				IsInEditingMode = true;
			}
		}

		private void TurnOffEditBox()
		{
			textField.IsInEditMode = false;
		}

		/// <summary>
		/// Defaults to false, so losing focus ends editing; while true, one focus loss is ignored
		/// and the flag is cleared.
		/// </summary>
		bool isFirstTime;
		/// <summary>
		/// Occurs when the label loses the focus
		/// </summary>
		/// <param name="sender">Event owner</param>
		/// <param name="e">Event arguments</param>
		private void SketchItemBase_LostFocus(object sender, RoutedEventArgs e)
		{
			if (isFirstTime == false)
			{
				this.TurnOffEditBox();
				IsInEditingMode = false;
			}
			else
				isFirstTime = false;
		}
		public override void ToggleBold()
		{
			// Each toggle flips the current selection's state, so a selection that reports bold is
			// set to not bold.
			this.textField.SetSelectionBold(!textField.IsSelectionBold);
		}
		public override void ToggleItalic()
		{
			this.textField.SetSelectionItalic(!textField.IsSelectionItalic);
		}
		public override void ToggleUnderline()
		{
			this.textField.SetSelectionUnderline(!textField.IsSelectionUnderline);
		}
		public override void SetFontBrush(Brush brush)
		{
			this.textField.SelectedFontColor = brush;
		}
		public override void SetFontSize(double size)
		{
			this.textField.SelectedFontSize = size;
		}
		public override void InsertVariable(GlobalVariable variable)
		{
			this.textField.InsertVariable(variable.VariableName, variable.DefaultValue);
		}
		public override void SetFontFamily(FontFamily font)
		{
			this.textField.SelectedFont = font;
		}
		[PropertyCategory("Text Formatting")]
		[PropertyOnlyTemplating]
		[PropertyDecorName("Bold")]
		public bool StyleIsBold
		{
			get { return textField.IsSelectionBold; }
			set { textField.SetSelectionBold(value); }
		}

		[PropertyOnlyTemplating]
		[PropertyCategory("Text Formatting")]
		[PropertyDecorName("Italic")]
		public bool StyleIsItalic
		{
			get { return textField.IsSelectionItalic; }
			set { textField.SetSelectionItalic(value); }
		}

		[PropertyCategory("Text Formatting")]
		[PropertyOnlyTemplating]
		[PropertyDecorName("Underline")]
		public bool StyleIsUnderline
		{
			get { return textField.IsSelectionUnderline; }
			set { textField.SetSelectionUnderline(value); }
		}

		[PropertyCategory("Text Formatting")]
		[PropertyOnlyTemplating]
		[PropertyDecorName("Font Size")]
		public int? StyleFontSize
		{
			get
			{
				// The size is truncated toward zero when read, so 12.7 shows as 12, and a null
				// from textField stays null.
				double? rez = textField.SelectedFontSize;
				if (rez != null)
					return (int)rez.Value;
				return null;
			}
			set { textField.SelectedFontSize = value; }
		}

		[PropertyCategory("Text Formatting")]
		[PropertyOnlyTemplating]
		[PropertyDecorName("Font Family")]
		[PropertyCollectionComponent("AvailableFontsLoader")]
		public FontFamily StyleFontFamily
		{
			get { return textField.SelectedFont; }
			set { textField.SelectedFont = value; }
		}
		protected static System.Collections.IEnumerable AvailableFontsLoader()
		{
			return SketchItemCommonUIWithText.fonts;
		}
		[PropertyNonTemplating]
		public string TextContent
		{
			get
			{
				return textField.TextContent; 
			}
		}
		internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
		{
			Dictionary<string, BitmapSource> rez = new Dictionary<string, BitmapSource>();

			// The export has one entry, keyed "border", rendered from btnRect.
			rez.Add("border", btnRect.ToBitmap());

			return rez;
		}

		[SaveLoadProperty]
		[PropertyToClone]
		public InlineCollection FlowContent
		{
			get
			{
				return textField.FlowContent;
			}
			set
			{
				// The existing inlines are cleared first, so the assigned collection replaces the
				// content instead of adding to it.
				textField.FlowContent.Clear();
				// The incoming inlines are copied into a separate list, so textField.FlowContent
				// is not changed while value is still being enumerated.
				List<Inline> rr = new List<Inline>();
				foreach (Inline comp in value)
				{
					rr.Add(comp);
				}

				foreach (Inline comp in rr)
				{
					textField.FlowContent.Add(comp);
				}
			}
		}
		[PropertyDecorName("Text Alignment")]
		[PropertyOnlyTemplating]
		[PropertyToClone]
		[PropertyCategory("Text Formatting")]
		public override TextAlignment TextAlignment
		{
			get
			{
				return this.textField.TextAlignment;
			}
			set
			{
				this.textField.TextAlignment = value;
			}
		}
	}
}
