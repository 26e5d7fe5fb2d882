/*
 * Dialog for choosing a template: it binds its own SelectSmsTempletVm and learns the choice only
 * through the MVVM Light messenger. Two messages drive it: one carrying the chosen template under
 * the "SelectedMyTemplate" token, and a plain string asking it to close. After ShowDialog returns,
 * the caller reads SelectMyTemplate. The filter and pager events only forward to the view model.
 */
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Model.UserService;
using SmsManagement.ViewModel;
using Telerik.Windows.Controls;

namespace SmsManagement.View
{
    /// <summary>
    /// Picks one of the hotel's own templates for a mass SMS; SelectMyTemplate holds the pick after the dialog closes.
    /// </summary>
    public partial class SelectSmsTemplet : RadWindow
    {
        public MyTemplate SelectMyTemplate { get; private set; }

        private readonly SelectSmsTempletVm _vm;

        public SelectSmsTemplet()
        {
            InitializeComponent();
            _vm = new SelectSmsTempletVm();
            DataContext = _vm;
            // Any payload that is not a MyTemplate, null included, clears the choice back to null.
            Messenger.Default.Register<object>(this, "SelectedMyTemplate", o => SelectMyTemplate = o as MyTemplate);
            // Registered without a token, so it receives every untokened string message. Only the
            // exact text "CloseSelectTemplate" closes the dialog.
            Messenger.Default.Register<string>(this, msg =>
            {
                if (msg == "CloseSelectTemplate")
                {
                    Close();
                }
            });
            // Removing both registrations when the window closes means a closed dialog no longer
            // reacts to later messages.
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        private void FirstType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            _vm.SelectedFirstType();
        }

        private void DataPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            _vm.SearchData(e.CurrentPageIndex, Common.Constants.Pagesize);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
