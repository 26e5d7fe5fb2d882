/*
 * A price dialog. The constructor shows the incoming price through a PriceVM bound as DataContext.
 * Save marks the view model as saved and then closes; Close just closes. PriceVM also derives a
 * visibility string from the chosen price plan.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using Model.UserService;
using Common.ViewModelBase;


namespace Common.CommonView
{
    public partial class ChangeRoomPrice : RadWindow
    {
        PriceVM pricemv = null;
        public ChangeRoomPrice(decimal inprice)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            pricemv=new PriceVM();
            this.DataContext =pricemv;
            // This runs after the DataContext assignment, so the setter's Price change
            // notification reaches the bound field and shows the incoming value.
            pricemv.Price = inprice;
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            // Issave is set before Close, so code that reads it after the window closes can tell
            // Save apart from Close. It raises no change notification.
            pricemv.Issave = true; 
            this.Close();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
          
        }

        private void RadWindow_Closed(object sender, WindowClosedEventArgs e)
        {
                      
        }
    }

    public class PriceVM : BaseViewModel
    {
        private bool issave =false;
        public bool Issave
        {
            get { return issave; }
            set
            {
                issave = value;
            }
        }

        /// <summary>
        /// Plan 1 is the default, so the first read of RoomPricePlan sets IsShow to "Visible".
        /// </summary>
        private int roompriceplan=1;
        private decimal price;
        private string isshow;
       
        //固定金额
        public decimal Price
        {
            get { return price; }
            set
            {
                price = value;
                RaisePropertyChanged("Price");
            }
        }
        //执行方案,1自定义值
        public int RoomPricePlan
        {
            // IsShow is recomputed only when this getter runs, for example when a binding re-reads
            // RoomPricePlan after its setter raises the change. A value of 1 gives "Visible" and 2
            // gives "Hidden".
            get 
            {
                if (roompriceplan == 1)
                {
                    IsShow = "Visible";
                }
                else
                {
                    IsShow="Hidden";
                }
                return roompriceplan; 
            }
            set
            {
                roompriceplan = value;
                RaisePropertyChanged("RoomPricePlan");
            }
        }

        /// <summary>
        /// Holds a Visibility name as a string. It stays null until RoomPricePlan is first read.
        /// </summary>
        public string IsShow
        {
            get { return isshow; }
            set
            {
                isshow = value;
                RaisePropertyChanged("IsShow");
            }
        }
    }
}
