/*
 * Hands out a randomly chosen, hard-coded set of three toolbar entries for the same three
 * destinations: debt renegotiation, credit payment and duplicate bank slips. A lazily created
 * shared instance is reached through Instance, and each GetIcons call rolls a number from the
 * instance's Random to pick one of five variants. The variants differ in gradient colours, text
 * colour and the Position values assigned to each entry. Every call builds new Toolbar objects, so
 * callers can change the returned list without affecting later results.
 */
using SelbeMex.Models;
using SelbeMex.Util;
using System;
using System.Collections.Generic;

namespace SelbeMex.Services
{
    /// <summary>
    /// Keeps only one piece of per-instance state, the Random used to pick a variant; everything
    /// returned is built fresh from literals.
    /// </summary>
    public class MockToolbarService
    {
        /// <summary>
        /// Being public, this lets code create instances apart from Instance, and each one gets its
        /// own Random.
        /// </summary>
        public MockToolbarService()
        {
        }

        /// <summary>
        /// Null until Instance is first read, then kept for the life of the process.
        /// </summary>
        private static MockToolbarService _instance;

        /// <summary>
        /// Builds the instance on first access and returns that same object on every later access.
        /// </summary>
        public static MockToolbarService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MockToolbarService();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Seeded when the instance is constructed; sharing it across calls lets successive
        /// GetIcons calls land on different variants.
        /// </summary>
        Random random = new Random();
        /// <summary>
        /// Returns three entries in every variant, each with a title, icon name, target page
        /// constant, gradient start and end colours, text colour and Position.
        /// </summary>
        public List<Toolbar> GetIcons()
        {
            // Next(1, 6) excludes its upper bound, so the roll is 1 to 5 and each value is equally
            // likely: 1 to 4 hit the numbered cases and 5 falls through to default.
            switch(random.Next(1, 6))
            {
                case 1:
                    // In this variant the list order matches Position: renegotiation 0, credit 1,
                    // slips 2.
                    return new List<Toolbar>()
                    {
                        new Toolbar()
                        {
                            Title = "Renegocie suas dívidas",
                            Icon = "wallet",
                            Page = Constants.SSO_PORTAL_NEGOCIACAO,
                            ColorStart = "#17b2a0",
                            ColorEnd = "#158e80",
                            TextColor = "#FFFFFF",
                            Position = 0
                        },
                        new Toolbar()
                        {
                            Title = "Pagamento em crédito",
                            Icon= "credit",
                            Page = Constants.SSO_PLATAFORMA_PAGAMENTOS,
                            ColorStart = "#ffbf00",
                            ColorEnd = "#ffda23",
                            TextColor = "#000000",
                            Position = 1
                        },
                        new Toolbar()
                        {
                            Title = "2ª via Boletos",
                            Icon = "scan",
                            Page = Constants.INTERNAL_FINANCEIRO,
                            ColorStart = "#02293d",
                            ColorEnd = "#0d3b51",
                            TextColor = "#FFFFFF",
                            Position = 2
                        }
                    };
                // Here list order and Position disagree: credit is listed second but has Position
                // 0, and renegotiation has 1. Anything that depends on display order must sort by
                // Position rather than rely on list index.
                case 2:
                    return new List<Toolbar>()
                    {
                        new Toolbar()
                        {
                            Title = "Renegocie suas dívidas",
                            Icon = "wallet",
                            Page = Constants.SSO_PORTAL_NEGOCIACAO,
                            ColorStart = "#e5b300",
                            ColorEnd = "#f4c61f",
                            TextColor = "#FFFFFF",
                            Position = 1
                        },
                        new Toolbar()
                        {
                            Title = "Pagamento em crédito",
                            Icon = "credit",
                            Page = Constants.SSO_PLATAFORMA_PAGAMENTOS,
                            ColorStart = "#90ff00",
                            ColorEnd = "#bbff00",
                            TextColor = "#000000",
                            Position = 0
                        },
                        new Toolbar()
                        {
                            Title = "2ª via Boletos",
                            Icon = "scan",
                            Page = Constants.INTERNAL_FINANCEIRO,
                            ColorStart = "#00d8ff",
                            ColorEnd = "#00b6ff",
                            TextColor = "#FFFFFF",
                            Position = 2
                        }
                    };
                // Slips come second in the list with Position 0, renegotiation first with Position
                // 1, and credit last with 2, so list index and Position differ again.
                case 3:
                    return new List<Toolbar>()
                    {
                        new Toolbar()
                        {
                            Title = "Renegocie suas dívidas",
                            Icon = "wallet",
                            Page = Constants.SSO_PORTAL_NEGOCIACAO,
                            ColorStart = "#0d6468",
                            ColorEnd = "#0f7075",
                            TextColor = "#FFFFFF",
                            Position = 1
                        },
                        new Toolbar()
                        {
                            Title = "2ª via Boletos",
                            Icon = "scan",
                            Page = Constants.INTERNAL_FINANCEIRO,
                            ColorStart = "#361a6b",
                            ColorEnd = "#3c1d75",
                            TextColor = "#FFFFFF",
                            Position = 0
                        },
                        new Toolbar()
                        {
                            Title = "Pagamento em crédito",
                            Icon = "credit",
                            Page = Constants.SSO_PLATAFORMA_PAGAMENTOS,
                            ColorStart = "#0c6012",
                            ColorEnd = "#1a6b20",
                            TextColor = "#FFFFFF",
                            Position = 2
                        }
                    };
                // Positions follow list order here, with slips ahead of credit; the credit entry
                // uses white text on red.
                case 4:
                    return new List<Toolbar>()
                    {
                        new Toolbar()
                        {
                            Title = "Renegocie suas dívidas",
                            Icon = "wallet",
                            Page = Constants.SSO_PORTAL_NEGOCIACAO,
                            ColorStart = "#0bbfb3",
                            ColorEnd = "#09a59b",
                            TextColor = "#FFFFFF",
                            Position = 0
                        },
                        new Toolbar()
                        {
                            Title = "2ª via Boletos",
                            Icon = "scan",
                            Page = Constants.INTERNAL_FINANCEIRO,
                            ColorStart = "#b8ea15",
                            ColorEnd = "#a2ce12",
                            TextColor = "#000000",
                            Position = 1
                        },
                        new Toolbar()
                        {
                            Title = "Pagamento em crédito",
                            Icon = "credit",
                            Page = Constants.SSO_PLATAFORMA_PAGAMENTOS,
                            ColorStart = "#ce0a38",
                            ColorEnd = "#b2072f",
                            TextColor = "#FFFFFF",
                            Position = 2
                        }
                    };
                // Reached only when the roll is 5. The credit and slip entries repeat the colours
                // of case 1; only the renegotiation gradient differs.
                default:
                    return new List<Toolbar>()
                    {
                        new Toolbar()
                        {
                            Title = "Renegocie suas dívidas",
                            Icon = "wallet",
                            Page = Constants.SSO_PORTAL_NEGOCIACAO,
                            ColorStart = "#5fbf0b",
                            ColorEnd = "#83cc43",
                            TextColor = "#FFFFFF",
                            Position = 0
                        },
                        new Toolbar()
                        {
                            Title = "Pagamento em crédito",
                            Icon = "credit",
                            Page = Constants.SSO_PLATAFORMA_PAGAMENTOS,
                            ColorStart = "#ffbf00",
                            ColorEnd = "#ffda23",
                            TextColor = "#000000",
                            Position = 1
                        },
                        new Toolbar()
                        {
                            Title = "2ª via Boletos",
                            Icon = "scan",
                            Page = Constants.INTERNAL_FINANCEIRO,
                            ColorStart = "#02293d",
                            ColorEnd = "#0d3b51",
                            TextColor = "#FFFFFF",
                            Position = 2
                        }
                    };
            }
        }
    }
}
