/*
 * Gathers in one static class the values the rest of the app reads: service endpoints, two login
 * pairs, portal addresses, SSO keys and short flag strings such as S and N.
 */
using System;

namespace SelbeMex.Util
{
    /// <summary>
    /// Endereços, credenciais e valores fixos do app. O endereço da API pode ser trocado pela
    /// variável de ambiente SELBEMEX_SERVIDOR; token, início do app e carteirinha o seguem.
    /// </summary>
    public static class Constants
    {
        public const string VersaoApp = "Versão: 2.3";

        /// <summary>
        /// TrimEnd drops any trailing slashes, so a base ending in "/" plus "/token" never gives a
        /// double slash. These static readonly fields are computed once per process, before first
        /// use, so changing the variable afterwards has no effect.
        /// </summary>
        public static readonly string AppAPIProductve = (Environment.GetEnvironmentVariable("SELBEMEX_SERVIDOR") ?? "https://api.university.example").TrimEnd('/');
        public static readonly string TOKEN_VERSION = AppAPIProductve + "/token";
        public static readonly string API_VERSION = AppAPIProductve + "/api/IniciarApp";
        /// <summary>
        /// Ends with a slash so relative method names can be appended directly.
        /// </summary>
        public static readonly string CarteirinhaAPi = AppAPIProductve + "/api/";

        public const string API_USER = "selbemex_inicio";
        public const string API_PASSWORD = "SENHA_INICIO_PLACEHOLDER";
        public const string METHODS_USER = "selbemex_metodos";
        public const string METHODS_PASSWORD = "SENHA_METODOS_PLACEHOLDER";

        public const string URL_TORBELIA = "https://www.university.example";
        public const string URL_TORBELIA_PRODUCAO = "https://portal.university.example";
        public const string BANNER_FIXO = "/imagens/banner_fixo.png";

        public const string SSO_PORTAL_NEGOCIACAO = "SSO_PORTAL_NEGOCIACAO";
        public const string SSO_PLATAFORMA_PAGAMENTOS = "SSO_PLATAFORMA_PAGAMENTOS";
        public const string SSO_AGENDAMENTO_ATENDIMENTO = "SSO_AGENDAMENTO_ATENDIMENTO";
        public const string INTERNAL_FINANCEIRO = "INTERNAL_FINANCEIRO";

        public const string INSTITUICAO = "SELBEMEX_";
        public const string FINANCEIRO = "COPIAR LINHA DIGITAVEL";
        public const string SEM_MARTICULA = "SEM MATRICULA";
        public const string SIM = "S";
        public const string NAO = "N";
    }
}
