using Xamarin.Forms;

namespace CalbeRex.Controls
{
    public class AdControlView : View
    {
        public AdControlView() : base()
        {
        }
    }
}
