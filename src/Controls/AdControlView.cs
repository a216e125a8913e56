/*
 * Declares an empty Xamarin.Forms view type that adds no members or behavior.
 */
using Xamarin.Forms;

namespace CalbeRex.Controls
{
    public class AdControlView : Xamarin.Forms.View
    {
        public AdControlView() : base()
        {
        }
    }
}
