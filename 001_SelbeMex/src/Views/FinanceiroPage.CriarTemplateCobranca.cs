/*
 * Builds, in code, the list cell for one finance charge. The cell has three parts: a notice shown
 * when there are no charges, a one-row summary, and a detail grid with the value breakdown and the
 * payment slip line. CriarTemplateCobranca returns a DataTemplate whose factory builds a fresh
 * ViewCell for each item. Every visual rule hangs off binding paths on that item, such as IsEmpty,
 * IsNotEmpty, IsVisible, CodStatus, Vencido, LinhaDigitavel and TipoServico, through DataTriggers
 * made by Gatilho. The static helpers build repeated headers and currency labels, place views in
 * grid cells and resolve platform font sizes, sharing only the two color constants.
 */
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Util;
using SelbeMex.ViewModels;
using Plugin.Clipboard;
using Plugin.Clipboard.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class FinanceiroPage : TabbedPage
    {
        /// <summary>
        /// Dark title color, used as the header background and for the due date and final value
        /// text.
        /// </summary>
        static readonly Color CorTitulo = Color.FromHex("#333F4F");
        /// <summary>
        /// Color applied to the sign span of every header built by CriarCabecalho, whether fixed,
        /// as in (+), or bound, as in Sinal.
        /// </summary>
        static readonly Color CorSinal = Color.FromHex("#00DDFF");

        public FinanceiroPage(bool current = true)
        {
            // Loads the XAML-declared part of this partial page before the title is set.
            InitializeComponent();
            this.Title = "Financeiro";
        }

        /// <summary>
        /// Returns a template rather than a cell, so each list item gets its own view tree. The
        /// factory lambda runs for every cell the list creates, and all data comes from bindings
        /// against that cell's BindingContext.
        /// </summary>
        DataTemplate CriarTemplateCobranca()
        {
            return new DataTemplate(() =>
            {
                var conteudo = new StackLayout();

                // Aviso quando não há cobranças
                var semCobrancas = new StackLayout();
                // The notice and the summary follow two separate bound flags, IsEmpty and
                // IsNotEmpty. The item must keep them opposite, or both or neither will show.
                semCobrancas.SetBinding(VisualElement.IsVisibleProperty, "IsEmpty");
                var aviso = new Label
                {
                    Text = "Não há cobranças a vencer no momento",
                    TextColor = Color.Black,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = Tamanho(NamedSize.Default),
                    VerticalOptions = LayoutOptions.Center
                };
                aviso.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
                semCobrancas.Children.Add(aviso);
                conteudo.Children.Add(semCobrancas);

                // Resumo da cobrança
                var resumo = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(16)
                };
                resumo.SetBinding(VisualElement.IsVisibleProperty, "IsNotEmpty");

                var gradeResumo = new Grid();
                gradeResumo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                gradeResumo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                gradeResumo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Two 1-star columns plus a 0.2-star column make 2.2 stars in total, so the type
                // and the due date get about 45% of the width each and the icon about 9%.
                gradeResumo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });

                var tipoServico = new Label
                {
                    TextColor = Color.Gray,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = Tamanho(NamedSize.Default),
                    VerticalOptions = LayoutOptions.Center
                };
                tipoServico.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
                // The service type goes through a bound Span inside FormattedText rather than
                // Label.Text. The span sets no color or font of its own.
                var spanTipoServico = new Span();
                spanTipoServico.SetBinding(Span.TextProperty, "TipoServico");
                var textoTipoServico = new FormattedString();
                textoTipoServico.Spans.Add(spanTipoServico);
                tipoServico.FormattedText = textoTipoServico;
                Posicionar(gradeResumo, tipoServico, 0, 0);

                var vencimento = new Label
                {
                    TextColor = CorTitulo,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // Formats the bound due date as day/month/year with a four-digit year.
                vencimento.SetBinding(Label.TextProperty, new Binding("DtVencimento", stringFormat: "{0:dd/MM/yyyy}"));
                vencimento.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
                Posicionar(gradeResumo, vencimento, 0, 1);

                var icone = new Image
                {
                    Source = ImageSource.FromFile("warning32.png"),
                    HorizontalOptions = LayoutOptions.End
                };
                // The icon starts as the warning image. Triggers switch it to the success image
                // for codes 302, 304 and 310, and to the negative image when Vencido is true. A
                // trigger's setter is undone once its condition stops matching, which brings back
                // the warning image.
                icone.Triggers.Add(Gatilho(typeof(Image), "CodStatus", "302", Image.SourceProperty, ImageSource.FromFile("success32.png")));
                icone.Triggers.Add(Gatilho(typeof(Image), "CodStatus", "304", Image.SourceProperty, ImageSource.FromFile("success32.png")));
                icone.Triggers.Add(Gatilho(typeof(Image), "Vencido", "true", Image.SourceProperty, ImageSource.FromFile("negative.png")));
                icone.Triggers.Add(Gatilho(typeof(Image), "CodStatus", "310", Image.SourceProperty, ImageSource.FromFile("success32.png")));
                Posicionar(gradeResumo, icone, 0, 2);

                resumo.Children.Add(gradeResumo);
                conteudo.Children.Add(resumo);

                // Detalhes da cobrança
                var detalhes = new StackLayout
                {
                    BackgroundColor = Color.LightGray,
                    Padding = new Thickness(10),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // The detail block follows the item's own IsVisible property. Expanding or
                // collapsing a charge therefore depends on the item changing that value and
                // raising property-change notification.
                detalhes.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");

                var grade = new Grid();
                // Fourteen rows, indexed 0 to 13 by the placement calls below. Row 2 is a fixed
                // 2-unit strip for the status bar and row 12 a 1-unit strip for the separator;
                // every other row sizes to its content. Inserting a row here shifts every later
                // index.
                foreach (var altura in new[]
                {
                    GridLength.Auto, GridLength.Auto, new GridLength(2), GridLength.Auto,
                    GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto,
                    GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto,
                    new GridLength(1), GridLength.Auto
                })
                {
                    grade.RowDefinitions.Add(new RowDefinition { Height = altura });
                }
                // Captions in column 0 get 60% of the width and values in column 1 get 40%.
                // PosicionarLinha spans both columns.
                grade.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.6, GridUnitType.Star) });
                grade.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.4, GridUnitType.Star) });

                var rotuloCompetencia = new Label
                {
                    Text = "Competência",
                    FontSize = Tamanho(NamedSize.Micro),
                    HorizontalTextAlignment = TextAlignment.Start
                };
                Posicionar(grade, rotuloCompetencia, 0, 0);

                var competencia = new Label
                {
                    FontSize = Tamanho(NamedSize.Default),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.End
                };
                // Shows the competence period as month/year only.
                competencia.SetBinding(Label.TextProperty, new Binding("DtCompetencia", stringFormat: "{0:MM/yyyy}"));
                competencia.SetDynamicResource(Label.FontFamilyProperty, "FontNormal");
                Posicionar(grade, competencia, 0, 1);

                var rotuloSituacao = new Label
                {
                    Text = "Situação",
                    FontSize = Tamanho(NamedSize.Micro),
                    HorizontalTextAlignment = TextAlignment.Start
                };
                Posicionar(grade, rotuloSituacao, 1, 0);

                var situacao = new Label
                {
                    FontSize = Tamanho(NamedSize.Micro),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.End
                };
                situacao.SetBinding(Label.TextProperty, "Status");
                Posicionar(grade, situacao, 1, 1);

                // The status bar defaults to red. It turns green for codes 302, 304 and 310 and
                // gold for 301; any other code leaves it red.
                var faixaStatus = new BoxView { BackgroundColor = Color.Red };
                faixaStatus.Triggers.Add(Gatilho(typeof(BoxView), "CodStatus", "302", VisualElement.BackgroundColorProperty, Color.Green));
                faixaStatus.Triggers.Add(Gatilho(typeof(BoxView), "CodStatus", "304", VisualElement.BackgroundColorProperty, Color.Green));
                faixaStatus.Triggers.Add(Gatilho(typeof(BoxView), "CodStatus", "310", VisualElement.BackgroundColorProperty, Color.Green));
                faixaStatus.Triggers.Add(Gatilho(typeof(BoxView), "CodStatus", "301", VisualElement.BackgroundColorProperty, Color.Gold));
                PosicionarLinha(grade, faixaStatus, 2);

                var curso = new Label
                {
                    FontSize = Tamanho(NamedSize.Medium),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                curso.SetBinding(Label.TextProperty, "Curso");
                curso.SetDynamicResource(Label.FontFamilyProperty, "FontNormal");
                // Hides the course name when TipoServico equals "ACORDO FINANCEIRO" exactly, as a
                // string compare.
                curso.Triggers.Add(Gatilho(typeof(Label), "TipoServico", "ACORDO FINANCEIRO", VisualElement.IsVisibleProperty, false));
                PosicionarLinha(grade, curso, 3);

                // Value breakdown from rows 4 to 11: each header sits in one row and its currency
                // value in the next.
                PosicionarLinha(grade, CriarCabecalho(new Span { Text = "(+)" }, "Valor Principal", true), 4);
                PosicionarLinha(grade, CriarValor("ValorOriginal"), 5);

                // Unlike the fixed (+), (-) and (=) signs, the recalculation header takes its sign
                // text from the item's Sinal property.
                var sinalRecalculo = new Span();
                sinalRecalculo.SetBinding(Span.TextProperty, "Sinal");
                // Passing true puts the white color on the whole label for the first two headers.
                // The last two pass false, so only their title span is set to white.
                PosicionarLinha(grade, CriarCabecalho(sinalRecalculo, "Valor Recálculo", true), 6);
                PosicionarLinha(grade, CriarValor("ValorRecalculo"), 7);

                PosicionarLinha(grade, CriarCabecalho(new Span { Text = "(-)" }, "Bolsa / Convênios", false), 8);
                PosicionarLinha(grade, CriarValor("ValorGratuidade"), 9);

                PosicionarLinha(grade, CriarCabecalho(new Span { Text = "(=)" }, "Valor Final", false), 10);

                var valorFinal = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = Tamanho(NamedSize.Large),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = CorTitulo
                };
                // Uses the same " {0:C2}" format as CriarValor but in larger, title-colored text.
                // For example, 1234.5 under a pt-BR culture shows " R$ 1.234,50".
                valorFinal.SetBinding(Label.TextProperty, new Binding("ValorFinal", stringFormat: " {0:C2}"));
                valorFinal.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
                PosicionarLinha(grade, valorFinal, 11);

                var separador = new BoxView { BackgroundColor = Color.Gray };
                // The thin separator above the payment slip section disappears for code 302.
                separador.Triggers.Add(Gatilho(typeof(BoxView), "CodStatus", "302", VisualElement.IsVisibleProperty, false));
                PosicionarLinha(grade, separador, 12);

                // Linha digitável do boleto
                var boleto = new StackLayout();
                // For code 302 the whole payment slip block is hidden. Its children also carry 302
                // triggers of their own.
                boleto.Triggers.Add(Gatilho(typeof(StackLayout), "CodStatus", "302", VisualElement.IsVisibleProperty, false));

                var rotuloLinha = new Label
                {
                    Text = "Linha digitável",
                    FontSize = Tamanho(NamedSize.Micro)
                };
                // The "Linha digitável" caption is hidden for codes 302 and 303.
                rotuloLinha.Triggers.Add(Gatilho(typeof(Label), "CodStatus", "302", VisualElement.IsVisibleProperty, false));
                rotuloLinha.Triggers.Add(Gatilho(typeof(Label), "CodStatus", "303", VisualElement.IsVisibleProperty, false));
                boleto.Children.Add(rotuloLinha);

                var linhaDigitavel = new Label { FontSize = Tamanho(NamedSize.Default) };
                linhaDigitavel.SetBinding(Label.TextProperty, "LinhaDigitavel");
                linhaDigitavel.SetDynamicResource(Label.FontFamilyProperty, "FontNormal");
                linhaDigitavel.Triggers.Add(Gatilho(typeof(Label), "CodStatus", "302", VisualElement.IsVisibleProperty, false));
                // For 303 the line stays visible in Medium font, while its caption, the copy label
                // and the button are hidden. For 304 the line itself is hidden.
                linhaDigitavel.Triggers.Add(Gatilho(typeof(Label), "CodStatus", "303", Label.FontSizeProperty, Tamanho(NamedSize.Medium)));
                linhaDigitavel.Triggers.Add(Gatilho(typeof(Label), "CodStatus", "304", VisualElement.IsVisibleProperty, false));
                boleto.Children.Add(linhaDigitavel);

                var gradeCopiar = new Grid();
                // The fixed 50-unit row matches the 50×50 button below. Its BorderRadius of 25 is
                // half that size, which rounds the button into a circle.
                gradeCopiar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                gradeCopiar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.7, GridUnitType.Star) });
                gradeCopiar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) });

                var rotuloCopiar = new Label
                {
                    Text = "Copiar linha digitável",
                    FontSize = Tamanho(NamedSize.Medium),
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                rotuloCopiar.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
                rotuloCopiar.Triggers.Add(Gatilho(typeof(Label), "CodStatus", "302", VisualElement.IsVisibleProperty, false));
                rotuloCopiar.Triggers.Add(Gatilho(typeof(Label), "CodStatus", "303", VisualElement.IsVisibleProperty, false));
                // For 304 the caption reads "Em Acordo Financeiro" instead of a copy prompt, and
                // the button is hidden. An empty LinhaDigitavel replaces the text with "Boleto não
                // disponível."; both of these triggers set Text.
                rotuloCopiar.Triggers.Add(Gatilho(typeof(Label), "CodStatus", "304", Label.TextProperty, "Em Acordo Financeiro"));
                rotuloCopiar.Triggers.Add(Gatilho(typeof(Label), "LinhaDigitavel", "", Label.TextProperty, "Boleto não disponível."));
                Posicionar(gradeCopiar, rotuloCopiar, 0, 0);

                var copiar = new Button
                {
                    Image = "clipboard.png",
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Gray,
                    BorderWidth = 1,
                    WidthRequest = 50,
                    HeightRequest = 50,
                    BorderRadius = 25
                };
                // Every cell's button gets the page's CopiarLinhaDigitavel handler. The sender is
                // that button, and its BindingContext is the item the cell shows.
                copiar.Clicked += CopiarLinhaDigitavel;
                copiar.Triggers.Add(Gatilho(typeof(Button), "CodStatus", "302", VisualElement.IsVisibleProperty, false));
                copiar.Triggers.Add(Gatilho(typeof(Button), "CodStatus", "303", VisualElement.IsVisibleProperty, false));
                copiar.Triggers.Add(Gatilho(typeof(Button), "CodStatus", "304", VisualElement.IsVisibleProperty, false));
                // An empty line disables the button instead of hiding it. The button is hidden
                // outright for codes 302, 303 and 304.
                copiar.Triggers.Add(Gatilho(typeof(Button), "LinhaDigitavel", "", VisualElement.IsEnabledProperty, false));
                Posicionar(gradeCopiar, copiar, 0, 1);

                boleto.Children.Add(gradeCopiar);
                PosicionarLinha(grade, boleto, 13);

                detalhes.Children.Add(grade);
                conteudo.Children.Add(detalhes);

                // The root stack becomes the cell's view. Bindings inside it resolve against the
                // item the list assigns as the cell's BindingContext.
                return new ViewCell { View = conteudo };
            });
        }

        /// <summary>
        /// Builds a header label whose formatted text is the sign span, a space and the title. The
        /// caller's span is modified and becomes owned by this label's FormattedString, so a Span
        /// instance should not be passed to two headers. With the flag true, the label's TextColor
        /// is white and the uncolored space and title spans use it. With the flag false, the label
        /// keeps its default color and only the title span is set to white.
        /// </summary>
        static Label CriarCabecalho(Span sinal, string titulo, bool textoBrancoNoRotulo)
        {
            var cabecalho = new Label
            {
                BackgroundColor = CorTitulo,
                FontAttributes = FontAttributes.Bold,
                FontSize = Tamanho(NamedSize.Medium),
                HorizontalTextAlignment = TextAlignment.Center
            };
            cabecalho.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
            if (textoBrancoNoRotulo)
                cabecalho.TextColor = Color.White;

            // Overrides any color the caller gave the sign span.
            sinal.TextColor = CorSinal;
            var spanTitulo = new Span { Text = titulo };
            if (!textoBrancoNoRotulo)
                spanTitulo.TextColor = Color.White;

            var texto = new FormattedString();
            texto.Spans.Add(sinal);
            texto.Spans.Add(new Span { Text = " " });
            texto.Spans.Add(spanTitulo);
            cabecalho.FormattedText = texto;
            return cabecalho;
        }

        /// <summary>
        /// Creates a bold, centered currency label bound to the given path on the item. The "
        /// {0:C2}" format adds a leading space and two decimals, with the current culture's
        /// currency symbol.
        /// </summary>
        static Label CriarValor(string caminho)
        {
            var valor = new Label
            {
                FontSize = Tamanho(NamedSize.Medium),
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            };
            valor.SetBinding(Label.TextProperty, new Binding(caminho, stringFormat: " {0:C2}"));
            valor.SetDynamicResource(Label.FontFamilyProperty, "FontNormal");
            return valor;
        }

        /// <summary>
        /// Builds a DataTrigger for views of type alvo that fires when the value at path caminho on
        /// the binding context equals valor. Its single setter applies novoValor to the property
        /// and is reverted when the match ends. Callers pass values as strings, such as "302",
        /// "true" or "".
        /// </summary>
        static DataTrigger Gatilho(Type alvo, string caminho, string valor, BindableProperty propriedade, object novoValor)
        {
            var gatilho = new DataTrigger(alvo)
            {
                Binding = new Binding(caminho),
                Value = valor
            };
            gatilho.Setters.Add(new Setter { Property = propriedade, Value = novoValor });
            return gatilho;
        }

        /// <summary>
        /// Sets the attached Row and Column values on the view, then adds it to the grid.
        /// </summary>
        static void Posicionar(Grid grade, View view, int linha, int coluna)
        {
            Grid.SetRow(view, linha);
            Grid.SetColumn(view, coluna);
            grade.Children.Add(view);
        }

        /// <summary>
        /// Places a view across a whole row by spanning two columns, which fits the two-column
        /// detail grid.
        /// </summary>
        static void PosicionarLinha(Grid grade, View view, int linha)
        {
            Grid.SetRow(view, linha);
            Grid.SetColumnSpan(view, 2);
            grade.Children.Add(view);
        }

        /// <summary>
        /// Asks the platform for its named font size for a Label, so text sizes follow the device.
        /// The due date is the exception and uses a fixed 14.
        /// </summary>
        static double Tamanho(NamedSize tamanho)
        {
            return Device.GetNamedSize(tamanho, typeof(Label));
        }
    }
}
