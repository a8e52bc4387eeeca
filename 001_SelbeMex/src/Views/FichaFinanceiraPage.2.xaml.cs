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
        public FichaFinanceiraPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var titleGrid = new Grid();
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var titleImage = new Image { Source = "circle16" };
            Grid.SetColumn(titleImage, 0);
            titleGrid.Children.Add(titleImage);

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "FINANCEIRO",
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            Grid.SetColumn(titleLabel, 1);
            titleGrid.Children.Add(titleLabel);

            Shell.SetTitleView(this, titleGrid);
            BindingContext = new FinanceiroViewModel();

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerStack = new StackLayout();
            Grid.SetRow(headerStack, 0);

            var buttonsGrid = new Grid();
            buttonsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) });

            btnVencido = CreateTabButton(0, "sad", "Vencidos", true, TapGestureRecognizer_Vencido);
            btnVencer = CreateTabButton(1, "wink", "À vencer", false, TapGestureRecognizer_Vencer);
            btnLiquidado = CreateTabButton(2, "happy", "Liquidadas", true, TapGestureRecognizer_Liquidado);

            buttonsGrid.Children.Add(btnVencido);
            buttonsGrid.Children.Add(btnVencer);
            buttonsGrid.Children.Add(btnLiquidado);

            headerStack.Children.Add(buttonsGrid);
            mainGrid.Children.Add(headerStack);

            var listsGrid = new Grid();
            Grid.SetRow(listsGrid, 1);

            lvRegistrosVencidos = CreateList("FinanceiroListVencido");
            var vencidoTemplate = new DataTemplate();
            var vencidoLoader = new az();
            vencidoLoader.parentValues = new object[] { vencidoTemplate, lvRegistrosVencidos, listsGrid, mainGrid, this };
            vencidoLoader.root = this;
            ((IDataTemplate)vencidoTemplate).LoadTemplate = vencidoLoader.LoadDataTemplate;
            lvRegistrosVencidos.ItemTemplate = vencidoTemplate;
            listsGrid.Children.Add(lvRegistrosVencidos);

            lvRegistrosVencer = CreateList("FinanceiroListVencer");
            var vencerTemplate = new DataTemplate();
            var vencerLoader = new ba();
            vencerLoader.parentValues = new object[] { vencerTemplate, lvRegistrosVencer, listsGrid, mainGrid, this };
            vencerLoader.root = this;
            ((IDataTemplate)vencerTemplate).LoadTemplate = vencerLoader.LoadDataTemplate;
            lvRegistrosVencer.ItemTemplate = vencerTemplate;
            listsGrid.Children.Add(lvRegistrosVencer);

            lvRegistrosLiquidado = CreateList("FinanceiroListLiquidado");
            var liquidadoTemplate = new DataTemplate();
            var liquidadoLoader = new bb();
            liquidadoLoader.parentValues = new object[] { liquidadoTemplate, lvRegistrosLiquidado, listsGrid, mainGrid, this };
            liquidadoLoader.root = this;
            ((IDataTemplate)liquidadoTemplate).LoadTemplate = liquidadoLoader.LoadDataTemplate;
            lvRegistrosLiquidado.ItemTemplate = liquidadoTemplate;
            listsGrid.Children.Add(lvRegistrosLiquidado);

            var loadingIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Color = Color.FromHex("#052C5B")
            };
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
            listsGrid.Children.Add(loadingIndicator);

            mainGrid.Children.Add(listsGrid);
            Content = mainGrid;
        }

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
            Grid.SetRow(button, 0);
            Grid.SetColumn(button, column);

            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            // Binds the command parameter to the button's own binding context, which it inherits
            // from the page's view model.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            button.GestureRecognizers.Add(tap);

            var contentGrid = new Grid();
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
            // contentGrid defines rows only, so column 0 is also the default; setIconColumn
            // changes nothing in the layout.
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
            // itemsPath names a view model property; the binding resolves against the
            // FinanceiroViewModel set as BindingContext in InitializeComponent.
            list.SetBinding(ListView.ItemsSourceProperty, itemsPath);
            list.BackgroundColor = Color.FromHex("#FAF3F6");
            list.HasUnevenRows = true;
            list.ItemTapped += Handle_ItemTapped;
            // An empty footer is still set as the list's Footer, which is different from leaving
            // it null.
            list.Footer = "";
            return list;
        }

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Ignores taps while the page is busy, so a second tap cannot push another detail page
            // on top.
            if (IsBusy)
                return;

            // display selects which list's SelectedItem is opened; it is set only by the three tab
            // handlers, so until a tab is tapped no case matches and tapping an entry does
            // nothing.
            switch (display)
            {
                case 1:
                    // Reads SelectedItem from the list for the current tab rather than e.Item, so
                    // the tapped entry must belong to the visible list.
                    await Navigation.PushAsync(new FichaFinanceiraDetailsPage((Financeiro)lvRegistrosVencidos.SelectedItem));
                    break;
                case 2:
                    await Navigation.PushAsync(new FichaFinanceiraDetailsPage((Financeiro)lvRegistrosVencer.SelectedItem));
                    break;
                case 3:
                    await Navigation.PushAsync(new FichaFinanceiraDetailsPage((Financeiro)lvRegistrosLiquidado.SelectedItem));
                    break;
            }
        }

        void TapGestureRecognizer_Vencido(object sender, System.EventArgs e)
        {
            // Only one list is visible at a time; each tab handler sets all three lists and all
            // three button colours so no state is left over from the previous tab.
            lvRegistrosVencidos.IsVisible = true;
            lvRegistrosVencer.IsVisible = false;
            lvRegistrosLiquidado.IsVisible = false;

            btnVencido.BackgroundColor = Constantes.Yellow;
            btnVencer.BackgroundColor = Constants.YellowPrimaryColor;
            btnLiquidado.BackgroundColor = Constants.YellowPrimaryColor;

            // Values 1, 2 and 3 must match the cases in Handle_ItemTapped.
            display = 1;
        }

        void TapGestureRecognizer_Vencer(object sender, System.EventArgs e)
        {
            lvRegistrosVencidos.IsVisible = false;
            lvRegistrosVencer.IsVisible = true;
            lvRegistrosLiquidado.IsVisible = false;

            btnVencido.BackgroundColor = Constants.YellowPrimaryColor;
            btnVencer.BackgroundColor = Constantes.Yellow;
            btnLiquidado.BackgroundColor = Constants.YellowPrimaryColor;

            display = 2;
        }

        void TapGestureRecognizer_Liquidado(object sender, System.EventArgs e)
        {
            lvRegistrosVencidos.IsVisible = false;
            lvRegistrosVencer.IsVisible = false;
            lvRegistrosLiquidado.IsVisible = true;

            btnVencido.BackgroundColor = Constants.YellowPrimaryColor;
            btnVencer.BackgroundColor = Constants.YellowPrimaryColor;
            btnLiquidado.BackgroundColor = Constantes.Yellow;

            display = 3;
        }
    }
}
