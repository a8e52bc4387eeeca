/*
 * Builds the financial page in code: a title bar with an icon and bold label, then three tabs for
 * overdue, upcoming and settled charges. Each tab holds a list bound to its own view model
 * property and a loading spinner bound to IsLoading. Both resolve against the FinanceiroViewModel
 * set as the page's BindingContext.
 */
using SelbeMex.Models;
using SelbeMex.Util;
using SelbeMex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class FinanceiroPage : TabbedPage
    {
        private static readonly Color ListBackgroundColor = Color.FromRgb(250, 243, 246);
        private static readonly Color LoadingColor = Color.FromRgb(5, 44, 91);
        private CustomListView lvRegistrosVencidos, lvRegistrosVencer, lvRegistrosLiquidado;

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

            lvRegistrosVencidos = CreateList("FinanceiroListVencido", new DataTemplate(new CobrancaCellTemplate { root = this }.LoadDataTemplate));
            Children.Add(CreateTab("VENCIDO", "emo_vencido", lvRegistrosVencidos));

            lvRegistrosVencer = CreateList("FinanceiroListVencer", new DataTemplate(new CobrancaCellTemplate { root = this }.LoadDataTemplate));
            Children.Add(CreateTab("A VENCER", "emo_vencer", lvRegistrosVencer));

            lvRegistrosLiquidado = CreateList("FinanceiroListLiquidado", new DataTemplate(new CobrancaCellTemplate { root = this }.LoadDataTemplate));
            Children.Add(CreateTab("LIQUIDADAS", "emo_liquidado", lvRegistrosLiquidado));
        }

        private CustomListView CreateList(string itemsPath, DataTemplate itemTemplate)
        {
            var listView = new CustomListView
            {
                BackgroundColor = ListBackgroundColor,
                HasUnevenRows = true,
                Footer = "",
                ItemTemplate = itemTemplate
            };
            // The path resolves against the BindingContext the tab inherits from this page, so
            // each list reads a different view model collection.
            listView.SetBinding(ListView.ItemsSourceProperty, itemsPath);
            listView.ItemTapped += Handle_ItemTapped;
            return listView;
        }

        private static ContentPage CreateTab(string title, string icon, CustomListView listView)
        {
            var loading = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Color = LoadingColor
            };
            loading.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            // Binding both IsRunning and IsVisible to IsLoading hides the spinner completely when
            // nothing is loading.
            loading.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

            var content = new Grid();
            content.Children.Add(listView);
            // The list and spinner share the grid's single cell; the spinner is added second, so
            // it draws over the list.
            content.Children.Add(loading);

            return new ContentPage
            {
                Title = title,
                IconImageSource = icon,
                Content = content
            };
        }
    }
}
