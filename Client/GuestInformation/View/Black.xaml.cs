/*
 * Blacklist dialog. BlackViewModel is loaded with the guest before it becomes the data context,
 * and saving goes through its UpdateGuestInfo.
 */
using System.Windows;
using GuestInformation.ViewModel;
using Model.UserService;

namespace GuestInformation.View
{
    /// <summary>Puts a guest on the blacklist with a reason.</summary>
    public partial class Black
    {
        private readonly BlackViewModel _vm = new BlackViewModel();

        public Black(TUGuest tuGuest)
        {
            InitializeComponent();
            _vm.Init(tuGuest);
            DataContext = _vm;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Only a successful update closes the dialog; on failure it stays open with the input
            // kept.
            if (_vm.UpdateGuestInfo())
                Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
