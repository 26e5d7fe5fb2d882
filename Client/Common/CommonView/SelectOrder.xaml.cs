/*
 * An order query window. RadButton_Click raises ReturnSelect to its subscribers and then closes.
 * ButtonBase_OnClick closes without raising the event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common.CommonViewModel;
using Telerik.Windows.Controls;

namespace Common.CommonView
{
    public partial class SelectOrder : RadWindow
    {
        public SelectOrder()
        {
            InitializeComponent();
            SelectOrderModel vm=new SelectOrderModel();
            this.DataContext = vm ;
        }

        public event EventHandler ReturnSelect;//点击查询时抛出查询的委托对象
      private  void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        protected virtual void OnReturnSelect()
        {
            if (ReturnSelect != null)//如果有订阅者则触发
            {
                ReturnSelect(this, System.EventArgs.Empty);//执行事件
            }
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // Subscribers run before Close is called, so they can read the window while it is
            // still open.
            OnReturnSelect();
            this.Close();
        }
    }
}
