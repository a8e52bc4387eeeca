/*
 * Builds the page in code. The page resources hold a rounded box style and per-platform font
 * names, and the Shell title view shows an icon and a heading. Six day tabs each get a ListView,
 * which AddDiaSemana creates and returns for the fields.
 */
using SelbeMex.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class HorariosPage : TabbedPage, INotifyPropertyChanged
    {
        private HorariosPage MyTabPage;
        private ListView ListDiaSemana2;
        private ListView ListDiaSemana3;
        private ListView ListDiaSemana4;
        private ListView ListDiaSemana5;
        private ListView ListDiaSemana6;
        private ListView ListDiaSemana7;

        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();

            var grayLine = new Style(typeof(BoxView));
            grayLine.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#ffc042") });
            grayLine.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 80d });
            grayLine.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 80d });
            grayLine.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5) });
            grayLine.Setters.Add(new Setter { Property = BoxView.CornerRadiusProperty, Value = new CornerRadius(25) });
            grayLine.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            resources.Add("GrayLine", grayLine);

            var boldFont = new OnPlatform<string>();
            boldFont.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "ZalmeNix.ttf#ZalmeNix" });
            boldFont.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "ZalmeNix" });
            resources.Add("BoldFont", boldFont);

            var normalFont = new OnPlatform<string>();
            normalFont.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "FTN45.ttf#FTN45" });
            normalFont.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "FTN45" });
            resources.Add("NormalFont", normalFont);

            Resources = resources;

            var titleGrid = new Grid();
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var titleImage = new Image { Source = "circle16" };
            Grid.SetColumn(titleImage, 0);
            titleGrid.Children.Add(titleImage);

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "HORÁRIO SEMANAL",
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            Grid.SetColumn(titleLabel, 1);
            titleGrid.Children.Add(titleLabel);

            Shell.SetTitleView(this, titleGrid);

            MyTabPage = this;
            ListDiaSemana2 = AddDiaSemana("Seg", new HorarioCellTemplate().LoadDataTemplate);
            ListDiaSemana3 = AddDiaSemana("Ter", new HorarioCellTemplate().LoadDataTemplate);
            ListDiaSemana4 = AddDiaSemana("Qua", new HorarioCellTemplate().LoadDataTemplate);
            ListDiaSemana5 = AddDiaSemana("Qui", new HorarioCellTemplate().LoadDataTemplate);
            ListDiaSemana6 = AddDiaSemana("Sex", new HorarioCellTemplate().LoadDataTemplate);
            ListDiaSemana7 = AddDiaSemana("Sab", new HorarioCellTemplate().LoadDataTemplate);
        }

        private ListView AddDiaSemana(string title, Func<object> loadTemplate)
        {
            var list = new ListView
            {
                RowHeight = 110,
                SeparatorColor = Color.Gray,
                ItemTemplate = new DataTemplate(loadTemplate)
            };
            // Each call appends one tab, so the call order sets the tab order, with Seg first.
            Children.Add(new ContentPage { Title = title, Content = list });
            return list;
        }

    }
}
