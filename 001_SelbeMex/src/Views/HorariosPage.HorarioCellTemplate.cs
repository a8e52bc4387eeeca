/*
 * Builds one timetable list row: a ViewCell holding a three-row, two-column Grid whose controls
 * bind by property name to whatever item becomes the cell's BindingContext. The left column layers
 * a gray line, the start and end times and a sun image across all three rows. The right column
 * shows the subject, then the room and the teacher, each beside an icon. Each call builds a new
 * cell tree, and the cell carries a name scope so the "aviso" and "sun" controls can be looked up
 * by name.
 */
using System.ComponentModel;
using SelbeMex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SelbeMex.Views
{
    public partial class HorariosPage : TabbedPage, INotifyPropertyChanged
    {
        private sealed class HorarioCellTemplate
        {
            /// <summary>
            /// Returns object, which fits the Func&lt;object&gt; a DataTemplate takes; each call
            /// creates fresh controls, so no view is shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Rows 0 and 1 size to their content and row 2 takes the remaining height; column
                // 0 is as wide as its widest child.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var aviso = new Label { StyleId = "aviso" };
                // With no row or column set, the label defaults to row 0, column 0, beneath later
                // children; it gets no binding here and is reached through the name scope.
                grid.Children.Add(aviso);

                var grayLine = new BoxView();
                // A dynamic resource follows later changes to the "GrayLine" style rather than
                // reading it once.
                grayLine.SetDynamicResource(VisualElement.StyleProperty, "GrayLine");
                Grid.SetRow(grayLine, 0);
                Grid.SetColumn(grayLine, 0);
                Grid.SetRowSpan(grayLine, 3);
                // Elements feeds IsVisible with no converter, so the item's value needs to be a
                // bool.
                grayLine.SetBinding(VisualElement.IsVisibleProperty, "Elements");
                grid.Children.Add(grayLine);

                var horaInicial = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    TextColor = Color.FromHex("#014C84"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0.0, 0.0, 0.0, 20.0)
                };
                horaInicial.SetBinding(Label.TextProperty, "HoraInicial");
                Grid.SetRow(horaInicial, 0);
                Grid.SetColumn(horaInicial, 0);
                Grid.SetRowSpan(horaInicial, 3);
                horaInicial.SetDynamicResource(Label.FontFamilyProperty, "BoldFont");
                grid.Children.Add(horaInicial);

                var horaFinal = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    TextColor = Color.Gray,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0.0, 30.0, 0.0, 0.0)
                };
                horaFinal.SetBinding(Label.TextProperty, "HoraFinal");
                Grid.SetRow(horaFinal, 0);
                Grid.SetColumn(horaFinal, 0);
                Grid.SetRowSpan(horaFinal, 3);
                horaFinal.SetDynamicResource(Label.FontFamilyProperty, "BoldFont");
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
                // Added after the time labels, the image draws over them when NoAula is true.
                sun.SetBinding(VisualElement.IsVisibleProperty, "NoAula");
                grid.Children.Add(sun);

                var disciplina = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                disciplina.SetBinding(Label.TextProperty, "Disciplina");
                disciplina.SetBinding(Label.FontSizeProperty, "FontSize");
                Grid.SetRow(disciplina, 0);
                Grid.SetColumn(disciplina, 1);
                // Font size and height come from the item, and row 0 is Auto, so a larger
                // HeightRequest makes the whole first row taller.
                disciplina.SetBinding(VisualElement.HeightRequestProperty, "HeightRequest");
                disciplina.SetDynamicResource(Label.FontFamilyProperty, "BoldFont");
                grid.Children.Add(disciplina);

                var gps = new Image
                {
                    Source = ImageSource.FromFile("gps.png"),
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(gps, 1);
                Grid.SetColumn(gps, 1);
                gps.SetBinding(VisualElement.IsVisibleProperty, "Elements");
                grid.Children.Add(gps);

                var sala = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    Margin = new Thickness(25.0, 0.0, 0.0, 0.0)
                };
                sala.SetBinding(Label.TextProperty, "Sala2");
                Grid.SetRow(sala, 1);
                Grid.SetColumn(sala, 1);
                sala.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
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
                    Margin = new Thickness(25.0, 0.0, 0.0, 0.0)
                };
                professor.SetBinding(Label.TextProperty, "Professor");
                Grid.SetRow(professor, 2);
                Grid.SetColumn(professor, 1);
                professor.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
                grid.Children.Add(professor);

                var viewCell = new ViewCell();
                var nameScope = new NameScope();
                // The scope sits on the cell, not the grid, so lookups from the cell find the
                // names registered here; those controls also carry the same text as StyleId.
                NameScope.SetNameScope(viewCell, nameScope);
                ((INameScope)nameScope).RegisterName("aviso", aviso);
                ((INameScope)nameScope).RegisterName("sun", sun);
                viewCell.View = grid;
                return viewCell;
            }
        }
    }
}
