/*
 * Builds in code the list cell for one row of the class schedule: a ViewCell whose view is a Grid
 * with three rows and two columns. The left column stacks a vertical line, start time, end time
 * and a no-class image, each spanning all three rows. The right column holds the subject, then the
 * room and then the teacher, with an icon beside each of the last two. All text, sizes and
 * visibility come from bindings, so the cell only shows data once a list item becomes its binding
 * context.
 */
using SelbeMex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SelbeMex.Views
{
    public partial class HorariosPage : TabbedPage
    {
        // Nessa página, exibe as seções com os horários das aulas

        private sealed partial class HorarioRowTemplate
        {
            /// <summary>
            /// Each call builds a new cell and new controls, so no control is shared between rows
            /// of the list.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                var grid = new Grid();

                // The first two rows size to their content and the third takes the remaining
                // height; column 0 fits the times and column 1 fills the rest.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var aviso = new Label { StyleId = "aviso" };
                var sun = new Image { StyleId = "sun" };

                // A name scope attached to the cell lets aviso and sun be looked up by name from
                // that cell.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName("aviso", aviso);
                ((INameScope)nameScope).RegisterName("sun", sun);

                // aviso gets no row or column here, so it sits in row 0, column 0, and this method
                // gives it no text or binding.
                grid.Children.Add(aviso);

                var linha = new BoxView();
                // Applied as a dynamic resource, so the line restyles if the "GrayLine" resource
                // changes.
                linha.SetDynamicResource(VisualElement.StyleProperty, "GrayLine");
                Grid.SetRow(linha, 0);
                Grid.SetColumn(linha, 0);
                Grid.SetRowSpan(linha, 3);
                // Bound to the same "Elements" path as the gps and perfil icons, so the line and
                // both icons show or hide together.
                linha.SetBinding(VisualElement.IsVisibleProperty, "Elements");
                grid.Children.Add(linha);

                // The start and end times share the same centered area; the bottom margin of 20
                // here and the top margin of 30 on horaFinal push them apart so they don't
                // overlap.
                var horaInicial = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    TextColor = Color.FromHex("#014C84"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 20)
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
                    Margin = new Thickness(0, 30, 0, 0)
                };
                horaFinal.SetBinding(Label.TextProperty, "HoraFinal");
                Grid.SetRow(horaFinal, 0);
                Grid.SetColumn(horaFinal, 0);
                Grid.SetRowSpan(horaFinal, 3);
                horaFinal.SetDynamicResource(Label.FontFamilyProperty, "BoldFont");
                grid.Children.Add(horaFinal);

                sun.SetBinding(Image.SourceProperty, "ImgNoAula");
                Grid.SetRow(sun, 0);
                Grid.SetColumn(sun, 0);
                Grid.SetRowSpan(sun, 3);
                sun.VerticalOptions = LayoutOptions.Center;
                sun.HorizontalOptions = LayoutOptions.Center;
                // The sun image shares the time area, and whether it shows depends on NoAula,
                // while its picture comes from ImgNoAula.
                sun.SetBinding(VisualElement.IsVisibleProperty, "NoAula");
                grid.Children.Add(sun);

                var disciplina = new Label { VerticalTextAlignment = TextAlignment.Center };
                disciplina.SetBinding(Label.TextProperty, "Disciplina");
                // The subject's font size and height come from the item, so each row can size its
                // subject differently.
                disciplina.SetBinding(Label.FontSizeProperty, "FontSize");
                Grid.SetRow(disciplina, 0);
                Grid.SetColumn(disciplina, 1);
                disciplina.SetBinding(VisualElement.HeightRequestProperty, "HeightRequest");
                disciplina.SetDynamicResource(Label.FontFamilyProperty, "BoldFont");
                grid.Children.Add(disciplina);

                var gps = new Image
                {
                    Source = "gps.png",
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(gps, 1);
                Grid.SetColumn(gps, 1);
                gps.SetBinding(VisualElement.IsVisibleProperty, "Elements");
                grid.Children.Add(gps);

                // The left margin of 25 leaves room for the gps icon, which sits at the start of
                // the same grid cell.
                var sala = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    Margin = new Thickness(25, 0, 0, 0)
                };
                sala.SetBinding(Label.TextProperty, "Sala2");
                Grid.SetRow(sala, 1);
                Grid.SetColumn(sala, 1);
                sala.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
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

                // As with the room label, the margin of 25 keeps this text clear of the perfil
                // icon in row 2.
                var professor = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    Margin = new Thickness(25, 0, 0, 0)
                };
                professor.SetBinding(Label.TextProperty, "Professor");
                Grid.SetRow(professor, 2);
                Grid.SetColumn(professor, 1);
                professor.SetDynamicResource(Label.FontFamilyProperty, "NormalFont");
                grid.Children.Add(professor);

                // The grid becomes the cell's whole content, and the cell is returned without a
                // binding context.
                cell.View = grid;
                return cell;
            }
        }
    }
}
