/*
 * Builds the row template for a schedule list, where every item becomes a ViewCell wrapping a
 * three-row, two-column Grid whose controls bind to properties of the item set as binding context.
 * The left column stacks a gray line, start and end times and an image over all three rows. The
 * right column shows the subject in row 0, a location icon with its room text in row 1 and a
 * profile icon with the teacher text in row 2. A name scope attached to the cell registers two of
 * the controls under the names "aviso" and "sun".
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class HorariosPage : TabbedPage, INotifyPropertyChanged
    {
        #region DataTemplate
        /// <summary>
        /// Each cell the list creates runs the factory lambda again, so every row gets its own Grid
        /// and controls and none are shared between rows.
        /// </summary>
        public DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                Grid grid = new Grid();

                // The first two rows size to their content, and the third takes all remaining
                // height, so a tall subject row or a tall left column grows the last row.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                // Column 0 is as wide as its widest child among the time labels, the sun image and
                // the gray line, and column 1 takes the rest of the width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // No row or column is set, so this label sits in the default row 0, column 0. It
                // has no binding and only gets an identity through its StyleId and the name
                // registered at the end.
                Label LbAviso = new Label
                {
                    StyleId = "aviso",
                };
                grid.Children.Add(LbAviso);

                // The ResourceDictionary indexer needs "GrayLine" to exist in the application
                // resources when the cell is built; the same holds for "BoldFont" and "NormalFont"
                // below.
                Xamarin.Forms.BoxView BX1 = new Xamarin.Forms.BoxView
                {
                    Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["GrayLine"]
                };
                Grid.SetRow(BX1, 0);
                Grid.SetColumn(BX1, 0);
                Grid.SetRowSpan(BX1, 3);
                // The same "Elements" path drives the visibility of this line and of the location
                // and profile icons, so all three show or hide together for one item.
                BX1.SetBinding(Xamarin.Forms.BoxView.IsVisibleProperty, 
                    new Xamarin.Forms.Binding { Path = "Elements" });
                grid.Children.Add(BX1);

                    // Both time labels share the cell that spans rows 0 to 2 and are centered
                    // there. The bottom margin of 20 here and the top margin of 30 on the end
                    // label push the two apart vertically so they do not overprint each other.
                    Xamarin.Forms.Label LbHoraInicial = new Xamarin.Forms.Label
                    {
                        VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                        FontSize = Xamarin.Forms.Device.GetNamedSize(Xamarin.Forms.NamedSize.Large, typeof(Xamarin.Forms.Label)),
                        TextColor = Xamarin.Forms.Color.FromHex("#014C84"),
                        VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                        FontFamily = (string)Xamarin.Forms.Application.Current.Resources["BoldFont"],
                        Margin = new Xamarin.Forms.Thickness(0, 0, 0, 20)
                    };
                    LbHoraInicial.SetBinding(Xamarin.Forms.Label.TextProperty,
                        new Xamarin.Forms.Binding { Path = "HoraInicial" });
                    Grid.SetRow(LbHoraInicial, 0);
                    Grid.SetColumn(LbHoraInicial, 0);
                    Grid.SetRowSpan(LbHoraInicial, 3);
                    grid.Children.Add(LbHoraInicial);

                    Xamarin.Forms.Label LbHoraFinal = new Xamarin.Forms.Label
                    {
                        VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                        FontSize = Xamarin.Forms.Device.GetNamedSize(Xamarin.Forms.NamedSize.Large, typeof(Xamarin.Forms.Label)),
                        TextColor = Xamarin.Forms.Color.Gray,
                        VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                        FontFamily = (string)Xamarin.Forms.Application.Current.Resources["BoldFont"],
                        Margin = new Xamarin.Forms.Thickness(0, 30, 0, 0)
                    };
                    LbHoraFinal.SetBinding(Xamarin.Forms.Label.TextProperty,
                        new Xamarin.Forms.Binding { Path = "HoraFinal" });
                    Grid.SetRow(LbHoraFinal, 0);
                    Grid.SetColumn(LbHoraFinal, 0);
                    Grid.SetRowSpan(LbHoraFinal, 3);
                    grid.Children.Add(LbHoraFinal);

                    // This image is centered in the same spanned cell as the time labels and
                    // overlaps them. Its picture comes from "ImgNoAula" and its visibility from
                    // "NoAula", both read from the item.
                    Xamarin.Forms.Image ImgSun = new Xamarin.Forms.Image
                    {
                        StyleId = "sun",
                        VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = Xamarin.Forms.LayoutOptions.Center
                    };
                    ImgSun.SetBinding(Xamarin.Forms.Image.SourceProperty,
                        new Xamarin.Forms.Binding { Path = "ImgNoAula" });
                    Grid.SetRow(ImgSun, 0);
                    Grid.SetColumn(ImgSun, 0);
                    Grid.SetRowSpan(ImgSun, 3);
                    ImgSun.SetBinding(Xamarin.Forms.Image.IsVisibleProperty,
                        new Xamarin.Forms.Binding { Path = "NoAula" });
                    grid.Children.Add(ImgSun);

                    Xamarin.Forms.Label LbDisciplina = new Xamarin.Forms.Label
                    {
                        VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                        FontFamily = (string)Xamarin.Forms.Application.Current.Resources["BoldFont"]
                    };
                    // Font size and height request are bound per item rather than fixed, so each
                    // row's subject line can size itself, and through the Auto row 0 that changes
                    // the row's height.
                    LbDisciplina.SetBinding(Xamarin.Forms.Label.TextProperty,
                        new Xamarin.Forms.Binding { Path = "Disciplina" });
                    LbDisciplina.SetBinding(Xamarin.Forms.Label.FontSizeProperty,
                        new Xamarin.Forms.Binding { Path = "FontSize" });
                    Grid.SetRow(LbDisciplina, 0);
                    Grid.SetColumn(LbDisciplina, 1);
                    LbDisciplina.SetBinding(Xamarin.Forms.Label.HeightRequestProperty,
                        new Xamarin.Forms.Binding { Path = "HeightRequest" });
                    grid.Children.Add(LbDisciplina);

            // The icon is start-aligned in row 1, column 1, and the room label below shares that
            // cell with a left margin of 25, so the text begins just right of the icon instead of
            // covering it.
            Xamarin.Forms.Image ImgGps = new Xamarin.Forms.Image
                    {
                        Source = Xamarin.Forms.ImageSource.FromFile("gps.png"),
                        HorizontalOptions = Xamarin.Forms.LayoutOptions.Start
                    };
                    Grid.SetRow(ImgGps, 1);
                    Grid.SetColumn(ImgGps, 1);
                    ImgGps.SetBinding(Xamarin.Forms.Image.IsVisibleProperty,
                        new Xamarin.Forms.Binding { Path = "Elements" });
                    grid.Children.Add(ImgGps);

                    Xamarin.Forms.Label LbSala = new Xamarin.Forms.Label
                    {
                        VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                        FontSize = Xamarin.Forms.Device.GetNamedSize(Xamarin.Forms.NamedSize.Small, typeof(Xamarin.Forms.Label)),
                        FontFamily = (string)Xamarin.Forms.Application.Current.Resources["NormalFont"],
                        Margin = new Xamarin.Forms.Thickness(25, 0, 0, 0)
                    };
                    // The room text binds to "Sala2".
                    LbSala.SetBinding(Xamarin.Forms.Label.TextProperty,
                        new Xamarin.Forms.Binding { Path = "Sala2" });
                    Grid.SetRow(LbSala, 1);
                    Grid.SetColumn(LbSala, 1);
                    grid.Children.Add(LbSala);

                    // Same layout as the location row: a start-aligned icon in row 2 with the
                    // teacher label placed after it by the left margin of 25.
                    Xamarin.Forms.Image ImgPerfil = new Xamarin.Forms.Image
                    {
                        Source = Xamarin.Forms.ImageSource.FromFile("perfil.png"),
                        HorizontalOptions = Xamarin.Forms.LayoutOptions.Start
                    };
                    Grid.SetRow(ImgPerfil, 2);
                    Grid.SetColumn(ImgPerfil, 1);
                    ImgPerfil.SetBinding(Xamarin.Forms.Image.IsVisibleProperty,
                        new Xamarin.Forms.Binding { Path = "Elements" });
                    grid.Children.Add(ImgPerfil);

                    Xamarin.Forms.Label LbProfessor = new Xamarin.Forms.Label
                    {
                        VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                        FontSize = Xamarin.Forms.Device.GetNamedSize(Xamarin.Forms.NamedSize.Small, typeof(Xamarin.Forms.Label)),
                        FontFamily = (string)Xamarin.Forms.Application.Current.Resources["NormalFont"],
                        Margin = new Xamarin.Forms.Thickness(25, 0, 0, 0)
                    };
                    LbProfessor.SetBinding(Xamarin.Forms.Label.TextProperty,
                        new Xamarin.Forms.Binding { Path = "Professor" });
                    Grid.SetRow(LbProfessor, 2);
                    Grid.SetColumn(LbProfessor, 1);
                    grid.Children.Add(LbProfessor);

                // A fresh NameScope is attached to every cell, so the names "aviso" and "sun"
                // resolve to the controls of that row only, and the same names can be registered
                // in every row without clashing.
                ViewCell cell = new ViewCell();
                Xamarin.Forms.Internals.NameScope scope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(cell, scope);
                ((Xamarin.Forms.Internals.INameScope)scope).RegisterName("aviso", LbAviso);
                ((Xamarin.Forms.Internals.INameScope)scope).RegisterName("sun", ImgSun);
                // The grid becomes the cell's content only after all children are added, and the
                // finished cell is what the template hands to the list.
                cell.View = grid;
                return cell;
            });
        }

        #endregion
    }
}
