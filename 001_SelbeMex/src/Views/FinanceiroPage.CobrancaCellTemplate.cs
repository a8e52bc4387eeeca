/*
 * Builds the visual tree of one list cell that shows a record's due date, status, four currency
 * amounts and a LinhaDigitavel text with a copy button. LoadDataTemplate returns a new ViewCell
 * whose elements bind by path to the item set as the cell's BindingContext. GetResource supplies
 * font names, looking in the owning page first and then in the application. The cell stacks three
 * sections: a fixed message shown through IsEmpty, a header row shown through IsNotEmpty, and a
 * gray detail panel shown through IsVisible. DataTriggers on CodStatus, Vencido, TipoServico and
 * LinhaDigitavel change images, colors, text, visibility and enabled state. The root field must
 * point at the owning page before LoadDataTemplate runs, because resource lookups and the copy
 * button's Clicked subscription both go through it.
 */
namespace SelbeMex.Views
{
	using System;
	using System.IO;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	
	public partial class FinanceiroPage : global::Xamarin.Forms.TabbedPage
	{
		private sealed partial class CobrancaCellTemplate
		{
			/// <summary>
			/// Owning page. It must be assigned before LoadDataTemplate is called, because
			/// GetResource reads root.Resources and the copy button subscribes
			/// root.CopiarLinhaDigitavel. If it is null, both dereference it and throw
			/// NullReferenceException where they are used.
			/// </summary>
			internal FinanceiroPage root;

			/// <summary>
			/// Resolves a key in two steps. An entry in the owning page's own dictionary wins, and
			/// only when that dictionary is null or lacks the key does the lookup fall through to
			/// the application-wide dictionary. For example, a "FontBold" defined on the page
			/// shadows an application-level "FontBold". The fallback uses the indexer rather than
			/// TryGetValue, so a key found in neither place is not turned into null here; what
			/// happens then is up to that indexer.
			/// </summary>
			object GetResource(string key) {
				object value;
				if (root.Resources != null && root.Resources.TryGetValue(key, out value))
					return value;
				// Application.Current must be set by the time any cell is built. Each call site
				// then casts the result to string, so a non-string value stored under a font key
				// fails there with InvalidCastException.
				return global::Xamarin.Forms.Application.Current.Resources[key];
			}

