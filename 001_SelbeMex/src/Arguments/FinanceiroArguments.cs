/*
 * Pairs a Matricula request with a response holding a list of Financeiro records.
 */
using SelbeMex.Models;
using System.Collections.Generic;

namespace SelbeMex.Arguments
{
    public class FinanceiroRequest
    {
        public string Matricula { get; set; }
    }

    public class FinanceiroResponse
    {
        public List<Financeiro> ListFinanceiro { get; set; }
    }
}
