/*
 * A ListView subclass that adds nothing, usable as a distinct type.
 */
using Xamarin.Forms;

namespace SelbeMex.Util
{
    public class CustomListView : ListView
    {
    }
}
