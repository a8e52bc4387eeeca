using System.ComponentModel;
using Xamarin.Forms;
using SelbeMex.ViewModels;
  
namespace SelbeMex.Views
{
    public partial class HorariosPage : TabbedPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Builds the cell template for a timetable entry. Column 0 holds the start and end times,
        /// column 1 holds subject, room and teacher.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // The factory runs once for each cell the list creates, so every cell gets its own
            // grid and controls.
            DataTemplate template = new DataTemplate(() =>
            {
                Grid gridPrincipal = new Grid();
                
                // Rows 0 and 1 size to their content, and row 2 takes the remaining height. Any
                // row number set further down must stay below 3.
                gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                gridPrincipal.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                gridPrincipal.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // This label is added first, so it takes child index 0. That index shifts every
                // later index used below.
                Label aviso = new Label { StyleId = "aviso" };
                BoxView line1 = new BoxView
                {
                    Style = (Style)Application.Current.Resources["GrayLine"]
                };
                Grid.SetRow(line1, 0);
                Grid.SetColumn(line1, 0);
                // The line, the image and both time labels all span the three rows of column 0, so
                // they are drawn over one another.
                Grid.SetRowSpan(line1, 3);

                // "Elements" and "NoAula" are bound to IsVisible, so the bound values must be
                // booleans. This lets a class entry and a no-class image take turns in column 0.
                line1.SetBinding(IsVisibleProperty, "Elements");

                Image sun = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    StyleId = "sun"
                };
                Grid.SetRow(sun, 0);
                Grid.SetColumn(sun, 0);
                Grid.SetRowSpan(sun, 3);

                sun.SetBinding(Image.SourceProperty, "ImgNoAula");
                sun.SetBinding(IsVisibleProperty, "NoAula");


                Label hEntrada = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#014C84")
                };
                Grid.SetRow(hEntrada, 0);
                Grid.SetColumn(hEntrada, 0);
                Grid.SetRowSpan(hEntrada, 3);

                hEntrada.SetBinding(Label.TextProperty, "HoraInicial");
                hEntrada.VerticalTextAlignment = TextAlignment.Center;
                hEntrada.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Large");
                hEntrada.FontFamily = (string)Application.Current.Resources["BoldFont"];
                // Both time labels are centred in the same spot. The bottom margin of 20 moves the
                // start time up, and the top margin of 30 on the end time moves it down, so the
                // two do not overlap.
                hEntrada.Margin = new Thickness(0, 0, 0, 20);


                Label hSaida = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Gray
                };
                Grid.SetRow(hSaida, 0);
                Grid.SetColumn(hSaida, 0);
                Grid.SetRowSpan(hSaida, 3);

                hSaida.SetBinding(Label.TextProperty, "HoraFinal");
                hSaida.VerticalTextAlignment = TextAlignment.Center;
                hSaida.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Large");
                hSaida.FontFamily = (string)Application.Current.Resources["BoldFont"];

                hSaida.Margin = new Thickness(0, 30, 0, 0);

                // Child order sets which control is drawn on top, and it also fixes the indices
                // read below. Here aviso is 0, line1 1, hEntrada 2, hSaida 3 and sun 4.
                gridPrincipal.Children.Add(aviso);
                gridPrincipal.Children.Add(line1);                
                gridPrincipal.Children.Add(hEntrada);
                gridPrincipal.Children.Add(hSaida);
                gridPrincipal.Children.Add(sun);

                Label disciplina = new Label
                {
                    FontFamily = (string)Application.Current.Resources["BoldFont"],
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(disciplina, 0);
                Grid.SetColumn(disciplina, 1);

                disciplina.SetBinding(Label.TextProperty, "Disciplina");
                // The subject's font size and height come from the item, so each entry can size
                // them differently.
                disciplina.SetBinding(Label.FontSizeProperty, "FontSize");
                disciplina.SetBinding(HeightRequestProperty, "HeightRequest");
                gridPrincipal.Children.Add(disciplina);


                // This icon goes in column 1, row 1, and becomes child 6 after disciplina (5).
                gridPrincipal.Children.Add(new Image()
                {
                    Source = ImageSource.FromFile("gps.png"),
                    HorizontalOptions = LayoutOptions.Start
                },
                1, 1);

                // This index depends on how many children were added before it. Adding, removing
                // or reordering any child above will bind the wrong control.
                gridPrincipal.Children[6].SetBinding(IsVisibleProperty, "Elements");

                Label sala = new Label
                {
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Small"),
                    Margin = new Thickness(25, 0, 0, 0),
                    FontFamily = (string)Application.Current.Resources["NormalFont"],
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(sala, 1);
                Grid.SetColumn(sala, 1);

                sala.SetBinding(Label.TextProperty, "Sala2");
                gridPrincipal.Children.Add(sala);

                // This icon goes in column 1, row 2, and becomes child 8 after sala (7).
                gridPrincipal.Children.Add(new Image()
                {
                    Source = ImageSource.FromFile("perfil.png"),
                    HorizontalOptions = LayoutOptions.Start
                },
                1, 2);

                // This index depends on child order in the same way as Children[6].
                gridPrincipal.Children[8].SetBinding(IsVisibleProperty, "Elements");

                Label nomeProfessor = new Label
                {
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Small"),
                    Margin = new Thickness(25, 0, 0, 0),
                    FontFamily = (string)Application.Current.Resources["NormalFont"],
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(nomeProfessor, 2);
                Grid.SetColumn(nomeProfessor, 1);

                nomeProfessor.SetBinding(Label.TextProperty, "Professor");
                gridPrincipal.Children.Add(nomeProfessor);

                var cell = new ViewCell
                {                    
                    View = gridPrincipal
                };

                return cell;
            });
            return template;
        }

    }
}
