/*
 * Builds a settings view whose DataContext is a ThirdSystemPageVM carrying the address, hotel id
 * and token key given to the constructor.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.LockMobileSystem
{
    /// <summary>
    /// LockMobileByBiDa.xaml 的交互逻辑
    /// </summary>
    public partial class LockMobileByBiDa : UserControl
    {
        public ThirdSystemPageVM _vm;

        public LockMobileByBiDa(string url, string hotelId, string tokenKey)
        {
            InitializeComponent();
            // This variant sets no Port; HotelId and TokenKey take its place.
            _vm = new ThirdSystemPageVM { url = url, HotelId = hotelId, TokenKey = tokenKey };
            DataContext = _vm;
        }
    }
}
