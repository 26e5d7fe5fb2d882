/*
 * Booked-room list page. The intime and state combo boxes run DestineRoomVM commands, with _vm?.
 * guarding events raised during InitializeComponent before the field is set.
 */
using System.Windows.Controls;
using Common;
using Common.Control;
using DestineManagement.ViewModel;

namespace DestineManagement.View
{
    /// <summary>Booked-rooms list (DestineRoomVM).</summary>
    public partial class DestineRoomView : UserControl
    {
        private readonly DestineRoomVM _vm;

        public DestineRoomView()
        {
            InitializeComponent();
            _vm = new DestineRoomVM();
            this.DataContext = _vm;
        }

        private void Cb_Intime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm?.SelectReserveIntimeCommand.Execute(null);
        }

        private void Cb_State_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm?.SelectedCheckStateCommand.Execute(null);
        }

        private void DataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            // Paging goes straight to ReserveRoomSearch, using the filters the view model already
            // holds.
            _vm.ReserveRoomSearch(e.CurrentPageIndex, Constants.Pagesize);
        }
    }
}
