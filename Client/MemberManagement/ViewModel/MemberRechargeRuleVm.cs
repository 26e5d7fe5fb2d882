/*
 * Manages the list of recharge activities. Refresh loads the activities with _activity_type 1 and
 * turns each one into a MemberRechargeRuleModel, adding its member type and its hotel name. Adding
 * and editing open a modal dialog and reload the list when it closes. Deleting first copies the
 * activity's detail rows onto the selected model and then sends it to the service. On navigation,
 * the two link properties are set from whether this is a chain installation and whether the user
 * has a hotel code.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using Common.Event;
using Common.ShowWindow;
using Common.ViewModelBase;
using MemberManagement.ChildWindow;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Model;
using Model.HotelService;
using Model.Member;
using Model.MemberService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;

namespace MemberManagement.ViewModel
{
    /// <summary>
    /// 会员充值活动管理页面viewmodel
    /// </summary>
    public class MemberRechargeRuleVm : BaseViewModel,INavigationAware
    {
        /// <summary>
        /// Kept in step with _LinkVisible: Visible goes with true and Collapsed goes with false.
        /// </summary>
        private Visibility _LinkVisibility;
        private bool _LinkVisible; 
        #region 构造函数
        public MemberRechargeRuleVm()
        {
            Refresh();
        }

        public void Refresh()
        {
            //所有充值活动
            ObservableCollection<TMActivities> list = MemberConnect.SearchTMActivities(new TMActivities()
                {
                    _activity_type = 1
                });
            // The list is cleared and rebuilt only when at least one activity comes back; hotels
            // are fetched only in that case.
            if (list.Count > 0)
            {
                ObservableCollection<THHotel> hHotels = HotelConnect.SearchHHotelList(new THHotel());
                MemberRechargeRuleList.Clear();
                foreach (TMActivities item in list)
                {
                    var tmpRule = new MemberRechargeRuleModel();
                    // Looks up the member type by the activity's _card_typeid; if none is found,
                    // TUMemberType stays unset.
                    var tempList = UserConnect.SearchUMemberType(new TUMemberType() { _id = item._card_typeid });
                    if (tempList.Count > 0)
                    {
                        tmpRule.TUMemberType = tempList[0];
                    }
                    tmpRule.TMActivities = item;
                    // Left empty if a hotel code has no matching hotel, because FirstOrDefault returns
                    // null.
                    var hotel = hHotels.FirstOrDefault(x => x._hotel_code == item._hotel_code);
                    tmpRule.HotelName = hotel != null ? hotel._name : null;
                    MemberRechargeRuleList.Add(tmpRule);
                    
                }
            }
        }
        #endregion

        #region 成员

        private ObservableCollection<MemberRechargeRuleModel> _memberRechargeRuleList = new ObservableCollection<MemberRechargeRuleModel>();

        private MemberRechargeRuleModel _selectedMemberRechargeRule = new MemberRechargeRuleModel();



        #endregion

        #region 公共属性
        /// <summary>
        /// 添加充值活动
        /// </summary>
        public ICommand AddCommand
        {
            // Each read returns a new command.
            get { return new DelegateCommand(AddRechargeActivity); }
        }
        private void AddRechargeActivity()
        {
            // Clearing the selection first means the dialog gets null, while editing passes the
            // chosen row.
            SelectedMemberRechargeRule = null;
          
            //弹出添加充值活动窗口
            var addrechargeactivity = new AddAndEditRechargeActivity(SelectedMemberRechargeRule)
            {
                Owner = Application.Current.MainWindow
            };
            addrechargeactivity.ShowDialog();
            // ShowDialog blocks until the dialog closes, so the reload picks up whatever the
            // dialog saved.
            Refresh();
        }

        /// <summary>
        /// 编辑充值活动
        /// </summary>
        public ICommand EditCommand
        {
            get { return new DelegateCommand<MemberRechargeRuleModel>(EditRechargeActivity); }
        }
        private void EditRechargeActivity(MemberRechargeRuleModel obj)
        {
            SelectedMemberRechargeRule = obj;
        
            //弹出编辑充值活动窗口
            var addrechargeactivity = new AddAndEditRechargeActivity(SelectedMemberRechargeRule)
            {
                Owner = Application.Current.MainWindow
            };
            addrechargeactivity.ShowDialog();
            Refresh();
        }

        /// <summary>
        /// 删除选定充值活动
        /// </summary>
        public ICommand DelCommand
        {
            get { return new DelegateCommand<MemberRechargeRuleModel>(DeleteRechargeActivity); }
        }

        //删除操作
        private void DeleteRechargeActivity(MemberRechargeRuleModel obj)
        {
            SelectedMemberRechargeRule = obj;
            // Fetches the detail rows for this activity id so they can be sent to the delete call
            // with it.
            var itemList = MemberConnect.QueryTMActivities(new TMActivities()
                {
                    _id = SelectedMemberRechargeRule.TMActivities._id
                });
            if (itemList.Count > 0)
            {
                foreach (MemberRechargeRuleModel item in itemList)
                {
                    // Each detail row adds one store-value mode and one present rule to the lists
                    // of the selected model.
                    SelectedMemberRechargeRule.TmStoreValueModeList.Add(item.TMStoreValueMode);
                    SelectedMemberRechargeRule.TmAmountPresentRuleList.Add(item.TMAmountPresentRule);
                }
            }
            
            String delStr = MemberConnect.DeleteRechargeActivivies(SelectedMemberRechargeRule);
            // An error is detected only when the returned string equals Constants.ERROR0; any
            // other result counts as success.
            if (delStr.Equals(Constants.ERROR0))
            {
                CustomShowMessage.ShowMessage.Invoke(null, new EventHandlerArgs() { Message = Constants.ERROR0 });
            }
            else
            {
                CustomShowMessage.ShowMessage.Invoke(null, new EventHandlerArgs() { Message = Constants.SUCCESS });

                // Clearing here is needed because Refresh leaves the list as it is when no
                // activities remain. Without it, deleting the last activity would leave that row
                // on screen.
                MemberRechargeRuleList.Clear();
                Refresh();
            }
        }
        //充值活动
        public ObservableCollection<MemberRechargeRuleModel> MemberRechargeRuleList
        {
            get { return _memberRechargeRuleList; }
            set { _memberRechargeRuleList = value; RaisePropertyChanged("MemberRechargeRuleList"); }
        }
        //充值活动模型
        public MemberRechargeRuleModel SelectedMemberRechargeRule
        {
            get { return _selectedMemberRechargeRule; }
            set { _selectedMemberRechargeRule = value; RaisePropertyChanged("SelectedMemberRechargeRule"); }
        }
        #endregion
        /***连锁不绑定酒店***/
        public Visibility LinkVisibility
        {
            get { return _LinkVisibility; }
            set { _LinkVisibility = value; RaisePropertyChanged("LinkVisibility"); }
        }
        public bool LinkVisible
        {
            get { return _LinkVisible; }
            set { _LinkVisible = value; RaisePropertyChanged("LinkVisible"); }
        }
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets Prism reuse this instance for every navigation to this view.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            //如果是连锁不绑定酒店
            if (HotelConnect.IsLinkHotelVesion())
            {
                // In the chain version, the controls start hidden and are shown only if the user
                // has a hotel code.
                LinkVisibility = Visibility.Collapsed;
               
                LinkVisible = false;
                if(!string.IsNullOrEmpty(User.GetUser()._hotel_code))
                {
                    LinkVisibility = Visibility.Visible;
                    
                    LinkVisible = true;
                }
            }
            else
            {
                // Outside the chain version, the controls are always shown.
                LinkVisibility = Visibility.Visible;
                
                LinkVisible = true;
            }
        }
    }
}
