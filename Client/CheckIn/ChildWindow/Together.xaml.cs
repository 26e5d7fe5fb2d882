/*
 * Edits the roommates of an order through TogetherViewModel, built from either an array or a
 * collection. Only an OK whose Save succeeds marks the window saved. Every other way of closing
 * calls Vm.Cancel from the Closing handler.
 */
using System.Collections.ObjectModel;
using System.Windows;
using CheckIn.ViewModel;
using Model.UserService;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 同住人: maintains the roommates of an occupied room and saves them to the server.
    /// </summary>
    public partial class Together : Window
    {
        public Together(TUTogether[] tuTogethers, bool isCheckIn, string orderNo, string roomno)
        {
            InitializeComponent();
            DataContext = new TogetherViewModel(tuTogethers, isCheckIn, orderNo, roomno);
            // This fires for every close, the title-bar button included. Cancel is skipped only
            // when Save has succeeded.
            Closing += (s, e) => { if (!_saved) Vm.Cancel(); };
        }

        public Together(ObservableCollection<TUTogether> tuTogethers, bool isCheckIn, string orderNo, string roomno)
        {
            InitializeComponent();
            DataContext = new TogetherViewModel(tuTogethers, isCheckIn, orderNo, roomno);
            Closing += (s, e) => { if (!_saved) Vm.Cancel(); };
        }

        /// <summary>
        /// Set only after Save returns true, just before Close, so the Closing handler sees it
        /// already set.
        /// </summary>
        private bool _saved;

        /// <summary>
        /// Casts on each call, so it throws if the DataContext is replaced by something other than
        /// a TogetherViewModel.
        /// </summary>
        private TogetherViewModel Vm => (TogetherViewModel)DataContext;

        private void BtnAdd_Click(object sender, RoutedEventArgs e) => Vm.AddTogether();

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // With no row selected, nothing happens.
            if (Vm.SelectTogether != null) Vm.DeltTogether(Vm.SelectTogether);
        }

        /// <summary>
        /// SelectedIndex is -1 when no row is selected, and that value is passed on unchanged.
        /// </summary>
        private void BtnReadId_Click(object sender, RoutedEventArgs e) => Vm.ReadID(GridTogether.SelectedIndex);

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // When Save fails the window stays open and _saved stays false.
            if (Vm.Save())
            {
                _saved = true;
                Close();
            }
        }
    }
}
