/*
 * Code-behind for a Telerik dialog that adds or edits a template. Each constructor builds an
 * AddOrEditSmsTemplateVM as the DataContext and subscribes to a close message on the shared
 * messenger. UI events such as a type selection change or field typing are passed on to the view
 * model.
 */
using System.Windows;
using Telerik.Windows.Controls;
using SmsManagement.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Model.UserService;
using Common.Control;

namespace SmsManagement.View
{
    /// <summary>
    /// AddOrEditSmsTempalte.xaml 的交互逻辑
    /// </summary>
    public partial class AddOrEditSmsTempalte : RadWindow
    {
        AddOrEditSmsTemplateVM _VM ;


        public AddOrEditSmsTempalte()
        {
            InitializeComponent();
            _VM = new AddOrEditSmsTemplateVM();
            this.DataContext = _VM;
            //通过委托注册接受消息，判断是否关闭画面
            Messenger.Default.Register<string>(this, (msg) =>
                {
                    // The window closes only when a string message exactly equal to this token
                    // arrives, and the registration is keyed to this window instance.
                    if (msg == "CloseEditSmsTempalte")
                    {
                        this.Close();
                    }
                });

        }
        public AddOrEditSmsTempalte(MyTemplate myTemplate, bool isEdit)
        {
            InitializeComponent();
            // Passes the template and edit flag to the view model, then wires the same close
            // message as the parameterless constructor.
            _VM = new AddOrEditSmsTemplateVM(myTemplate, isEdit);
            this.DataContext = _VM;
            //通过委托注册接受消息，判断是否关闭画面
            Messenger.Default.Register<string>(this, (msg) =>
            {
                if (msg == "CloseEditSmsTempalte")
                {
                    this.Close();
                }
            });
        }
        private void Btn_CanCel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SelectionChanged(object sender, System.EventArgs e)
        {
            _VM.ExecSelectFirstComm();

        }

        private void FieldTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Each text change makes the view model recompute its SMS count.
            _VM.GetSmsNum();
        }
    }
}
