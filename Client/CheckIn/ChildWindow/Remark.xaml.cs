using System.Windows;
using CheckIn.ViewModel;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 备注: edits one remark; the caller reads RemarkMV.Txtremark unless RemarkMV.Cancel.
    /// </summary>
    public partial class Remark : Window
    {
        public Remark(string remark)
        {
            InitializeComponent();
            var vm = new RemarkMV(remark);
            vm.RequestClose += (s, e) => Close();
            DataContext = vm;
        }
    }
}
