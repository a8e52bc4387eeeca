/*
 * Builds two kinds of UI pieces for the financial record page: rounded tab buttons with an icon
 * stacked above a bold label, and list views bound to a collection path. Each tab button places
 * itself in row 0 of the caller's grid at a given column and passes its tap to the caller's
 * handler. Every created list sends its taps to the same item-tapped handler.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using SelbeMex.ViewModels;
using SelbeMex.Models;
using SelbeMex.Util;

namespace SelbeMex.Views
{
    public partial class FichaFinanceiraPage : ContentPage
    {
        private PancakeView CreateTabButton(int column, string icon, string text, bool setIconColumn, EventHandler tapped)
        {
            var button = new PancakeView
            {
                BackgroundColor = Color.FromHex("#FCAF14"),
                BorderColor = Color.FromHex("#E09500"),
                BorderThickness = 1,
                CornerRadius = new CornerRadius(6),
                HasShadow = true,
                Margin = new Thickness(5),
                HeightRequest = 60
            };
            // These attached properties only take effect once the caller adds the button to a grid
            // that has at least column + 1 columns.
            Grid.SetRow(button, 0);
            Grid.SetColumn(button, column);

            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            // Binding to "." sets the parameter to the button's inherited BindingContext, so the
            // tapped handler can read it from TappedEventArgs.Parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            button.GestureRecognizers.Add(tap);

            var contentGrid = new Grid();
            // Two auto-sized rows hold the icon in row 0 and the text in row 1.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var image = new Image
            {
                Source = icon,
                HeightRequest = 25,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 5, 0, 0)
            };
            Grid.SetRow(image, 0);
            if (setIconColumn)
                Grid.SetColumn(image, 0);
            contentGrid.Children.Add(image);

            var label = new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                TextColor = Color.Black,
                FontFamily = (string)Application.Current.Resources["FontNormalBold"]
            };
            Grid.SetRow(label, 1);
            contentGrid.Children.Add(label);

            button.Content = contentGrid;
            return button;
        }

        private CustomListView CreateList(string itemsPath)
        {
            var list = new CustomListView();
            // itemsPath is resolved against the list's BindingContext, which it inherits from the
            // page.
            list.SetBinding(ListView.ItemsSourceProperty, itemsPath);
            list.BackgroundColor = Color.FromHex("#FAF3F6");
            list.HasUnevenRows = true;
            // All lists share one handler, so it must tell lists apart by the sender or the tapped
            // item.
            list.ItemTapped += Handle_ItemTapped;
            list.Footer = "";
            return list;
        }
    }
}