			/// <summary>
			/// Creates a fresh ViewCell on every call and caches no element, so each row gets its
			/// own labels, triggers and button subscription. Each element is configured and then
			/// added to its parent, and the finished tree is attached to the cell only at the end
			/// through ViewCell.View. Every binding here sets only a Path, so each one reads from
			/// the BindingContext that the cell passes down to its children. The return type is
			/// object, so callers receive the cell untyped.
			/// </summary>
			internal object LoadDataTemplate() {
				var __ViewCell1 = new global::Xamarin.Forms.ViewCell();
				// Outer vertical stack that holds the three sections in this order: empty message,
				// header row, detail panel. Each section controls its own visibility through its
				// own binding.
				global::Xamarin.Forms.StackLayout __StackLayout0 = new global::Xamarin.Forms.StackLayout();
				// First section, visible only while the item's IsEmpty is true. Nothing in this
				// cell links IsEmpty to the IsNotEmpty binding further down, so the item has to
				// keep them opposite, or both sections or neither will appear.
				global::Xamarin.Forms.StackLayout __StackLayout1 = new global::Xamarin.Forms.StackLayout();
				{
					global::Xamarin.Forms.Binding @__Binding_IsEmpty1 = new global::Xamarin.Forms.Binding();
					@__Binding_IsEmpty1.Path = "IsEmpty";
					__StackLayout1.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, @__Binding_IsEmpty1);
				}
				global::Xamarin.Forms.Label __Label1 = new global::Xamarin.Forms.Label();
				// Fixed text that is not bound to the item, so it reads the same in every row
				// whose IsEmpty is true.
				__Label1.SetValue(global::Xamarin.Forms.Label.TextProperty, "Não há cobranças liquidadas no momento");
				// Font family name fetched through GetResource, with the page dictionary searched
				// before the application one.
				__Label1.FontFamily = (string)GetResource("FontBold");
				__Label1.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
				__Label1.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Center"));
				__Label1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
				// GetNamedSize turns the named size into a number once, while the cell is being
				// built, and that number is stored on the label.
				__Label1.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Default, typeof(global::Xamarin.Forms.Label)));
				__Label1.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
				__StackLayout1.Children.Add(__Label1);
				__StackLayout0.Children.Add(__StackLayout1);
				// Second section: a horizontal stack with 16 units of padding on every side. It
				// holds only the header grid and is shown while IsNotEmpty is true.
				global::Xamarin.Forms.StackLayout __StackLayout2 = new global::Xamarin.Forms.StackLayout();
				__StackLayout2.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
				__StackLayout2.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(16));
				{
					global::Xamarin.Forms.Binding @__Binding_IsNotEmpty1 = new global::Xamarin.Forms.Binding();
					@__Binding_IsNotEmpty1.Path = "IsNotEmpty";
					__StackLayout2.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, @__Binding_IsNotEmpty1);
				}
				// Header grid with one Auto row and three columns sized *, * and .2*. Star widths
				// share out the available width by weight, and 1 + 1 + 0.2 = 2.2. With 220 units
				// available the columns get 100, 100 and 20, so the status icon sits in the narrow
				// last column.
				global::Xamarin.Forms.Grid __Grid1 = new global::Xamarin.Forms.Grid();
				global::Xamarin.Forms.RowDefinition __RowDefinition1 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition1.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid1.RowDefinitions.Add(__RowDefinition1);
				global::Xamarin.Forms.ColumnDefinition __ColumnDefinition1 = new global::Xamarin.Forms.ColumnDefinition();
				__ColumnDefinition1.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("*"));
				__Grid1.ColumnDefinitions.Add(__ColumnDefinition1);
				global::Xamarin.Forms.ColumnDefinition __ColumnDefinition2 = new global::Xamarin.Forms.ColumnDefinition();
				__ColumnDefinition2.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("*"));
				__Grid1.ColumnDefinitions.Add(__ColumnDefinition2);
				global::Xamarin.Forms.ColumnDefinition __ColumnDefinition3 = new global::Xamarin.Forms.ColumnDefinition();
				__ColumnDefinition3.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString (".2*"));
				__Grid1.ColumnDefinitions.Add(__ColumnDefinition3);
				// Column 0 holds the service type in gray bold text, left-aligned and vertically
				// centered.
				global::Xamarin.Forms.Label __Label2 = new global::Xamarin.Forms.Label();
				__Label2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
				__Label2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
				__Label2.FontFamily = (string)GetResource("FontBold");
				__Label2.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Gray);
				__Label2.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Start"));
				__Label2.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
				__Label2.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Default, typeof(global::Xamarin.Forms.Label)));
				__Label2.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
				{
					// TipoServico reaches the label through a bound Span inside a FormattedString
					// rather than through Label.Text. The span is the only content and sets no
					// styling of its own, so the label shows just that value in the label's font
					// and color.
					global::Xamarin.Forms.Binding @__Binding_TipoServico1 = new global::Xamarin.Forms.Binding();
					@__Binding_TipoServico1.Path = "TipoServico";
					var __Span1 = new global::Xamarin.Forms.Span();
					__Span1.SetBinding(global::Xamarin.Forms.Span.TextProperty, @__Binding_TipoServico1);
					var __FormattedString1 = new global::Xamarin.Forms.FormattedString();
					__FormattedString1.Spans.Add(__Span1);
					__Label2.SetValue(global::Xamarin.Forms.Label.FormattedTextProperty, __FormattedString1);
				}
				__Grid1.Children.Add(__Label2);
				// Column 1 holds the due date.
				global::Xamarin.Forms.Label __Label3 = new global::Xamarin.Forms.Label();
				__Label3.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
				__Label3.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
				{
					var getter3_1 = new global::Xamarin.Forms.Binding();
					// The format dd/MM/yyyy pads single-digit days and months with a leading zero
					// and prints a four-digit year, with slashes between the parts.
					getter3_1.StringFormat = "{0:dd/MM/yyyy}";
					getter3_1.Path = "DtVencimento";
					__Label3.SetBinding(global::Xamarin.Forms.Label.TextProperty, getter3_1);
				}
				// CorTitulo is used directly rather than through root, so it must be reachable
				// from this nested class. The same value colors the title bands and the final
				// amount further down.
				__Label3.SetValue(global::Xamarin.Forms.Label.TextColorProperty, CorTitulo);
				__Label3.FontFamily = (string)GetResource("FontBold");
				// A fixed size of 14 units, unlike the named sizes the other labels resolve
				// through GetNamedSize.
				__Label3.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 14d);
				__Label3.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
				__Label3.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
				__Label3.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Center"));
				__Grid1.Children.Add(__Label3);
				// Column 2 holds the status icon.
				global::Xamarin.Forms.Image __Image1 = new global::Xamarin.Forms.Image();
				__Image1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
				__Image1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
				// warning32.png is the base image. It is shown whenever none of the triggers below
				// matches.
				__Image1.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString ("warning32.png"));
				__Image1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
				{
					// Each DataTrigger watches one bound property and applies its Setters while
					// that value equals the trigger's Value. When the value stops matching, the
					// setters are withdrawn and the Image goes back to its base Source. Here,
					// CodStatus "302" switches the icon to success32.png.
					global::Xamarin.Forms.Binding @__Binding_CodStatus1 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus1.Path = "CodStatus";
					{
						var __DataTrigger1 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Image));
						__DataTrigger1.Binding = @__Binding_CodStatus1;
						__DataTrigger1.Value = "302";
						{
							var __Setter1 = new global::Xamarin.Forms.Setter();
							__Setter1.Property = global::Xamarin.Forms.Image.SourceProperty;
							__Setter1.Value = new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString ("success32.png");
							__DataTrigger1.Setters.Add(__Setter1);
						}
						__Image1.Triggers.Add(__DataTrigger1);
					}
				}
				{
					// CodStatus "304" also selects success32.png. Each code needs its own trigger
					// because a DataTrigger compares against a single Value.
					global::Xamarin.Forms.Binding @__Binding_CodStatus2 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus2.Path = "CodStatus";
					{
						var __DataTrigger2 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Image));
						__DataTrigger2.Binding = @__Binding_CodStatus2;
						__DataTrigger2.Value = "304";
						{
							var __Setter2 = new global::Xamarin.Forms.Setter();
							__Setter2.Property = global::Xamarin.Forms.Image.SourceProperty;
							__Setter2.Value = new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString ("success32.png");
							__DataTrigger2.Setters.Add(__Setter2);
						}
						__Image1.Triggers.Add(__DataTrigger2);
					}
				}
				{
					// Vencido matching "true" selects negative.png. This trigger watches a
					// different property from the CodStatus triggers, so one row can match it and
					// a CodStatus trigger at the same time, and both then set Source.
					global::Xamarin.Forms.Binding @__Binding_Vencido1 = new global::Xamarin.Forms.Binding();
					@__Binding_Vencido1.Path = "Vencido";
					{
						var __DataTrigger3 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Image));
						__DataTrigger3.Binding = @__Binding_Vencido1;
						__DataTrigger3.Value = "true";
						{
							var __Setter3 = new global::Xamarin.Forms.Setter();
							__Setter3.Property = global::Xamarin.Forms.Image.SourceProperty;
							__Setter3.Value = new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString ("negative.png");
							__DataTrigger3.Setters.Add(__Setter3);
						}
						__Image1.Triggers.Add(__DataTrigger3);
					}
				}
				{
					// CodStatus "310" is the third code mapped to success32.png. Any other code
					// keeps warning32.png unless Vencido matches; for example, CodStatus "301"
					// with Vencido not matching shows the warning icon.
					global::Xamarin.Forms.Binding @__Binding_CodStatus3 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus3.Path = "CodStatus";
					{
						var __DataTrigger4 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Image));
						__DataTrigger4.Binding = @__Binding_CodStatus3;
						__DataTrigger4.Value = "310";
						{
							var __Setter4 = new global::Xamarin.Forms.Setter();
							__Setter4.Property = global::Xamarin.Forms.Image.SourceProperty;
							__Setter4.Value = new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString ("success32.png");
							__DataTrigger4.Setters.Add(__Setter4);
						}
						__Image1.Triggers.Add(__DataTrigger4);
					}
				}
				// The icon is the header grid's last child. The grid then goes into the padded
				// stack, and that stack becomes the outer stack's second entry.
				__Grid1.Children.Add(__Image1);
				__StackLayout2.Children.Add(__Grid1);
				__StackLayout0.Children.Add(__StackLayout2);
				// Third section: the detail panel, on a light gray background with 10 units of
				// padding, centered and expanding horizontally.
				global::Xamarin.Forms.StackLayout __StackLayout3 = new global::Xamarin.Forms.StackLayout();
				__StackLayout3.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.LightGray);
				__StackLayout3.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10));
				{
					// Shown through the item's IsVisible, a binding separate from IsEmpty and
					// IsNotEmpty, so the panel can show or hide independently of the header.
					global::Xamarin.Forms.Binding @__Binding_IsVisible1 = new global::Xamarin.Forms.Binding();
					@__Binding_IsVisible1.Path = "IsVisible";
					__StackLayout3.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, @__Binding_IsVisible1);
				}
				__StackLayout3.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
				// Detail grid rows, by their position in RowDefinitions: 0 competence; 1 status
				// text; 2 a fixed 2-unit colored bar; 3 Curso; 4 to 11 four title/value pairs; 12
				// a fixed 1-unit divider; 13 the LinhaDigitavel block. All other rows are Auto and
				// size to their content.
				global::Xamarin.Forms.Grid __Grid2 = new global::Xamarin.Forms.Grid();
				global::Xamarin.Forms.RowDefinition __RowDefinition2 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition2.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition2);
				global::Xamarin.Forms.RowDefinition __RowDefinition3 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition3.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition3);
				global::Xamarin.Forms.RowDefinition __RowDefinition4 = new global::Xamarin.Forms.RowDefinition();
				// Absolute height of 2 units. The status BoxView placed in row 2 is that tall no
				// matter what it contains.
				__RowDefinition4.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("2"));
				__Grid2.RowDefinitions.Add(__RowDefinition4);
				global::Xamarin.Forms.RowDefinition __RowDefinition5 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition5.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition5);
				global::Xamarin.Forms.RowDefinition __RowDefinition6 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition6.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition6);
				global::Xamarin.Forms.RowDefinition __RowDefinition7 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition7.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition7);
				global::Xamarin.Forms.RowDefinition __RowDefinition8 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition8.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition8);
				global::Xamarin.Forms.RowDefinition __RowDefinition9 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition9.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition9);
				global::Xamarin.Forms.RowDefinition __RowDefinition10 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition10.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition10);
				global::Xamarin.Forms.RowDefinition __RowDefinition11 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition11.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition11);
				global::Xamarin.Forms.RowDefinition __RowDefinition12 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition12.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition12);
				// The row index comes from the order of the Add calls, not from the variable's
				// suffix. This definition is index 11 (ValorFinal), and __RowDefinition13 after it
				// is index 12. Reordering these Adds would change which element lands in which
				// row.
				global::Xamarin.Forms.RowDefinition __RowDefinition16 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition16.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition16);
				global::Xamarin.Forms.RowDefinition __RowDefinition13 = new global::Xamarin.Forms.RowDefinition();
				// Absolute height of 1 unit, used by the gray divider BoxView placed in row 12.
				__RowDefinition13.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("1"));
				__Grid2.RowDefinitions.Add(__RowDefinition13);
				global::Xamarin.Forms.RowDefinition __RowDefinition14 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition14.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("Auto"));
				__Grid2.RowDefinitions.Add(__RowDefinition14);
				// Two columns weighted .6* and .4*, a 60/40 split. With 300 units available,
				// captions get 180 and values get 120. Children that set ColumnSpan 2 ignore the
				// split and use the full width.
				global::Xamarin.Forms.ColumnDefinition __ColumnDefinition4 = new global::Xamarin.Forms.ColumnDefinition();
				__ColumnDefinition4.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString (".6*"));
				__Grid2.ColumnDefinitions.Add(__ColumnDefinition4);
				global::Xamarin.Forms.ColumnDefinition __ColumnDefinition5 = new global::Xamarin.Forms.ColumnDefinition();
				__ColumnDefinition5.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString (".4*"));
				__Grid2.ColumnDefinitions.Add(__ColumnDefinition5);
				// Row 0, left column: a fixed caption in the Micro named size.
				global::Xamarin.Forms.Label __Label4 = new global::Xamarin.Forms.Label();
				__Label4.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
				__Label4.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
				__Label4.SetValue(global::Xamarin.Forms.Label.TextProperty, "Competência");
				__Label4.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Micro, typeof(global::Xamarin.Forms.Label)));
				__Label4.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Start"));
				__Grid2.Children.Add(__Label4);
				// Row 0, right column: DtCompetencia formatted as MM/yyyy, so the day is dropped
				// and only a two-digit month and a four-digit year are printed.
				global::Xamarin.Forms.Label __Label5 = new global::Xamarin.Forms.Label();
				__Label5.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
				__Label5.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
				{
					var getter5_1 = new global::Xamarin.Forms.Binding();
					getter5_1.StringFormat = "{0:MM/yyyy}";
					getter5_1.Path = "DtCompetencia";
					__Label5.SetBinding(global::Xamarin.Forms.Label.TextProperty, getter5_1);
				}
				__Label5.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Default, typeof(global::Xamarin.Forms.Label)));
				__Label5.FontFamily = (string)GetResource("FontNormal");
				// End alignment keeps the value against the right edge of the .4* column, opposite
				// the Start-aligned caption.
				__Label5.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("End"));
				__Label5.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString ("Bold"));
				__Grid2.Children.Add(__Label5);
				// Row 1, left column: a fixed caption, styled like the row 0 caption.
				global::Xamarin.Forms.Label __Label6 = new global::Xamarin.Forms.Label();
				__Label6.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
				__Label6.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
				__Label6.SetValue(global::Xamarin.Forms.Label.TextProperty, "Situação");
				__Label6.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Micro, typeof(global::Xamarin.Forms.Label)));
				__Label6.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Start"));
				__Grid2.Children.Add(__Label6);
				// Row 1, right column: the item's Status text. The colored bar below reacts to
				// CodStatus instead, so the text and the color come from different properties and
				// nothing here keeps them in step.
				global::Xamarin.Forms.Label __Label7 = new global::Xamarin.Forms.Label();
				__Label7.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
				__Label7.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
				{
					global::Xamarin.Forms.Binding @__Binding_Status1 = new global::Xamarin.Forms.Binding();
					@__Binding_Status1.Path = "Status";
					__Label7.SetBinding(global::Xamarin.Forms.Label.TextProperty, @__Binding_Status1);
				}
				__Label7.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Micro, typeof(global::Xamarin.Forms.Label)));
				__Label7.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("End"));
				__Label7.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString ("Bold"));
				__Grid2.Children.Add(__Label7);
				// Status bar across both columns in the 2-unit row. Red is the base color and
				// stays for every CodStatus not listed in the triggers below.
				global::Xamarin.Forms.BoxView __BoxView1 = new global::Xamarin.Forms.BoxView();
				__BoxView1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
				__BoxView1.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				__BoxView1.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Red);
				{
					// "302" turns the bar green, and "304" and "310" below do the same. These are
					// the same three codes that select success32.png in the header.
					global::Xamarin.Forms.Binding @__Binding_CodStatus4 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus4.Path = "CodStatus";
					{
						var __DataTrigger5 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.BoxView));
						__DataTrigger5.Binding = @__Binding_CodStatus4;
						__DataTrigger5.Value = "302";
						{
							var __Setter5 = new global::Xamarin.Forms.Setter();
							__Setter5.Property = global::Xamarin.Forms.VisualElement.BackgroundColorProperty;
							__Setter5.Value = global::Xamarin.Forms.Color.Green;
							__DataTrigger5.Setters.Add(__Setter5);
						}
						__BoxView1.Triggers.Add(__DataTrigger5);
					}
				}
				{
					global::Xamarin.Forms.Binding @__Binding_CodStatus5 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus5.Path = "CodStatus";
					{
						var __DataTrigger6 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.BoxView));
						__DataTrigger6.Binding = @__Binding_CodStatus5;
						__DataTrigger6.Value = "304";
						{
							var __Setter6 = new global::Xamarin.Forms.Setter();
							__Setter6.Property = global::Xamarin.Forms.VisualElement.BackgroundColorProperty;
							__Setter6.Value = global::Xamarin.Forms.Color.Green;
							__DataTrigger6.Setters.Add(__Setter6);
						}
						__BoxView1.Triggers.Add(__DataTrigger6);
					}
				}
				{
					global::Xamarin.Forms.Binding @__Binding_CodStatus6 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus6.Path = "CodStatus";
					{
						var __DataTrigger7 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.BoxView));
						__DataTrigger7.Binding = @__Binding_CodStatus6;
						__DataTrigger7.Value = "310";
						{
							var __Setter7 = new global::Xamarin.Forms.Setter();
							__Setter7.Property = global::Xamarin.Forms.VisualElement.BackgroundColorProperty;
							__Setter7.Value = global::Xamarin.Forms.Color.Green;
							__DataTrigger7.Setters.Add(__Setter7);
						}
						__BoxView1.Triggers.Add(__DataTrigger7);
					}
				}
				{
					// "301" turns the bar gold. There is no icon trigger for "301", so such a row
					// pairs a gold bar with the warning icon unless Vencido selects negative.png.
					// Traced cases: "302" gives green, "301" gives gold, "999" gives red.
					global::Xamarin.Forms.Binding @__Binding_CodStatus7 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus7.Path = "CodStatus";
					{
						var __DataTrigger8 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.BoxView));
						__DataTrigger8.Binding = @__Binding_CodStatus7;
						__DataTrigger8.Value = "301";
						{
							var __Setter8 = new global::Xamarin.Forms.Setter();
							__Setter8.Property = global::Xamarin.Forms.VisualElement.BackgroundColorProperty;
							__Setter8.Value = global::Xamarin.Forms.Color.Gold;
							__DataTrigger8.Setters.Add(__Setter8);
						}
						__BoxView1.Triggers.Add(__DataTrigger8);
					}
				}
				__Grid2.Children.Add(__BoxView1);
				// Row 3 holds Curso across both columns, in medium bold centered text.
				global::Xamarin.Forms.Label __Label8 = new global::Xamarin.Forms.Label();
				__Label8.SetValue(global::Xamarin.Forms.Grid.RowProperty, 3);
				__Label8.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				{
					global::Xamarin.Forms.Binding @__Binding_Curso1 = new global::Xamarin.Forms.Binding();
					@__Binding_Curso1.Path = "Curso";
					__Label8.SetBinding(global::Xamarin.Forms.Label.TextProperty, @__Binding_Curso1);
				}
				__Label8.FontFamily = (string)GetResource("FontNormal");
				__Label8.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)));
				__Label8.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString ("Bold"));
				__Label8.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Center"));
				{
					// Hides the course while TipoServico equals exactly "ACORDO FINANCEIRO". The
					// comparison is against this literal string, so different capitalization or
					// spacing does not match and the course stays visible.
					global::Xamarin.Forms.Binding @__Binding_TipoServico2 = new global::Xamarin.Forms.Binding();
					@__Binding_TipoServico2.Path = "TipoServico";
					{
						var __DataTrigger9 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label));
						__DataTrigger9.Binding = @__Binding_TipoServico2;
						__DataTrigger9.Value = "ACORDO FINANCEIRO";
						{
							var __Setter9 = new global::Xamarin.Forms.Setter();
							__Setter9.Property = global::Xamarin.Forms.VisualElement.IsVisibleProperty;
							__Setter9.Value = new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString ("False");
							__DataTrigger9.Setters.Add(__Setter9);
						}
						__Label8.Triggers.Add(__DataTrigger9);
					}
				}
				__Grid2.Children.Add(__Label8);
				// Row 4 is a title band: CorTitulo background with white bold text. Rows 6, 8 and
				// 10 use the same band pattern to introduce each amount.
				global::Xamarin.Forms.Label __Label9 = new global::Xamarin.Forms.Label();
				__Label9.SetValue(global::Xamarin.Forms.Grid.RowProperty, 4);
				__Label9.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				__Label9.FontFamily = (string)GetResource("FontBold");
				__Label9.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, CorTitulo);
				__Label9.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
				__Label9.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString ("Bold"));
				__Label9.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)));
				__Label9.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Center"));
				{
					// Three spans joined in order: a fixed "(+)" marker in CorSinal, a one-space
					// span, then the caption. The markers (+), Sinal, (-) and (=) label the
					// amounts as a running sum, but the cell only displays the amounts and
					// computes none of them.
					global::Xamarin.Forms.Span __Span2 = new global::Xamarin.Forms.Span();
					__Span2.SetValue(global::Xamarin.Forms.Span.TextProperty, "(+)");
					__Span2.SetValue(global::Xamarin.Forms.Span.TextColorProperty, CorSinal);
					global::Xamarin.Forms.Span __Span3 = new global::Xamarin.Forms.Span();
					__Span3.SetValue(global::Xamarin.Forms.Span.TextProperty, " ");
					global::Xamarin.Forms.Span __Span4 = new global::Xamarin.Forms.Span();
					__Span4.SetValue(global::Xamarin.Forms.Span.TextProperty, "Valor Principal");
					global::Xamarin.Forms.FormattedString __FormattedString2 = new global::Xamarin.Forms.FormattedString();
					__FormattedString2.Spans.Add(__Span2);
					__FormattedString2.Spans.Add(__Span3);
					__FormattedString2.Spans.Add(__Span4);
					__Label9.SetValue(global::Xamarin.Forms.Label.FormattedTextProperty, __FormattedString2);
				}
				__Grid2.Children.Add(__Label9);
				// Row 5 holds ValorOriginal.
				global::Xamarin.Forms.Label __Label10 = new global::Xamarin.Forms.Label();
				__Label10.SetValue(global::Xamarin.Forms.Grid.RowProperty, 5);
				__Label10.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				{
					var getter10_1 = new global::Xamarin.Forms.Binding();
					// The leading space in the format is literal. C2 prints the current culture's
					// currency symbol and separators with exactly two decimals; for example,
					// 1234.5 under en-US gives " $1,234.50". Nothing in this cell sets a culture.
					getter10_1.StringFormat = " {0:C2}";
					getter10_1.Path = "ValorOriginal";
					__Label10.SetBinding(global::Xamarin.Forms.Label.TextProperty, getter10_1);
				}
				__Label10.FontFamily = (string)GetResource("FontNormal");
				__Label10.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)));
				__Label10.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString ("Bold"));
				__Label10.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Center"));
				__Grid2.Children.Add(__Label10);
				// Row 6 is the title band for the recalculated amount.
				global::Xamarin.Forms.Label __Label11 = new global::Xamarin.Forms.Label();
				__Label11.SetValue(global::Xamarin.Forms.Grid.RowProperty, 6);
				__Label11.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				__Label11.FontFamily = (string)GetResource("FontBold");
				__Label11.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, CorTitulo);
				__Label11.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
				__Label11.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString ("Bold"));
				__Label11.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)));
				__Label11.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Center"));
				{
					global::Xamarin.Forms.Span __Span5 = new global::Xamarin.Forms.Span();
					{
						// Unlike the fixed markers in the other bands, this marker is bound to the
						// item's Sinal, so the item decides which sign appears here. The name
						// getter5_1 repeats an earlier local, which compiles because each lives in
						// its own block scope.
						var getter5_1 = new global::Xamarin.Forms.Binding();
						getter5_1.Path = "Sinal";
						__Span5.SetBinding(global::Xamarin.Forms.Span.TextProperty, getter5_1);
					}
					__Span5.SetValue(global::Xamarin.Forms.Span.TextColorProperty, CorSinal);
					global::Xamarin.Forms.Span __Span6 = new global::Xamarin.Forms.Span();
					__Span6.SetValue(global::Xamarin.Forms.Span.TextProperty, " ");
					global::Xamarin.Forms.Span __Span7 = new global::Xamarin.Forms.Span();
					__Span7.SetValue(global::Xamarin.Forms.Span.TextProperty, "Valor Recálculo");
					global::Xamarin.Forms.FormattedString __FormattedString3 = new global::Xamarin.Forms.FormattedString();
					__FormattedString3.Spans.Add(__Span5);
					__FormattedString3.Spans.Add(__Span6);
					__FormattedString3.Spans.Add(__Span7);
					__Label11.SetValue(global::Xamarin.Forms.Label.FormattedTextProperty, __FormattedString3);
				}
				__Grid2.Children.Add(__Label11);
				// Row 7 holds ValorRecalculo, with the same currency format and styling as row 5.
				global::Xamarin.Forms.Label __Label12 = new global::Xamarin.Forms.Label();
				__Label12.SetValue(global::Xamarin.Forms.Grid.RowProperty, 7);
				__Label12.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				{
					var getter12_1 = new global::Xamarin.Forms.Binding();
					getter12_1.StringFormat = " {0:C2}";
					getter12_1.Path = "ValorRecalculo";
					__Label12.SetBinding(global::Xamarin.Forms.Label.TextProperty, getter12_1);
				}
				__Label12.FontFamily = (string)GetResource("FontNormal");
				__Label12.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)));
				__Label12.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString ("Bold"));
				__Label12.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Center"));
				__Grid2.Children.Add(__Label12);
				// Row 8 band. Unlike rows 4 and 6, the label sets no TextColor, so only spans that
				// set white themselves are white, and the one-space span keeps the label's default
				// color.
				global::Xamarin.Forms.Label __Label13 = new global::Xamarin.Forms.Label();
				__Label13.SetValue(global::Xamarin.Forms.Grid.RowProperty, 8);
				__Label13.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				__Label13.FontFamily = (string)GetResource("FontBold");
				__Label13.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, CorTitulo);
				__Label13.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString ("Bold"));
				__Label13.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)));
				__Label13.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Center"));
				{
					global::Xamarin.Forms.Span __Span8 = new global::Xamarin.Forms.Span();
					__Span8.SetValue(global::Xamarin.Forms.Span.TextProperty, "(-)");
					__Span8.SetValue(global::Xamarin.Forms.Span.TextColorProperty, CorSinal);
					global::Xamarin.Forms.Span __Span9 = new global::Xamarin.Forms.Span();
					__Span9.SetValue(global::Xamarin.Forms.Span.TextProperty, " ");
					global::Xamarin.Forms.Span __Span10 = new global::Xamarin.Forms.Span();
					__Span10.SetValue(global::Xamarin.Forms.Span.TextProperty, "Bolsa / Convênios");
					// The caption span sets white itself because this label carries no white
					// TextColor.
					__Span10.SetValue(global::Xamarin.Forms.Span.TextColorProperty, global::Xamarin.Forms.Color.White);
					global::Xamarin.Forms.FormattedString __FormattedString4 = new global::Xamarin.Forms.FormattedString();
					__FormattedString4.Spans.Add(__Span8);
					__FormattedString4.Spans.Add(__Span9);
					__FormattedString4.Spans.Add(__Span10);
					__Label13.SetValue(global::Xamarin.Forms.Label.FormattedTextProperty, __FormattedString4);
				}
				__Grid2.Children.Add(__Label13);
				// Row 9 holds ValorGratuidade, in the same currency format and styling as rows 5
				// and 7.
				global::Xamarin.Forms.Label __Label14 = new global::Xamarin.Forms.Label();
				__Label14.SetValue(global::Xamarin.Forms.Grid.RowProperty, 9);
				__Label14.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				{
					var getter14_1 = new global::Xamarin.Forms.Binding();
					getter14_1.StringFormat = " {0:C2}";
					getter14_1.Path = "ValorGratuidade";
					__Label14.SetBinding(global::Xamarin.Forms.Label.TextProperty, getter14_1);
				}
				__Label14.FontFamily = (string)GetResource("FontNormal");
				__Label14.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)));
				__Label14.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString ("Bold"));
				__Label14.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Center"));
				__Grid2.Children.Add(__Label14);
				// Row 10 band, using the same pattern as row 8: the marker in CorSinal and the
				// caption span colored white itself.
				global::Xamarin.Forms.Label __Label15 = new global::Xamarin.Forms.Label();
				__Label15.SetValue(global::Xamarin.Forms.Grid.RowProperty, 10);
				__Label15.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				__Label15.FontFamily = (string)GetResource("FontBold");
				__Label15.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, CorTitulo);
				__Label15.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString ("Bold"));
				__Label15.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)));
				__Label15.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Center"));
				{
					global::Xamarin.Forms.Span __Span11 = new global::Xamarin.Forms.Span();
					__Span11.SetValue(global::Xamarin.Forms.Span.TextProperty, "(=)");
					__Span11.SetValue(global::Xamarin.Forms.Span.TextColorProperty, CorSinal);
					global::Xamarin.Forms.Span __Span12 = new global::Xamarin.Forms.Span();
					__Span12.SetValue(global::Xamarin.Forms.Span.TextProperty, " ");
					global::Xamarin.Forms.Span __Span13 = new global::Xamarin.Forms.Span();
					__Span13.SetValue(global::Xamarin.Forms.Span.TextProperty, "Valor Final");
					__Span13.SetValue(global::Xamarin.Forms.Span.TextColorProperty, global::Xamarin.Forms.Color.White);
					global::Xamarin.Forms.FormattedString __FormattedString5 = new global::Xamarin.Forms.FormattedString();
					__FormattedString5.Spans.Add(__Span11);
					__FormattedString5.Spans.Add(__Span12);
					__FormattedString5.Spans.Add(__Span13);
					__Label15.SetValue(global::Xamarin.Forms.Label.FormattedTextProperty, __FormattedString5);
				}
				__Grid2.Children.Add(__Label15);
				// Row 11 shows ValorFinal as the emphasized result: Large named size, bold, in
				// CorTitulo.
				global::Xamarin.Forms.Label __Label16 = new global::Xamarin.Forms.Label();
				__Label16.SetValue(global::Xamarin.Forms.Grid.RowProperty, 11);
				__Label16.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				{
					var getter16_1 = new global::Xamarin.Forms.Binding();
					getter16_1.StringFormat = " {0:C2}";
					getter16_1.Path = "ValorFinal";
					__Label16.SetBinding(global::Xamarin.Forms.Label.TextProperty, getter16_1);
				}
				// HorizontalOptions Center places the label, sized to its text, in the middle of
				// the spanned width, so this label needs no HorizontalTextAlignment.
				__Label16.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
				__Label16.FontFamily = (string)GetResource("FontBold");
				__Label16.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Large, typeof(global::Xamarin.Forms.Label)));
				__Label16.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString ("Bold"));
				__Label16.SetValue(global::Xamarin.Forms.Label.TextColorProperty, CorTitulo);
				__Grid2.Children.Add(__Label16);
				// Row 12 holds a 1-unit gray divider across both columns.
				global::Xamarin.Forms.BoxView __BoxView2 = new global::Xamarin.Forms.BoxView();
				__BoxView2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 12);
				__BoxView2.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				__BoxView2.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Gray);
				{
					// The divider is hidden while CodStatus is "302".
					global::Xamarin.Forms.Binding @__Binding_CodStatus8 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus8.Path = "CodStatus";
					{
						var __DataTrigger10 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.BoxView));
						__DataTrigger10.Binding = @__Binding_CodStatus8;
						__DataTrigger10.Value = "302";
						{
							var __Setter10 = new global::Xamarin.Forms.Setter();
							__Setter10.Property = global::Xamarin.Forms.VisualElement.IsVisibleProperty;
							__Setter10.Value = new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString ("False");
							__DataTrigger10.Setters.Add(__Setter10);
						}
						__BoxView2.Triggers.Add(__DataTrigger10);
					}
				}
				__Grid2.Children.Add(__BoxView2);
				// Row 13 holds the LinhaDigitavel block. When CodStatus is "302" the whole stack
				// is hidden, which also hides everything inside it, whatever the children's own
				// triggers say.
				global::Xamarin.Forms.StackLayout __StackLayout4 = new global::Xamarin.Forms.StackLayout();
				__StackLayout4.SetValue(global::Xamarin.Forms.Grid.RowProperty, 13);
				__StackLayout4.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
				{
					global::Xamarin.Forms.Binding @__Binding_CodStatus10 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus10.Path = "CodStatus";
					{
						var __DataTrigger11 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.StackLayout));
						__DataTrigger11.Binding = @__Binding_CodStatus10;
						__DataTrigger11.Value = "302";
						{
							var __Setter11 = new global::Xamarin.Forms.Setter();
							__Setter11.Property = global::Xamarin.Forms.VisualElement.IsVisibleProperty;
							__Setter11.Value = new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString ("False");
							__DataTrigger11.Setters.Add(__Setter11);
						}
						__StackLayout4.Triggers.Add(__DataTrigger11);
					}
				}
				// The caption is hidden for "302". It has no "304" trigger, so with CodStatus
				// "304" the caption stays visible while the number and the copy button below are
				// hidden.
				global::Xamarin.Forms.Label __Label18 = new global::Xamarin.Forms.Label();
				__Label18.SetValue(global::Xamarin.Forms.Label.TextProperty, "Linha digitável");
				__Label18.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Micro, typeof(global::Xamarin.Forms.Label)));
				{
					global::Xamarin.Forms.Binding @__Binding_CodStatus12 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus12.Path = "CodStatus";
					{
						var __DataTrigger12 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label));
						__DataTrigger12.Binding = @__Binding_CodStatus12;
						__DataTrigger12.Value = "302";
						{
							var __Setter12 = new global::Xamarin.Forms.Setter();
							__Setter12.Property = global::Xamarin.Forms.VisualElement.IsVisibleProperty;
							__Setter12.Value = new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString ("False");
							__DataTrigger12.Setters.Add(__Setter12);
						}
						__Label18.Triggers.Add(__DataTrigger12);
					}
				}
				__StackLayout4.Children.Add(__Label18);
				// The LinhaDigitavel text itself, hidden for both "302" and "304".
				global::Xamarin.Forms.Label __Label19 = new global::Xamarin.Forms.Label();
				{
					global::Xamarin.Forms.Binding @__Binding_LinhaDigitavel1 = new global::Xamarin.Forms.Binding();
					@__Binding_LinhaDigitavel1.Path = "LinhaDigitavel";
					__Label19.SetBinding(global::Xamarin.Forms.Label.TextProperty, @__Binding_LinhaDigitavel1);
				}
				__Label19.FontFamily = (string)GetResource("FontNormal");
				__Label19.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Default, typeof(global::Xamarin.Forms.Label)));
				{
					global::Xamarin.Forms.Binding @__Binding_CodStatus14 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus14.Path = "CodStatus";
					{
						var __DataTrigger13 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label));
						__DataTrigger13.Binding = @__Binding_CodStatus14;
						__DataTrigger13.Value = "302";
						{
							var __Setter13 = new global::Xamarin.Forms.Setter();
							__Setter13.Property = global::Xamarin.Forms.VisualElement.IsVisibleProperty;
							__Setter13.Value = new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString ("False");
							__DataTrigger13.Setters.Add(__Setter13);
						}
						__Label19.Triggers.Add(__DataTrigger13);
					}
				}
				{
					global::Xamarin.Forms.Binding @__Binding_CodStatus16 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus16.Path = "CodStatus";
					{
						var __DataTrigger14 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label));
						__DataTrigger14.Binding = @__Binding_CodStatus16;
						__DataTrigger14.Value = "304";
						{
							var __Setter14 = new global::Xamarin.Forms.Setter();
							__Setter14.Property = global::Xamarin.Forms.VisualElement.IsVisibleProperty;
							__Setter14.Value = new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString ("False");
							__DataTrigger14.Setters.Add(__Setter14);
						}
						__Label19.Triggers.Add(__DataTrigger14);
					}
				}
				__StackLayout4.Children.Add(__Label19);
				global::Xamarin.Forms.Grid __Grid3 = new global::Xamarin.Forms.Grid();
				global::Xamarin.Forms.RowDefinition __RowDefinition15 = new global::Xamarin.Forms.RowDefinition();
				__RowDefinition15.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString ("50"));
				__Grid3.RowDefinitions.Add(__RowDefinition15);
				global::Xamarin.Forms.ColumnDefinition __ColumnDefinition6 = new global::Xamarin.Forms.ColumnDefinition();
				__ColumnDefinition6.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString (".7*"));
				__Grid3.ColumnDefinitions.Add(__ColumnDefinition6);
				global::Xamarin.Forms.ColumnDefinition __ColumnDefinition7 = new global::Xamarin.Forms.ColumnDefinition();
				__ColumnDefinition7.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString (".3*"));
				__Grid3.ColumnDefinitions.Add(__ColumnDefinition7);
				// Prompt label. Its fixed text is replaced by the triggers below, so the words
				// shown depend on CodStatus and LinhaDigitavel.
				global::Xamarin.Forms.Label __Label17 = new global::Xamarin.Forms.Label();
				__Label17.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
				__Label17.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
				__Label17.SetValue(global::Xamarin.Forms.Label.TextProperty, "Copiar linha digitável");
				__Label17.FontFamily = (string)GetResource("FontBold");
				__Label17.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)));
				__Label17.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString ("Start"));
				__Label17.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
				{
					global::Xamarin.Forms.Binding @__Binding_CodStatus20 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus20.Path = "CodStatus";
					{
						var __DataTrigger18 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label));
						__DataTrigger18.Binding = @__Binding_CodStatus20;
						__DataTrigger18.Value = "302";
						{
							var __Setter18 = new global::Xamarin.Forms.Setter();
							__Setter18.Property = global::Xamarin.Forms.VisualElement.IsVisibleProperty;
							__Setter18.Value = new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString ("False");
							__DataTrigger18.Setters.Add(__Setter18);
						}
						__Label17.Triggers.Add(__DataTrigger18);
					}
				}
				{
					// With CodStatus "304" the prompt reads "Em Acordo Financeiro" while the
					// button beside it is hidden, so the row shows a message instead of a copy
					// action.
					global::Xamarin.Forms.Binding @__Binding_CodStatus22 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus22.Path = "CodStatus";
					{
						var __DataTrigger19 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label));
						__DataTrigger19.Binding = @__Binding_CodStatus22;
						__DataTrigger19.Value = "304";
						{
							var __Setter19 = new global::Xamarin.Forms.Setter();
							__Setter19.Property = global::Xamarin.Forms.Label.TextProperty;
							__Setter19.Value = "Em Acordo Financeiro";
							__DataTrigger19.Setters.Add(__Setter19);
						}
						__Label17.Triggers.Add(__DataTrigger19);
					}
				}
				{
					// When LinhaDigitavel is empty the prompt reads "Boleto não disponível.". This
					// trigger and the "304" one both set Text, so a row that matches both has two
					// active setters for the same property.
					global::Xamarin.Forms.Binding @__Binding_LinhaDigitavel4 = new global::Xamarin.Forms.Binding();
					@__Binding_LinhaDigitavel4.Path = "LinhaDigitavel";
					{
						var __DataTrigger20 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label));
						__DataTrigger20.Binding = @__Binding_LinhaDigitavel4;
						__DataTrigger20.Value = "";
						{
							var __Setter20 = new global::Xamarin.Forms.Setter();
							__Setter20.Property = global::Xamarin.Forms.Label.TextProperty;
							__Setter20.Value = "Boleto não disponível.";
							__DataTrigger20.Setters.Add(__Setter20);
						}
						__Label17.Triggers.Add(__DataTrigger20);
					}
				}
				__Grid3.Children.Add(__Label17);
				// Round copy button: 50 by 50 with BorderRadius 25, half the side, so the corners
				// meet in a circle. The icon is set through ImageProperty as a file image source.
				global::Xamarin.Forms.Button __Button1 = new global::Xamarin.Forms.Button();
				__Button1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
				__Button1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
				__Button1.SetValue(global::Xamarin.Forms.Button.ImageProperty, new global::Xamarin.Forms.FileImageSourceConverter().ConvertFromInvariantString ("clipboard.png"));
				// Every cell subscribes the same page method. Clicked carries only the sender and
				// plain EventArgs, so the event itself gives no row data beyond the sender. The
				// delegate keeps a reference to the page for as long as the button holds it.
				__Button1.Clicked += root.CopiarLinhaDigitavel;
				__Button1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
				__Button1.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Gray);
				__Button1.SetValue(global::Xamarin.Forms.Button.BorderWidthProperty, 1D);
				__Button1.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 50D);
				__Button1.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 50D);
				__Button1.SetValue(global::Xamarin.Forms.Button.BorderRadiusProperty, 25);
				{
					global::Xamarin.Forms.Binding @__Binding_CodStatus24 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus24.Path = "CodStatus";
					{
						var __DataTrigger21 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Button));
						__DataTrigger21.Binding = @__Binding_CodStatus24;
						__DataTrigger21.Value = "302";
						{
							var __Setter21 = new global::Xamarin.Forms.Setter();
							__Setter21.Property = global::Xamarin.Forms.VisualElement.IsVisibleProperty;
							__Setter21.Value = new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString ("False");
							__DataTrigger21.Setters.Add(__Setter21);
						}
						__Button1.Triggers.Add(__DataTrigger21);
					}
				}
				{
					// Also hidden for "304", matching the LinhaDigitavel text above.
					global::Xamarin.Forms.Binding @__Binding_CodStatus26 = new global::Xamarin.Forms.Binding();
					@__Binding_CodStatus26.Path = "CodStatus";
					{
						var __DataTrigger22 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Button));
						__DataTrigger22.Binding = @__Binding_CodStatus26;
						__DataTrigger22.Value = "304";
						{
							var __Setter22 = new global::Xamarin.Forms.Setter();
							__Setter22.Property = global::Xamarin.Forms.VisualElement.IsVisibleProperty;
							__Setter22.Value = new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString ("False");
							__DataTrigger22.Setters.Add(__Setter22);
						}
						__Button1.Triggers.Add(__DataTrigger22);
					}
				}
				{
					// An empty LinhaDigitavel disables the button instead of hiding it, so the
					// button stays in place but cannot be tapped, and the prompt beside it
					// explains why.
					global::Xamarin.Forms.Binding @__Binding_LinhaDigitavel5 = new global::Xamarin.Forms.Binding();
					@__Binding_LinhaDigitavel5.Path = "LinhaDigitavel";
					{
						var __DataTrigger23 = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Button));
						__DataTrigger23.Binding = @__Binding_LinhaDigitavel5;
						__DataTrigger23.Value = "";
						{
							var __Setter23 = new global::Xamarin.Forms.Setter();
							__Setter23.Property = global::Xamarin.Forms.VisualElement.IsEnabledProperty;
							__Setter23.Value = false;
							__DataTrigger23.Setters.Add(__Setter23);
						}
						__Button1.Triggers.Add(__DataTrigger23);
					}
				}
				// The tree is assembled from the inside out: action grid into the block stack,
				// block into row 13 of the detail grid, detail grid into the gray panel, panel
				// into the outer stack, and the outer stack becomes the cell's View.
				__Grid3.Children.Add(__Button1);
				__StackLayout4.Children.Add(__Grid3);
				__Grid2.Children.Add(__StackLayout4);
				__StackLayout3.Children.Add(__Grid2);
				__StackLayout0.Children.Add(__StackLayout3);
				__ViewCell1.View = __StackLayout0;
				return __ViewCell1;
			}
		}
	}
}
