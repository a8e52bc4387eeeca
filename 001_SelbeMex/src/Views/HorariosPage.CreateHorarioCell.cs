/*
 * Builds, in code, the row template for a schedule list: a ViewCell whose grid shows start and end
 * times in a left column and subject, room and teacher in a right column. Every value is bound by
 * property name to the item the cell is bound to. GetResource supplies the styles and font names,
 * looking first in the page's resources and then in the application's. One property, Elements,
 * shows or hides the divider line and both icons together, while NoAula controls a separate image
 * in the time column.
 */
using SelbeMex.ViewModels;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TabbedPage = Xamarin.Forms.TabbedPage;

namespace SelbeMex.Views
{
    public partial class HorariosPage : TabbedPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns null when the key is in neither dictionary, and callers cast the result
        /// directly. A missing key therefore gives a null Style or font family, but a resource of
        /// another type would throw InvalidCastException at the cast.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Each call builds a fresh grid and fresh controls, so this can serve as a factory that
        /// creates one cell per row.
        /// </summary>
        private ViewCell CreateHorarioCell()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The first two rows size to their content (subject, then room), and the star row
            // takes the remaining height for the teacher line. The auto left column is as wide as
            // its widest time label or image.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var aviso = new Label { StyleId = "aviso" };
            grid.Children.Add(aviso);

            var linha = new BoxView { Style = (Style)GetResource("GrayLine") };
            Grid.SetRow(linha, 0);
            Grid.SetColumn(linha, 0);
            // Spanning all three rows puts the line, both time labels and the sun image in the
            // same left-column area, stacked in the order they are added.
            Grid.SetRowSpan(linha, 3);
            linha.SetBinding(VisualElement.IsVisibleProperty, "Elements");
            grid.Children.Add(linha);

            var horaInicial = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Color.FromHex("#014C84"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = (string)GetResource("BoldFont"),
                Margin = new Thickness(0, 0, 0, 20)
            };
            horaInicial.SetBinding(Label.TextProperty, "HoraInicial");
            Grid.SetRow(horaInicial, 0);
            Grid.SetColumn(horaInicial, 0);
            // Both time labels fill the whole left column and are centred there. The bottom margin
            // of 20 on the start time and the top margin of 30 on the end time push them apart,
            // start above end.
            Grid.SetRowSpan(horaInicial, 3);
            grid.Children.Add(horaInicial);

            var horaFinal = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = (string)GetResource("BoldFont"),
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
            sun.SetBinding(Image.SourceProperty, "ImgNoAula");
            Grid.SetRow(sun, 0);
            Grid.SetColumn(sun, 0);
            Grid.SetRowSpan(sun, 3);
            // Source and visibility bind to separate properties, so the image shows only while
            // NoAula is true, overlapping the times in the same cell.
            sun.SetBinding(VisualElement.IsVisibleProperty, "NoAula");
            grid.Children.Add(sun);

            var disciplina = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (string)GetResource("BoldFont")
            };
            disciplina.SetBinding(Label.TextProperty, "Disciplina");
            disciplina.SetBinding(Label.FontSizeProperty, "FontSize");
            Grid.SetRow(disciplina, 0);
            Grid.SetColumn(disciplina, 1);
            // Font size and height come from the bound item, so each row can size its subject line
            // differently.
            disciplina.SetBinding(VisualElement.HeightRequestProperty, "HeightRequest");
            grid.Children.Add(disciplina);

            var gps = new Image
            {
                Source = ImageSource.FromFile("gps.png"),
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(gps, 1);
            Grid.SetColumn(gps, 1);
            // Shares the Elements binding with the divider line and the profile icon, so the three
            // hide and show together.
            gps.SetBinding(VisualElement.IsVisibleProperty, "Elements");
            grid.Children.Add(gps);

            var sala = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontFamily = (string)GetResource("NormalFont"),
                Margin = new Thickness(25, 0, 0, 0)
            };
            // The 25-unit left margin keeps the room text clear of the gps icon, which sits
            // start-aligned in the same cell. The profile icon and teacher label in the row below
            // use the same layout.
            sala.SetBinding(Label.TextProperty, "Sala2");
            Grid.SetRow(sala, 1);
            Grid.SetColumn(sala, 1);
            grid.Children.Add(sala);

            var perfil = new Image
            {
                Source = ImageSource.FromFile("perfil.png"),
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
                FontFamily = (string)GetResource("NormalFont"),
                Margin = new Thickness(25, 0, 0, 0)
            };
            professor.SetBinding(Label.TextProperty, "Professor");
            Grid.SetRow(professor, 2);
            Grid.SetColumn(professor, 1);
            grid.Children.Add(professor);

            // The grid is the cell's only view, and its bindings resolve against whatever binding
            // context the list gives the cell.
            return new ViewCell { View = grid };
        }
    }
}
