/*
 * Collects roommates for a check-in in TogetherNewViewModel, starting from the guests passed in.
 * OK copies each entry's chosen certificate type into its guest, clears iscancel and closes. Any
 * other close leaves iscancel as the view model holds it.
 */
using System.Windows;
using CheckIn.ViewModel;
using Model.UserService;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 同住人录入: enters the roommates of a room while checking in; the caller reads TogetherObc unless iscancel.
    /// </summary>
    public partial class TogetherNew : Window
    {
        public TogetherNew(TUGuest[] tuTogethers)
        {
            InitializeComponent();
            // A null array becomes an empty one, so the view model always gets a list.
            DataContext = new TogetherNewViewModel(tuTogethers ?? new TUGuest[0]);
        }

        private TogetherNewViewModel Vm => (TogetherNewViewModel)DataContext;

        private void BtnAdd_Click(object sender, RoutedEventArgs e) => Vm.AddTogether();

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (Vm.SelectTogether != null) Vm.DeltTogether(Vm.SelectTogether);
        }

        private void BtnReadId_Click(object sender, RoutedEventArgs e) => Vm.ReadID(GridTogether.SelectedIndex);

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Entries with no CertModel keep their existing _cert_type.
            foreach (var together in Vm.TogetherObc)
            {
                if (together.CertModel != null) together.TuGuest._cert_type = together.CertModel.CertType;
            }
            // This is the only place here that clears iscancel.
            Vm.iscancel = false;
            Close();
        }
    }
}
