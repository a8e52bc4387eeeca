/*
 * Holds three message shapes. LogRequest carries matricula, evento, versao and so for one logged
 * event. StartAppRequest sends versao and SO, and StartAppResponse returns a url, an autorizado
 * string, a success flag and an ErrorMessage.
 */
namespace SelbeMex.Arguments
{
    public class LogRequest
    {
        public string matricula { get; set; }
        public string evento { get; set; }
        public string versao { get; set; }
        public string so { get; set; }
    }

    public class StartAppResponse
    {
        public string url { get; set; }
        public string autorizado { get; set; }
        public bool success { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class StartAppRequest
    {
        public string versao { get; set; }
        public string SO { get; set; }
    }
}
