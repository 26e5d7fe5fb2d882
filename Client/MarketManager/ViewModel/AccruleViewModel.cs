/*
 * Lists the points accrual rules and deletes them. Refresh reads every type-2 activity with its
 * rule from MemberConnect. It then matches each one to a member type from UserConnect by the
 * activity's _card_typeid, for display. Deletion asks for confirmation, reports the outcome and
 * reloads the list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Event;
using Common.ShowWindow;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model.HotelService;
using Model.Member;
using Model.ServiceConnect;
using Model.UserService;

namespace MarketManager.ViewModel
{
    /// <summary>
    /// 积分规则VM: the points accrual rules, one activity (type 2) per member type, each with its rule.
    /// </summary>
    public class AccruleViewModel : BaseViewModel
    {
        /// <summary>Activity type of the points accrual activities (the server looks the member's rule up by it).</summary>
        public const int PointActivityType = 2;

        private IUnityContainer _unity;
        private IRegionManager _region;
        private ObservableCollection<MemberPointExchangeModel> _accruleList;

        public AccruleViewModel(IUnityContainer unity, IRegionManager region)
        {
            DisPlayName = "积分规则";
            _unity = unity;
            _region = region;
            Refresh();
        }

        /// <summary>积分规则集合</summary>
        public ObservableCollection<MemberPointExchangeModel> AccruleList
        {
            get { return _accruleList ?? (_accruleList = new ObservableCollection<MemberPointExchangeModel>()); }
            set { _accruleList = value; RaisePropertyChanged("AccruleList"); }
        }

        /// <summary>Reloads the rules and names each one's member type.</summary>
        public void Refresh()
        {
            // Only activities of PointActivityType are read, so other activity types never appear
            // here.
            var list = MemberConnect.QueryTMPointAccrule(new TMActivities { _activity_type = PointActivityType });
            ObservableCollection<TUMemberType> types = UserConnect.SearchUMemberType(new TUMemberType());
            foreach (MemberPointExchangeModel item in list)
            {
                // A rule whose _card_typeid matches no member type keeps a null
                // SelectTuMemberType.
                item.SelectTuMemberType = types.FirstOrDefault(x => x._id == item.TMActivities._card_typeid);
            }
            AccruleList = list;
        }

        /// <summary>删除</summary>
        public ICommand DelCommand
        {
            // A new command is built on every read; the row comes in as the parameter.
            get { return new DelegateCommand<MemberPointExchangeModel>(ExcuteDelCommand); }
        }

        private void ExcuteDelCommand(MemberPointExchangeModel obj)
        {
            // A null row, or any answer other than confirm, leaves everything as it is.
            if (obj == null || UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.TOOLTIPDEL) != true)
            {
                return;
            }
            // Only the rule is passed for deletion. Any reply other than success is shown as the
            // generic error.
            string strMsg = MemberConnect.DeletePointActivivies(obj.TMAccrule);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = strMsg == Constants.SUCCESS ? Constants.SUCCESS : Constants.ERROR0 });
            // The list is reloaded whether or not the delete worked.
            Refresh();
        }
    }
}
