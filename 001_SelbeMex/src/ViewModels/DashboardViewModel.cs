namespace SelbeMex.ViewModels
{
    /// <summary> Contexto inicial da tela principal; a página o troca por ela mesma ao aparecer. </summary>
    public class DashboardViewModel
    {
    }
}
