/*
 * Validates and saves one settlement record that is edited through the bound HSettlement property.
 * Save copies the edited record into a new THSettlement and forces its parent code to
 * Constants.YYXM_JS_ZDY. When the record has no code, Save builds one from a pinyin conversion of
 * the name. It then sends the copy through HotelConnect.UpdateorAddHSettlement and reports the
 * outcome with CustomShowMessage. ErrorTip carries the empty-name validation text, and IsEdit is a
 * bindable flag that Save never reads.
 */
using System;
using System.Text;
using Backstage.Control;
using Backstage.View;
using Common;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Command;
using Model;
using Model.Domain;
using Model.DomainWCF;
using Model.HotelService;
using Model.ServiceConnect;
using Model.Service;
using GalaSoft.MvvmLight.Messaging;
using Model.Report;
using Common.Utils;

namespace Backstage.ViewModel
{
    public class AddPayMethodViewModel : BaseViewModel
    {
        private string _errorTip;

        public AddPayMethodViewModel(THSettlement thSettlement)
        {
            HSettlement = thSettlement;
        }

        public string ErrorTip
        {
            get
            {
                return _errorTip;
            }
            set
            {
                _errorTip = value;
                RaisePropertyChanged("ErrorTip");
            }
        }
        private bool _isEdit;

        /// <summary>
        /// Returns false for a missing name, or when the service replies Constants.ERROR0 or
        /// Constants.ERROR2, and true otherwise. An empty name only sets ErrorTip and shows no
        /// message box; the service outcomes each show one.
        /// </summary>
        public bool Save()
        {
            if (IsStringMissing(HSettlement._name))
            {
                ErrorTip = "名称不能为空！";
                return false;
            }
            // Works on a copy, so the generated code and the parent code are never written back to
            // HSettlement. Saving the same uncoded object twice builds the code again.
            THSettlement _thSettlement = new THSettlement
            {
                _id = HSettlement._id,
                _code = HSettlement._code,
                _name = HSettlement._name,
                _type = HSettlement._type,
                _parent_code = Constants.YYXM_JS_ZDY,
                _system_default = HSettlement._system_default,
                _ischarge = HSettlement._ischarge,
                _isrefund = HSettlement._isrefund,
                _isjf = HSettlement._isjf
            };
            // Only a null code is generated; an empty-string code is sent as it is. The new code
            // is "YW-JS-ZDY-" followed by GetPingyin's conversion of the name.
            if (_thSettlement._code == null)
            {
                GetPingyin _pingyin = new GetPingyin();
                _thSettlement._code = "YW-JS-ZDY-" + _pingyin.Convert(HSettlement._name, false);
            }
            // Any reply other than ERROR0 or ERROR2 is treated as success.
            string reValue = HotelConnect.UpdateorAddHSettlement(_thSettlement);
            if (reValue.Equals(Constants.ERROR0))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "保存失败" });
                return false;
            }
            if (reValue.Equals(Constants.ERROR2))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "支付方式已存在" });
                return false;
            }
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "保存成功" });
            return true;
        }
        /// <summary>
        /// 是否是空或由空字符组成
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool IsStringMissing(string value)
        {
            // Whitespace-only input such as "   " trims to empty and counts as missing.
            return value == null || value.Trim() == string.Empty;
        }
        public bool IsEdit
        {
            get
            {
                return _isEdit;
            }
            set
            {
                _isEdit = value;
                RaisePropertyChanged("IsEdit");
            }
        }

        private THSettlement _hSettlement;

        public THSettlement HSettlement
        {
            // Created lazily, so Save and bindings always get an object even when the constructor
            // was given null.
            get { return _hSettlement ?? (_hSettlement = new THSettlement()); }
            set { _hSettlement = value; RaisePropertyChanged("HSettlement"); }
        }
    }
}
