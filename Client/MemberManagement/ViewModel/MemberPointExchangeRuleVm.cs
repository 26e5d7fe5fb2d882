/*
 * Loads the points exchange rules from the member service, fills in each rule's card member type
 * and hotel name, and exposes them for a list view. Refresh rebuilds MemberPointExchangeModelList
 * and is run at construction and again after every delete attempt. The delete command asks for
 * confirmation, sends the row's rule to the service, shows a message for the result string and
 * reloads. On navigation, the two Link properties are set together so that hotel-bound controls
 * are shown or hidden for the current user.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using Common.Event;
using Common.ShowWindow;
using Common.Utils;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using MemberManagement.ChildWindow;
using MemberManagement.View;
using Model.HotelService;
using Model.Member;
using Model.MemberService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;

namespace MemberManagement.ViewModel
{
    /// <summary>
    /// 积分兑换管理
    /// </summary>
    public class MemberPointExchangeRuleVm : BaseViewModel,INavigationAware
    {
        /// <summary>
        /// Backing list for the grid; the getter creates it lazily, and Refresh replaces it
        /// wholesale rather than editing it.
        /// </summary>
        private ObservableCollection<MemberPointExchangeModel> _memberPointExchangeModelList;

        private MemberPointExchangeModel _selectedMemberPointExchangeModel;
        private MemberPointExchangeModel _addMemberPointExchangeModel;
        /// <summary>
        /// Before the first navigation these two disagree: the Visibility default is Visible while
        /// the bool default is false, until OnNavigatedTo sets both.
        /// </summary>
        private Visibility _LinkVisibility;
        private bool _LinkVisible; 
        /// <summary>
        /// Loads the list as soon as the view model is created.
        /// </summary>
        public MemberPointExchangeRuleVm()
        {
            Refresh();
        }

        /// <summary>
        /// Each call sends one hotel query plus one member type query per rule, so its cost grows
        /// with the number of rules.
        /// </summary>
        public void Refresh()
        {
            // Only activities of type HDLX3 are loaded, which are the points exchange rules.
            MemberPointExchangeModelList = MemberConnect.QueryTmPointExchangeRule(new TMActivities()
                {
                    _activity_type = Constants.HDLX3
                });

            // With no rules, the hotel query is skipped entirely.
            if (MemberPointExchangeModelList.Count > 0)
            {
                //所有酒店
                ObservableCollection<THHotel> hHotels = HotelConnect.SearchHHotelList(new THHotel());
                foreach (MemberPointExchangeModel item in MemberPointExchangeModelList)
                {
                    // One member type query per rule; the first match supplies the card type.
                    ObservableCollection<TUMemberType> obc = UserConnect.SearchUMemberType(new TUMemberType() { _id = item.TMActivities._card_typeid});
                    // The hotel name is set only inside this branch, so a rule whose card type id
                    // matches no member type gets neither a card type nor a hotel name.
                    if (obc.Count > 0)
                    {
                        item.SelectTuMemberType = obc[0];
                        // The hotel name is left empty if a rule's hotel code has no matching hotel.
                        THHotel hotel = hHotels.FirstOrDefault(x => x._hotel_code == item.TMActivities._hotel_code);
                        item.HotelName = hotel != null ? hotel._name : null;
                    }
                }
            }
        }
        #region 公共属性
        /// <summary>
        /// 积分兑换活动列表
        /// </summary>
        public ObservableCollection<MemberPointExchangeModel> MemberPointExchangeModelList
        {
            get
            {
                if (_memberPointExchangeModelList == null)
                {
                    _memberPointExchangeModelList = new ObservableCollection<MemberPointExchangeModel>();
                }
                return _memberPointExchangeModelList;
            }
            set
            {
                _memberPointExchangeModelList = value;
                RaisePropertyChanged("MemberPointExchangeModelList");
            }
        }
        /// <summary>
        /// 积分兑换活动选中项
        /// </summary>
        public MemberPointExchangeModel SelectedMemberPointExchangeModel
        {
            // Never returns null; a blank model is created when nothing is selected.
            get
            {
                if (_selectedMemberPointExchangeModel == null)
                {
                    _selectedMemberPointExchangeModel = new MemberPointExchangeModel();
                }
                return _selectedMemberPointExchangeModel;
            }
            set { _selectedMemberPointExchangeModel = value; RaisePropertyChanged("SelectedMemberPointExchangeModel"); }
        }

        public ICommand DelCommand
        {
            // A new command is built on each read; the bound row arrives as the command parameter.
            get { return new DelegateCommand<MemberPointExchangeModel>(ExcuteDelCommand); }
        }

       //删除
        private void ExcuteDelCommand(MemberPointExchangeModel obj)
        {
            var messageResult = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.TOOLTIPDEL);
            // Does nothing unless the user confirms the delete.
            if (messageResult != true)
            {
                return;
            }
            // The row passed to the command becomes the selection, so the delete acts on that row
            // and not on whatever was selected before.
            SelectedMemberPointExchangeModel = obj;
            // The exchange rule part of the model is what is sent to the service, not its
            // TMActivities.
            var tmact = SelectedMemberPointExchangeModel.TMPointExchangeRule;
            var delStr = MemberConnect.DeletePointExchangeRuleActivivies(tmact);
            // ERROR0 is shown as is, ERROR2 is shown as ERROR8, and any other returned string is
            // treated as success.
            if (delStr.Equals(Constants.ERROR0))
            {
                CustomShowMessage.ShowMessage.Invoke(null, new EventHandlerArgs() { Message = Constants.ERROR0 });
            }
            //有充值活动关联时提示
            else if (delStr.Equals(Constants.ERROR2))
            {
                CustomShowMessage.ShowMessage.Invoke(null, new EventHandlerArgs() { Message = Constants.ERROR8 });
            }
            else
            {
                CustomShowMessage.ShowMessage.Invoke(null, new EventHandlerArgs() { Message = Constants.SUCCESS });

                // Empties the old collection, so any view still bound to it shows no rows before
                // the replacement is assigned.
                MemberPointExchangeModelList.Clear();
                // Reloads without card types and hotel names; the Refresh call below fills those
                // in again.
                MemberPointExchangeModelList = MemberConnect.QueryTmPointExchangeRule(new TMActivities()
                {
                    _activity_type = Constants.HDLX3
                });
            }
            // Runs after every outcome, including failures.
            Refresh();
        }

        /// <summary>
        /// 增加积分兑换活动
        /// </summary>
        public MemberPointExchangeModel AddMemberPointExchangeModel
        {
            get
            {
                if (_addMemberPointExchangeModel == null)
                {
                    _addMemberPointExchangeModel = new MemberPointExchangeModel();
                }
                return _addMemberPointExchangeModel;
            }
            set { _addMemberPointExchangeModel = value; RaisePropertyChanged("AddMemberPointExchangeModel"); }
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
        /// <summary>
        /// Returning true lets Prism reuse this instance for every navigation to its view, so the
        /// constructor's Refresh runs only once.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Nothing is saved or reset on leaving the view.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        /// <summary>
        /// In chain mode, hotel-bound controls are hidden unless the current user is tied to a
        /// hotel; otherwise they are always shown.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            //如果是连锁不绑定酒店
            if (HotelConnect.IsLinkHotelVesion())
            {
                LinkVisibility = Visibility.Collapsed;
              
                LinkVisible = false;
                // IsNullOrEmpty is used here, so a hotel code made only of spaces still counts as
                // being tied to a hotel.
                if(!string.IsNullOrEmpty(User.GetUser()._hotel_code))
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
