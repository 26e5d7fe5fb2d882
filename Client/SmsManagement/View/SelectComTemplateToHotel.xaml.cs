using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using SmsManagement.ViewModel;
using Telerik.Windows.Controls;

namespace SmsManagement.View
{
    /// <summary>Lists the common template library; the chosen template is copied to the hotel's own templates.</summary>
    public partial class SelectComTemplateToHotel : RadWindow
    {
        private readonly SelectComTemplateToHotelVM _vm;

        public SelectComTemplateToHotel()
        {
            InitializeComponent();
            _vm = new SelectComTemplateToHotelVM();
            DataContext = _vm;
            Messenger.Default.Register<string>(this, msg =>
            {
                // 确定 closes it, and so does a template added to the hotel's own (添加到本店).
                if (msg == "CloseSelectTemplate" || msg == "CloseSelectComTemplateToHotel")
                {
                    Close();
                }
            });
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        private void FirstType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.ExecSelectFirstComm();
        }

        private void DataPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            _vm.SearchData(e.CurrentPageIndex, Common.Constants.Pagesize);
        }
    }
}
