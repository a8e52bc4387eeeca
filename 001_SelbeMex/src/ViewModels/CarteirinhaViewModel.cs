/*
 * Holds only a settable busy flag, with no change notification.
 */
namespace SelbeMex.ViewModels
{
    public class CarteirinhaViewModel
    {
        public bool IsBusy { get; set; }
    }
}
