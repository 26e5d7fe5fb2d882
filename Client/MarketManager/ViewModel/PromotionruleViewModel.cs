/*
 * Drives the upgrade-rule list page. It loads all rules from the market service and fills each
 * row's HotelName from the hotel list. It opens the add/edit window by preparing an
 * AddPromotionruleViewModel resolved from the container and raising the open-window event; that
 * child's NotfityViewEvent is hooked to ExcuteRefresh, so a successful save reloads the list and
 * closes the window. Deletion asks for confirmation, calls the service by id and reloads on
 * success. On navigation, LinkVisibility and LinkVisible are set from the chain-version check and
 * the current user's hotel code.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.ControlDataSource;
using Common.Event;
using Common.ShowWindow;
using Common.ViewModelBase;
using MarketManager.View;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.HotelService;
using Model.MarketService;
using Model.ServiceConnect;
using Model.UserService;
using Telerik.Windows.Controls;

namespace MarketManager.ViewModel
{
    /// <summary>
    /// 升级规则VM
    /// </summary>
    public class PromotionruleViewModel : BaseViewModel, INavigationAware
    {
        private IUnityContainer _unity;
        private IRegionManager _region;
        /// <summary>
        /// Counts constructions across all instances; within this class it only decides when the
        /// add/edit view is registered.
        /// </summary>
        private static int count = 0;
        public PromotionruleViewModel(IUnityContainer unity, IRegionManager region)
        {
            DisPlayName = "升级规则";
            _unity = unity;
            _region = region;
            count++;
            // Registration happens when count is 1, and values above 3 fall back to 2. The
            // sequence runs 1, 2, 3, 4→2, 3, 4→2 and never returns to 1, so the view is registered
            // with the "AddPromotionrule" region only on the first construction.
            if (count == 1)
            {
                _region.RegisterViewWithRegion("AddPromotionrule", () => _unity.Resolve<AddPromotionruleViewModel>("AddPromotionruleViewModel"));
            }
            else if (count > 3)
            {
                count = 2;
            }

            // The list is loaded immediately, so each new instance makes a service call.
            Refresh();
        }

      
        private ObservableCollection<MPromotionrule> _mPromotionruleList;

        /// <summary>
        /// 升级规则集合
        /// </summary>
        public ObservableCollection<MPromotionrule> MPromotionruleList
        {
            get
            {
                if (_mPromotionruleList == null)
                {
                    _mPromotionruleList = new ObservableCollection<MPromotionrule>();
                }
                return _mPromotionruleList;
            }
            set
            {
                _mPromotionruleList = value;
                RaisePropertyChanged("MPromotionruleList");
            }
        }

        private MPromotionrule _addMPromotionrule;
        /// <summary>
        /// 添加，更新升级规则
        /// </summary>
        public MPromotionrule AddMPromotionrule
        {
            get
            {
                if (_addMPromotionrule == null)
                {
                    _addMPromotionrule = new MPromotionrule();
                }
                return _addMPromotionrule;
            }
            set
            {
                _addMPromotionrule = value;
                RaisePropertyChanged("AddMPromotionrule");
            }
        }
        /// <summary>
        /// 刷新升级规则列表
        /// </summary>
        public void Refresh()
        {
            TMPromotionrule tMPromotionrule = new TMPromotionrule();
            // Replacing the whole collection raises the MPromotionruleList change notification, so
            // bound controls pick up the new rows.
            MPromotionruleList = MarketConnect.SearchMPromotionrule(tMPromotionrule);
            SetHotelName(MPromotionruleList);
       
        }

        private void SetHotelName(ObservableCollection<MPromotionrule> MPromotionruleList)
        {
            // The hotel list is fetched once per call and matched by _hotel_code; a rule with code
            // H01 and no hotel of that code gets a null HotelName.
            ObservableCollection<THHotel> thhotelList = HotelConnect.SearchHHotelList(new THHotel());
            foreach (MPromotionrule mPromotionrule in MPromotionruleList)
            {
                THHotel hotel = thhotelList.FirstOrDefault(x => x._hotel_code == mPromotionrule._hotel_code);
                mPromotionrule.HotelName = hotel != null ? hotel._name : null;
            }
        }


        private RelayCommand _addCommand;
        /// <summary>
        /// 增加升级规则
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    // Created once and reused; the command parameter is ignored.
                    _addCommand = new RelayCommand(param =>
                    {
                        Add();
                    });
                }
                return _addCommand;
            }
        }
        /// <summary>
        /// 添加升级规则(打开窗口)
        /// </summary>
        private void Add()
        {
            //调用添加新界面
            var viewmodel = _unity.Resolve<AddPromotionruleViewModel>("AddPromotionruleViewModel");
            // IsAdd is set before the list initializers because they choose index 0 only in add
            // mode.
            viewmodel.IsBack = 1;
            viewmodel.IsAdd = true;
            viewmodel.InitializeMemberTypeList();
            viewmodel.InitializeMemberTypeNewList();
            // Subscribing only when the event has no handler keeps repeated opens from attaching
            // ExcuteRefresh more than once to the same child instance.
            if (viewmodel.NotfityViewEvent == null)
            {
                viewmodel.NotfityViewEvent += ExcuteRefresh;
            }

            // The rule is reset after the lists are filled; add mode does not read it during
            // initialization, so this empty rule is what SaveHandle later fills from.
            viewmodel.AddMPromotionrule = new MPromotionrule();
            // Asks the view, through the base-class event, to open the add/edit window.
            OnNotfityOpenWindowEvent(null);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                // A new DelegateCommand is created on every read; its parameter is the rule to
                // edit.
                return new DelegateCommand<MPromotionrule>(ExcuteEditCommand);

            }
        }
        /// <summary>
        /// 修改升级规则（打开窗口）
        /// </summary>
        /// <param name="obj"></param>
        private void ExcuteEditCommand(MPromotionrule obj)
        {
            //调用添加新界面
            var viewmodel = _unity.Resolve<AddPromotionruleViewModel>("AddPromotionruleViewModel");
            viewmodel.IsAdd = false;
            viewmodel.AddMPromotionrule = new MPromotionrule();
            // The object passed in becomes the edited rule before the lists are built, since edit
            // mode selects the types named by its TypeNameOld and TypeNameNew.
            viewmodel.AddMPromotionrule = obj;
            viewmodel.InitializeMemberTypeList();
            viewmodel.InitializeMemberTypeNewList();
            if (viewmodel.NotfityViewEvent == null)
            {
                viewmodel.NotfityViewEvent += ExcuteRefresh;
            }
            OnNotfityOpenWindowEvent(null);
        }


        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DelCommand
        {
            get
            {
                return new DelegateCommand<MPromotionrule>(ExcuteDelCommand);

            }
        }



        /// <summary>
        /// 单个删除
        /// </summary>
        /// <param name="obj"></param>
        private void ExcuteDelCommand(MPromotionrule obj)
        {

            // Any result other than true cancels the delete.
            if (UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.TOOLTIPDEL) != true)
            {
                return;
            }
            AddMPromotionrule = obj;
            TMPromotionrule tMPromotionrule = new TMPromotionrule();
            tMPromotionrule._id = AddMPromotionrule._id;
            // Only the id is sent. ERROR0 is shown as is, and ERROR2 is shown as ERROR8. Any other
            // reply counts as success, which reloads the list with hotel names.
            string strMsg = MarketConnect.DeleteMPromotionrule(tMPromotionrule);
            if (strMsg.Equals(Constants.ERROR0))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR0 });
            }
            else if (strMsg.Equals(Constants.ERROR2))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR8 });
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.SUCCESS });
                MPromotionruleList.Clear();
                tMPromotionrule = new TMPromotionrule();
                // As in Refresh, the reloaded rows take their HotelName from the hotel list.
                MPromotionruleList = MarketConnect.SearchMPromotionrule(tMPromotionrule);
                SetHotelName(MPromotionruleList);
            }
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExcuteRefresh(object sender, EventArgs e)
        {
            // Called after a successful save in the child: it reloads first, then asks the view to
            // close the window.
            Refresh();
            OnNotfityCloseWindowEvent(null);
        }
        private Visibility _LinkVisibility;

        /// <summary>
        /// This visibility and the LinkVisible flag are set together by OnNavigatedTo, so they
        /// always agree.
        /// </summary>
        public Visibility LinkVisibility
        {
            get { return _LinkVisibility; }
            set
            {
                _LinkVisibility = value;
                RaisePropertyChanged("LinkVisibility");
            }
        }

        private bool _LinkVisible;

        public bool LinkVisible
        {
            get { return _LinkVisible; }
            set
            {
                _LinkVisible = value;
                RaisePropertyChanged("LinkVisible");
            }
        }

        /// <summary>
        /// INavigationAware 实现
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <returns></returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Always true, so navigating to this view reuses the existing instance rather than
            // creating another.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            //连锁版本判断
            if (HotelConnect.IsLinkHotelVesion())
            {

                // In the chain version the controls start hidden and become visible only when the
                // logged-in user has a hotel code; outside the chain version they are always
                // visible.
                LinkVisibility = Visibility.Collapsed;
                LinkVisible = false;
                //酒店编码
                THUser tHUser = Common.User.GetUser();
                if (!string.IsNullOrEmpty(tHUser._hotel_code))
                {

                    LinkVisibility = Visibility.Visible;
                    LinkVisible = true;
                }
            }
            else
            {
                LinkVisibility = Visibility.Visible;
                LinkVisible = true;
            }
        }
    }
}
