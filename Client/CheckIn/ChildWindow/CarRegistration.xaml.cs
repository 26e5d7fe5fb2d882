/*
 * Opens a car registration form, either blank (parameterless constructor) or for an existing
 * parking record. Its CarRegistrationVM closes the window by sending the string
 * "CloseCarRegistration" through the messenger. The select-guest button opens an order picker and
 * copies the chosen order's guest into the view model.
 */
using System.Windows;
using CheckIn.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Model.UserModels;
using Model.UserService;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 车辆登记: registers a parked car or edits a registration.
    /// </summary>
    public partial class CarRegistration : Window
    {
        public CarRegistration()
        {
            InitializeComponent();
            DataContext = new CarRegistrationVM();
            RegisterClose();
        }

        public CarRegistration(CarParkingManagement parkingManagement)
        {
            InitializeComponent();
            DataContext = new CarRegistrationVM(parkingManagement);
            RegisterClose();
        }

        private void RegisterClose()
        {
            // Registered with this window as the recipient. Any string message is received, but
            // only "CloseCarRegistration" closes the window.
            Messenger.Default.Register<string>(this, msg => { if (msg == "CloseCarRegistration") Close(); });
            // Unregistering on Closed stops a closed window from reacting to later messages and
            // lets the messenger drop its reference.
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        /// <summary>Picks an in-house order and copies its guest into the form.</summary>
        private void BtnSelectGuest_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as CarRegistrationVM;
            // Owner keeps the picker on top of this window. ShowDialog blocks until the picker
            // closes.
            var picker = new OrderRoom("3") { Owner = this };
            picker.ShowDialog();
            // If the picker was closed without a choice, or its DataContext is not an OrderRoomVM,
            // the chain yields null.
            var order = (picker.DataContext as OrderRoomVM)?.SelectedOrderItem?.tUOrder;
            // When there is no view model, no order or a blank order number, the form is left
            // unchanged.
            if (vm == null || order == null || string.IsNullOrWhiteSpace(order._order_no))
                return;
            vm.SelectGuest = new LivingGuest
            {
                OrderNo = order._order_no,
                RoomNo = order._room_no,
                RoomCode = order._room_code,
                Name = order._name,
                ArchivesNo = order._archives_no
            };
            // Runs after SelectGuest is assigned so the view model reacts to the new guest.
            vm.ChangedGuest();
        }
    }
}
