/*
 * Builds in code the item template for the schedule list. Each item becomes a ViewCell holding a
 * three-row, two-column Grid whose controls are bound by property name to that item. The left
 * column stacks the start time, end time, a vertical line and an image in one cell spanning all
 * rows, kept apart only by margins and visibility bindings. The right column shows the subject,
 * room and teacher rows. Styles and font names come from FindResource, which looks in the page's
 * resources before the application's.
 */
using System.ComponentModel;
using SelbeMex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class HorariosPage : Xamarin.Forms.TabbedPage, INotifyPropertyChanged
    {
        private DataTemplate CreateHorarioTemplate()
        {
            // The factory runs for every cell the list creates, so each cell gets its own grid and
            // controls. The string bindings resolve against that cell's BindingContext, the list
            // item.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The first two rows size to their content and this star row takes the remaining
                // height.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // With no row or column set, this label sits at row 0, column 0. It has no binding
                // and is reached only through the name registered on the cell.
                var aviso = new Label { StyleId = "aviso" };
                grid.Children.Add(aviso);

                // If neither resource dictionary has the key, FindResource returns null, the cast
                // yields null and the line is left unstyled.
                var linha = new BoxView { Style = (Style)FindResource("GrayLine") };
                Grid.SetRow(linha, 0);
                Grid.SetColumn(linha, 0);
                Grid.SetRowSpan(linha, 3);
                // The line, the gps icon and the perfil icon all bind visibility to Elements, so
                // they appear or hide together.
                linha.SetBinding(VisualElement.IsVisibleProperty, "Elements");
                grid.Children.Add(linha);

                // Both time labels are centred in the same spanned cell. The 20 bottom margin
                // shrinks this label's layout area and raises its centre by about 10, while the
                // end label's 30 top margin lowers its centre by about 15.
                var horaInicial = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    TextColor = Color.FromHex("#014C84"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontFamily = (string)FindResource("BoldFont"),
                    Margin = new Thickness(0, 0, 0, 20)
                };
                horaInicial.SetBinding(Label.TextProperty, "HoraInicial");
                Grid.SetRow(horaInicial, 0);
                Grid.SetColumn(horaInicial, 0);
                Grid.SetRowSpan(horaInicial, 3);
                grid.Children.Add(horaInicial);

                var horaFinal = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    TextColor = Color.Gray,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontFamily = (string)FindResource("BoldFont"),
                    Margin = new Thickness(0, 30, 0, 0)
                };
                horaFinal.SetBinding(Label.TextProperty, "HoraFinal");
                Grid.SetRow(horaFinal, 0);
                Grid.SetColumn(horaFinal, 0);
                Grid.SetRowSpan(horaFinal, 3);
                grid.Children.Add(horaFinal);

                var sun = new Image
                {
                    StyleId = "sun",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The image shares the spanned cell with the times and draws both its source and
                // its visibility (NoAula) from the item.
                sun.SetBinding(Image.SourceProperty, "ImgNoAula");
                Grid.SetRow(sun, 0);
                Grid.SetColumn(sun, 0);
                Grid.SetRowSpan(sun, 3);
                sun.SetBinding(VisualElement.IsVisibleProperty, "NoAula");
                grid.Children.Add(sun);

                var disciplina = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (string)FindResource("BoldFont")
                };
                disciplina.SetBinding(Label.TextProperty, "Disciplina");
                // Font size and height are bound to the item, so each item sets how large its
                // subject row is.
                disciplina.SetBinding(Label.FontSizeProperty, "FontSize");
                Grid.SetRow(disciplina, 0);
                Grid.SetColumn(disciplina, 1);
                disciplina.SetBinding(VisualElement.HeightRequestProperty, "HeightRequest");
                grid.Children.Add(disciplina);

                var gps = new Image
                {
                    Source = "gps.png",
                    HorizontalOptions = LayoutOptions.Start
                };
                // The icon sits at the start of row 1 and shares it with the room label.
                Grid.SetRow(gps, 1);
                Grid.SetColumn(gps, 1);
                gps.SetBinding(VisualElement.IsVisibleProperty, "Elements");
                grid.Children.Add(gps);

                // The 25 left margin keeps the room text clear of the icon drawn at the start of
                // the same cell.
                var sala = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontFamily = (string)FindResource("NormalFont"),
                    Margin = new Thickness(25, 0, 0, 0)
                };
                sala.SetBinding(Label.TextProperty, "Sala2");
                Grid.SetRow(sala, 1);
                Grid.SetColumn(sala, 1);
                grid.Children.Add(sala);

                var perfil = new Image
                {
                    Source = "perfil.png",
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(perfil, 2);
                Grid.SetColumn(perfil, 1);
                perfil.SetBinding(VisualElement.IsVisibleProperty, "Elements");
                grid.Children.Add(perfil);

                var professor = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontFamily = (string)FindResource("NormalFont"),
                    Margin = new Thickness(25, 0, 0, 0)
                };
                professor.SetBinding(Label.TextProperty, "Professor");
                Grid.SetRow(professor, 2);
                Grid.SetColumn(professor, 1);
                // This mirrors the room row: the perfil icon and the teacher text share row 2,
                // kept apart by the same margin.
                grid.Children.Add(professor);

                // The name scope is attached to the cell rather than the page, so each generated
                // cell keeps its own aviso and sun under the same names.
                var cell = new ViewCell { View = grid };
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName("aviso", aviso);
                ((INameScope)nameScope).RegisterName("sun", sun);
                return cell;
            });
        }

        /// <summary>
        /// A key in the page's resources shadows the same key in the application's. The result is
        /// null when neither has it or no Application exists.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
