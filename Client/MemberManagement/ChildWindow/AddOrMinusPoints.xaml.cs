/*
 * Hosts AddOrMinusPointsVM for one MemberAndGuest, owned by the main window. The window closes
 * itself when the messenger delivers the string "Close".
 */
using System.Windows;
using Model.UserModels;
using MemberManagement.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using Telerik.Windows.Controls;
using System.Windows.Controls;

namespace MemberManagement.ChildWindow
{
    public partial class AddOrMinusPoints : RadWindow
    {
        AddOrMinusPointsVM addOrMinusPointsVM;

        public AddOrMinusPoints(MemberAndGuest memberAndGuest)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            addOrMinusPointsVM = new AddOrMinusPointsVM(memberAndGuest);
            this.DataContext = addOrMinusPointsVM;
            // Registers on the shared default messenger for every string message, with this window
            // as the recipient. Any value other than "Close" is ignored.
            Messenger.Default.Register<string>(this, (paraSring) =>
                 {
                     if (paraSring == "Close")
                     {
                         this.Close();
                     }
                 });
        }


    }
}
