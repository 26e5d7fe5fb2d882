/*
 * Takes a cash payment for an order. The shared account list passed in by the caller may already
 * hold minibar goods added through AddGoods. OkClick appends the cash receipt and sends every
 * entry in the list to the server in one save, with the current shift number. It then prints the
 * list with a template picked by the printer code, and reports the server's reply. The result is
 * kept in AccountsOrders.IsVerifyPassword, which the constructor clears and OkClick returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.ViewModelBase;
using System.Collections.ObjectModel;
using Common.Event;
using Model.UserModels;
using Model.UserService;
using Model.HotelModels;
using Common;
using Model.SystemService;
using Common.Print;
using Model.HotelService;
using Model.ServiceConnect;

namespace Reception.ViewModel
{
    /// <summary>
    /// 现金结算VM
    /// </summary>
    public class PayCashVm : BaseViewModel
    {

        AccountsOrder _accountsOrders;
        /// <summary>
        /// 账单
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            get
            {
                if (_accountsOrders == null)
                {
                    _accountsOrders = new AccountsOrder();
                }

                return _accountsOrders;
            }
            set
            {
                _accountsOrders = value;
                this.RaisePropertyChanged("AccountsOrders");
            }
        }

        //消费账目
        ObservableCollection<Accounts> _thAccounts;
        public ObservableCollection<Accounts> ThAccountsList
        {
            get
            {
                if (_thAccounts == null)
                {
                    _thAccounts = new ObservableCollection<Accounts>();
                }

                return _thAccounts;
            }
            set
            {
                _thAccounts = value;
                this.RaisePropertyChanged("ThAccountsList");
            }
        }

        /// <summary>
        /// The order and the list are the caller's own objects, so changes made here show up in the
        /// calling view. IsVerifyPassword starts as false, so a cancelled dialog reads as not paid.
        /// </summary>
        public PayCashVm(AccountsOrder accountsorder, ObservableCollection<Accounts> thAccountsList)
        {
            AccountsOrders = accountsorder;
            ThAccountsList = thAccountsList;
            AccountsOrders.IsVerifyPassword = false;
        }

        /// <summary>
        /// 添加选中的迷你吧商品：商品编码为付款方式，其库存所在仓库
        /// </summary>
        public void AddGoods(GoodsStoreClient goods, string title)
        {
            // Adds a line to the shared list only; nothing is saved until OkClick. The document
            // number falls back to RelaCode when there is no order number. The money is unit price
            // times quantity, for example 12.50 × 3 = 37.50.
            ThAccountsList.Add(new Accounts
            {
                _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                _room_code = AccountsOrders._room_code,
                _room_no = AccountsOrders._room_no,
                _business_type = Constants.YYXM_SR_XF_KFB,
                _business_detail = title,
                _payment_method = goods._goods_code,
                _warehousecode = goods._warehouse_Code,
                _num = goods.CustomNum,
                _money = goods.CustomPrice * goods.CustomNum,
                _creater = User.GetUser()._user_id,
                _remark = goods.CustomMemo,
            });
        }

        /// <summary>
        /// 确认
        /// </summary>
        /// <returns></returns>
        public bool OkClick()
        {
            // Amounts below 0.01, negative ones included, are rejected, and so are null amounts.
            if (AccountsOrders.PayDeposit == null ||
                AccountsOrders.PayDeposit < 0.01m)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "金额要大于0" });
                return false;
            }
            // Declared outside the try so the catch block can take the receipt back out of the
            // list when the save did not succeed.
            Accounts newAccounts = null;
            bool saved = false;
            try
            {
                string classno = HotelConnect.SearchHShiftNo();
                newAccounts = new Accounts
                {
                    _no =AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                    _room_code =AccountsOrders._room_code,
                    _room_no =AccountsOrders._room_no,
                    _business_type = Constants.YYXM_JS_SK_XJ,
                    _business_detail = "结算-收款-现金",
                    _payment_method = Constants.Paymethod2,
                    _money =AccountsOrders.PayDeposit,
                    _creater = User.GetUser()._user_id,
                    _remark =AccountsOrders.Depositmemo,
                    _num = 1,
                };
                // The receipt is added to the caller's list before the save. If the save fails,
                // the entry is taken out of that list again.
                ThAccountsList.Add(newAccounts);

                ObservableCollection<THAccounts> hAccountsesList = new ObservableCollection<THAccounts>();
                // Copies each entry, the new receipt included, into a THAccounts for saving. The
                // shift number and _archives_no come from this call and this order for every row,
                // not from the entries.
                foreach (THAccounts item in ThAccountsList.Select(item => new THAccounts
                {
                    _no =item._no,
                    _room_code =item._room_code,
                    _room_no =item._room_no,
                    _warehousecode =item._warehousecode,
                    _num =item._num,
                    _money =item._money,
                    _class_no =classno,
                    _archives_no=AccountsOrders._archives_no,
                    _creater =item._creater,
                    _remark =item._remark,
                    _business_type =item._business_type,
                    _business_detail =item._business_detail,
                    _payment_method =item._payment_method
                }))
                {
                    hAccountsesList.Add(item);
                }

                // The service returns a status string rather than a bool. Only an exact match with
                // Constants.SUCCESS counts as saved; whatever text comes back is also the message
                // shown afterwards.
                string length = HotelConnect.SaveMinibarHAccounts(hAccountsesList);
                saved = length.Equals(Constants.SUCCESS);
                AccountsOrders.IsVerifyPassword = saved;
                if (!saved)
                {
                    ThAccountsList.Remove(newAccounts);
                }

                /////////动态设置标签//////////
                PrintClass printClass = new PrintClass();
                string xml = string.Empty;
                // The printer code chooses between two templates. Any other code leaves xml empty
                // and prints nothing, and the save result is not affected either way.
                string printcode = printClass.IsPrint(null);

                List<object> dic = new List<object>();
                // The printed list is the shared list as it stands after the save, so a failed
                // save prints without the cash receipt.
                foreach (Accounts list in ThAccountsList)
                {
                    printClass.List.Add(list);
                }
                dic.Add(AccountsOrders);
                if (printcode.Equals(Constants.PRINTCODE1))
                {
                    xml = "MyXmlGoods.xml";
                    printClass.ConvertToDic(xml, User.GetHotel()._name + Constants.JZD, dic);
                }
                else if (printcode.Equals(Constants.PRINTCODE76))
                {
                    xml = "MyXmlGoods76.xml";
                    printClass.ConvertToDic(xml, User.GetHotel()._name + Constants.JZD, dic);
                }

                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = length });
            }
            catch (Exception ex)
            {
                // An exception thrown after a successful save, for example while printing, leaves
                // saved true. The receipt then stays in the list and the method still returns
                // true.
                AccountsOrders.IsVerifyPassword = saved;
                if (!saved && newAccounts != null)
                {
                    ThAccountsList.Remove(newAccounts);
                }
                // Only the three known error texts are shown as they are; any other exception
                // shows the generic Constants.EXCEPTION message.
                if (ex.Message.Equals(Constants.ERROR0) || ex.Message.Equals(Constants.ERROR3) || ex.Message.Equals(Constants.ERROR6))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.EXCEPTION });
                }
            }

            // Returns the flag rather than a local value, so callers can read the same outcome
            // later from AccountsOrders.
            return AccountsOrders.IsVerifyPassword;
        }
    }
}
