/*
 * A StackLayout that builds all of its children in the constructor from AccordionSource items,
 * keeping list order.
 */
using System.Collections.Generic;
using SelbeMex.Models;
using Xamarin.Forms;

namespace SelbeMex.ViewModels
{
    /// <summary>
    /// Um cabeçalho por item; tocar no cabeçalho mostra ou esconde o conteúdo do item.
    /// </summary>
    public class AccordionViewModel : StackLayout
    {
        public AccordionViewModel(List<AccordionSource> fontes)
        {
            // A null list gives an empty stack instead of an exception.
            foreach (var fonte in fontes ?? new List<AccordionSource>())
            {
                var conteudo = new ContentView { Content = fonte.ContentItems, IsVisible = false };
                var cabecalho = new Button
                {
                    Text = fonte.HeaderText,
                    TextColor = fonte.HeaderTextColor,
                    BackgroundColor = fonte.HeaderBackGroundColor
                };
                // The lambda captures this iteration's conteudo, so each button toggles only its
                // own panel, and several panels can be open at once.
                cabecalho.Clicked += (s, e) => conteudo.IsVisible = !conteudo.IsVisible;

                Children.Add(cabecalho);
                Children.Add(conteudo);
            }
        }
    }
}
