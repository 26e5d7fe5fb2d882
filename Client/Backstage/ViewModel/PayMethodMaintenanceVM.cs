/*
 * Shows and maintains the list of custom payment methods. The list is loaded from
 * HotelConnect.SearchHSettlement, filtered by a parent-code constant. The constructor registers
 * the add-payment view model with the AddPayMethod region. ExcuteDelCommand confirms with the
 * user, asks the service to delete the row, and reports errors or reloads the list depending on
 * the returned code.
 */
using Backstage.View.Payment;
using Common;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model.ServiceConnect;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Model.HotelService;

namespace Backstage.ViewModel
{
    public class PayMethodMaintenanceVM : BaseViewModel, INotifyPropertyChanged
    {
        IUnityContainer _unity;
        IRegionManager _region;
        private ObservableCollection<THSettlement> _settlementList;
        private THSettlement _addSettlement;
        private bool _isAdd;

        public PayMethodMaintenanceVM(IUnityContainer unity, IRegionManager region)
        {
            DisPlayName = "支付方式维护";
            _unity = unity;
            _region = region;
            // When the AddPayMethod region is shown, Unity resolves the view model registered
            // under the name AddPayMethodViewModel.
            _region.RegisterViewWithRegion("AddPayMethod", () => _unity.Resolve<AddPayMethodViewModel>("AddPayMethodViewModel"));
            Refresh();
        }



        public void Refresh()
        {
            // The parent-code constant is passed wrapped in single quotes; the reload after a
            // delete uses the same filter.
            SettlementList = HotelConnect.SearchHSettlement(new THSettlement { _parent_code = "'" + Constants.YYXM_JS_ZDY + "'" });

        }

        public void ExcuteDelCommand(THSettlement obj)
        {
            // The row is stored in AddSettlement before asking, so its _name appears in the
            // confirmation text.
            AddSettlement = obj;
            if (MessageBox.Show("确认删除【" + AddSettlement._name + "】此支付方式？", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                string isok = HotelConnect.DeleteHSettlement(AddSettlement);
                // The delete reports through its return string. ERROR0 shows a failure message,
                // ERROR2 shows an already-in-use message, and any other value counts as success
                // and reloads the list.
                if (isok.Equals(Constants.ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "删除失败！" });
                }
                else if (isok.Equals(Constants.ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "此支付方式已使用！" });
                }
                else
                {
                    SettlementList.Clear();
                    try
                    {
                        SettlementList = HotelConnect.SearchHSettlement(new THSettlement { _parent_code = "'" + Constants.YYXM_JS_ZDY + "'" });
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }

        public ObservableCollection<THSettlement> SettlementList
        {
            get { return _settlementList ?? (_settlementList = new ObservableCollection<THSettlement>()); }
            set
            {
                _settlementList = value;
                RaisePropertyChanged("SettlementList");
            }
        }

        public THSettlement AddSettlement
        {
            // Created empty on first read, so bindings do not read null before a row is assigned.
            get { return _addSettlement ?? (_addSettlement = new THSettlement()); }
            set
            {
                _addSettlement = value;
                RaisePropertyChanged("AddSettlement");
            }
        }

        public bool IsAdd
        {
            get { return _isAdd; }

            set
            {
                _isAdd = value;
                RaisePropertyChanged("IsAdd");
            }
        }

        public bool CanAdd
        {
            get
            {
                // Recomputed from IsAdd on every read; it raises no change event of its own when
                // IsAdd changes.
                if (IsAdd)
                    return false;
                return true;
            }
        }

    }
}
