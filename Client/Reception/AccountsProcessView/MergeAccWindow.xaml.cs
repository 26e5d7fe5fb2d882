/*
 * Lets the user tick the accounts to merge in a grid. The header "select all" box and the per-row
 * boxes are kept consistent through the IsChecked flag on each Accounts item in
 * MergeAccVM.AccountsList. The view model is stored in _VM and also set as the data context, and
 * it closes the window by sending the "CloseMergeAccWindow" message.
 */
using GalaSoft.MvvmLight.Messaging;
using Model.HotelModels;
using Reception.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Windows.Controls;
using System.Windows;
using Telerik.Windows.Controls.Input;
using Telerik.Windows.Controls.Navigation;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// MergeAccWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MergeAccWindow : RadWindow
    {
        public MergeAccVM _VM;
        public MergeAccWindow(ObservableCollection<Accounts> acclist)
        {
            InitializeComponent();
            _VM = new MergeAccVM(acclist);
            this.DataContext = _VM;
            Messenger.Default.Register<string>(this, (msg) =>
            {
                if (msg == "CloseMergeAccWindow")
                {
                    this.Close();
                }
            });
        }
        //取消
        private void BtnCanCel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ck_ckall_click(object sender, RoutedEventArgs e)
        {
            // The header box pushes its state onto every item; a null or empty list leaves
            // everything untouched.
            _VM = this.DataContext as MergeAccVM;
            if (_VM.AccountsList != null && _VM.AccountsList.Count > 0)
            {
                if (ck_allselect.IsChecked == true)
                {
                    foreach (var item in _VM.AccountsList)
                    {
                        item.IsChecked = true;
                    }
                }
                else
                {
                    foreach (var item in _VM.AccountsList)
                    {
                        item.IsChecked = false;
                    }
                }
            }
        }

        private void ck_ckiterm_click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            Accounts accounts = ck.DataContext as Accounts;

            //选中行
            if (e.OriginalSource is CheckBox)
            {
                CheckBox checkBox = e.OriginalSource as CheckBox;
                // Marks the grid row that holds the clicked box as the selected row.
                var gridrow = checkBox.ParentOfType<GridViewRow>();
                gridrow.IsSelected = true;
            }
            //判断当前
            if (accounts != null)
            {
                if (ck.IsChecked == true)
                {
                    _VM.SelectAccounts.IsChecked = true;
                    // The header is ticked only once no item remains unchecked: with three items,
                    // two already ticked, ticking the third leaves zero unchecked and checks the
                    // header.
                    if (_VM.AccountsList.Where(cc => cc.IsChecked == false).Count() == 0)
                    {
                        ck_allselect.IsChecked = true;
                    }
                }
                else
                {
                    _VM.SelectAccounts.IsChecked = false;
                    // A single unticked row means not everything is selected, so the header box is
                    // cleared.
                    ck_allselect.IsChecked = false;
                }
            }
        }
    }
}
