using System.Windows;
using System.Windows.Controls;
using CheckIn.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelService;
using Model.UserModels;
using Model.UserService;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 入住: walk-in or group check-in, from the menu, from the room map (a room) or from a booking.
    /// </summary>
    public partial class CheckInNew : Window
    {
        /// <summary>Opened from the menu: an empty walk-in check-in.</summary>
        public CheckInNew() : this(new CheckInNewVM(0))
        {
        }

        /// <summary>Opened on a room of the room map.</summary>
        public CheckInNew(CheckInRoomModel room) : this(new CheckInNewVM(room))
        {
        }

        /// <summary>Opened on a room by a screen that names the kind of check-in (type).</summary>
        public CheckInNew(CheckInRoomModel room, int type) : this(new CheckInNewVM(room, type))
        {
        }

        /// <summary>Opened on a booking of the booking board: its rooms with a room number, checked in from the booking.</summary>
        public CheckInNew(DestineManagementBusModel booking) : this(new CheckInNewVM(booking))
        {
        }

        private CheckInNew(CheckInNewVM vm)
        {
            InitializeComponent();
            DataContext = vm;
            Messenger.Default.Register<string>(this, msg => { if (msg == "Close") Close(); });
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        private void CbStandard_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as CheckInNewVM;
            if (vm != null && vm.SelectedCheckInStandardChange.CanExecute(CbStandard.SelectedItem))
            {
                vm.SelectedCheckInStandardChange.Execute(CbStandard.SelectedItem);
                if (CbStandard.SelectedItem != null) vm.CheckInStandardChange();
            }
        }

        private void CbCheckInType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as CheckInNewVM;
            if (vm != null && IsLoaded && vm.CheckInTypeChang.CanExecute())
                vm.CheckInTypeChang.Execute();
        }

        private void CbEvent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as CheckInNewVM;
            var row = (sender as FrameworkElement)?.DataContext as CTUCheckIn;
            if (vm != null && IsLoaded && row != null && e.AddedItems.Count > 0)
                vm.SelectEventCommand.Execute(row._trRoomField._room_no);
        }

        private void DpOutTime_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as CheckInNewVM;
            var picker = sender as DatePicker;
            if (vm != null && vm.OutDateChangCommand.CanExecute(picker?.SelectedDate))
                vm.OutDateChangCommand.Execute(picker?.SelectedDate);
        }
    }
}
