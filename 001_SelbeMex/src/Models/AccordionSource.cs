/*
 * Describes one accordion section for a Xamarin.Forms layout: header text, its text and background
 * colors, and the View shown as its content.
 */
using Xamarin.Forms;

namespace SelbeMex.Models
{
    public class AccordionSource
    {
        public string HeaderText { get; set; }
        public Color HeaderTextColor { get; set; }
        public Color HeaderBackGroundColor { get; set; }
        public View ContentItems { get; set; }
    }
}
