/*
 * Backs the add/edit window for member-card upgrade rules. PromotionruleViewModel resolves it,
 * sets IsAdd and the rule in AddMPromotionrule, then calls the two list initializers, which fill
 * the old- and new-card type lists from the user service and preselect entries. SaveHandle checks
 * the chosen types and point values, copies them into a TMPromotionrule and sends it to the market
 * service; on success it raises NotfityViewEvent so the subscriber can refresh and close the
 * window. IsValid checks the rule's type codes through a one-entry property table.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.ControlDataSource;
using Common.Event;
using Common.ViewModelBase;
using Microsoft.Practices.Unity;
using Model;
using Model.HotelService;
using Model.MarketService;
using Model.ServiceConnect;
using Model.UserService;

namespace MarketManager.ViewModel
{
    /// <summary>
    /// 升级规则增加、编辑VM
    /// </summary>
    public class AddPromotionruleViewModel : BaseViewModel
    {
        private IUnityContainer _unity;
        public AddPromotionruleViewModel(IUnityContainer unity)
        {
            _unity = unity;

        }
        public override void OnDispose()
        {

        }
        private RelayCommand _saveCommand;
        /// <summary>
        /// 添加，保存命令
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // The command is created once on first read and ignores its parameter; every
                    // execution runs SaveHandle.
                    _saveCommand = new RelayCommand(param =>
                    {
                        SaveHandle();
                    });
                }
                return _saveCommand;
            }
        }

        /// <summary>
        /// Returns false after showing a message when the old and new selected types share a type
        /// code, and true otherwise; SaveHandle makes the same check itself.
        /// </summary>
        public bool CheckUserInput()
        {
            if (SelectMemberTypeItem._type_code.Equals(SelectMemberTypeNewItem._type_code))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = string.Empty });
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保存处理
        /// </summary>
        public void SaveHandle()
        {
            // Both selected items come from getters that create an empty TUMemberType when nothing
            // is selected, so the objects compared here are never null.
            if (SelectMemberTypeItem._type_code.Equals(SelectMemberTypeNewItem._type_code))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = @"原卡和新卡不能相同" });
                return;
            }

            // Both point fields are nullable ints; if either is null, the lifted comparison is
            // false and the save continues, while needpoint 100 with deductpoint 150 stops here.
            if (AddMPromotionrule._needpoint < AddMPromotionrule._deductpoint)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = @"扣除积分不能大于所需积分" });
                return;
            }

            // Id, points and remark come from the edited rule, but the type codes come from the
            // two combo selections, not from the rule's own _oldtypecode and _newtypecode.
            TMPromotionrule tMPromotionrule = new TMPromotionrule()
            {
                _id = _addMPromotionrule._id,
                _oldtypecode = SelectMemberTypeItem._type_code,
                _newtypecode = SelectMemberTypeNewItem._type_code,
                _needpoint = _addMPromotionrule._needpoint,
                _remark = _addMPromotionrule._remark,
                _deductpoint = _addMPromotionrule._deductpoint
            };
            // The service answers with a status string: SUCCESS notifies the list view model,
            // ERROR2 is shown as ERROR9, ERROR0 is shown as is, and any other reply shows nothing
            // and leaves the window open.
            string strMsg = MarketConnect.UpdateorAddMPromotionrule(tMPromotionrule);

            if (strMsg.Equals(Constants.SUCCESS))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.SUCCESS });
                // Raises NotfityViewEvent; PromotionruleViewModel hooks ExcuteRefresh to it, which
                // reloads the list and closes the window.
                OnNotfityViewEvent(null);

            }
            else if (strMsg.Equals(Constants.ERROR2))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR9 });
            }
            else if (strMsg.Equals(Constants.ERROR0))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR0 });
            }


        }

        /// <summary>
        /// 返回按钮返回上级
        /// </summary>
        private int _isback;

        /// <summary>
        /// PromotionruleViewModel sets this to 1 when it opens the window for adding; the edit path
        /// leaves it as it was.
        /// </summary>
        public int IsBack
        {
            get { return _isback; }
            set
            {
                _isback = value;
                RaisePropertyChanged("IsBack");
            }
        }

        private int? _needpoint;

        /// <summary>
        /// Reads and writes the edited rule's _needpoint through the backing field, not the lazy
        /// getter, and raises no change notification.
        /// </summary>
        public int? Needpoint
        {
            get { return _addMPromotionrule._needpoint; }
            set
            {
                _addMPromotionrule._needpoint = value;
            }
        }

        private MPromotionrule _addMPromotionrule;

        /// <summary>
        /// The getter creates an empty MPromotionrule on first read, so callers always get an
        /// object; in edit mode the setter receives the object passed to the edit command.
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
        /// WPF与ViewModel的交互
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        string error = null;
        /// <summary>
        /// Property names checked by IsValid; the single entry routes through GetValidationError to
        /// ValidateFirstName, which tests the rule's type codes.
        /// </summary>
        private static readonly string[] ValidatedProperties = 
        { 
            "_accruletype"
          
        };
        private string GetValidationError(string propertyName)
        {
            // Resets the shared error field on each call, so an unlisted property name yields
            // null, meaning valid.
            error = null;
            switch (propertyName)
            {
                case "_accruletype":
                    error = ValidateFirstName();
                    break;

            }

            return error;
        }
        /// <summary>
        /// Returns the first failing message, checking the old type before the new one, or null
        /// when both codes are present.
        /// </summary>
        private string ValidateFirstName()
        {
            if (IsStringMissing(AddMPromotionrule._oldtypecode))
            {
                return @"原卡类型不能为空！";
            }
            if (IsStringMissing(AddMPromotionrule._newtypecode))
            {
                return @"新卡类型不能为空！";
            }
            return null;
        }

        private static bool IsStringMissing(string value)
        {
            // Treats null, empty and whitespace-only strings alike; for example "  " counts as
            // missing.
            return
                string.IsNullOrEmpty(value) || value.Trim() == string.Empty;
        }
        /// <summary>
        /// WPF与ViewModel的交互
        /// </summary>
        public bool IsValid
        {
            // Valid only when no listed property returns an error; with the current table, that
            // means both type codes on AddMPromotionrule are set.
            get
            {
                foreach (string property in ValidatedProperties)
                {
                    if (GetValidationError(property) != null)
                        return false;
                }
                return true;
            }
        }
        /// <summary>
        /// 保存按钮是否可用
        /// </summary>
        public bool CanSave
        {
            get
            {
                return IsValid;
            }
        }
        /// <summary>
        /// 保存按钮是否可用
        /// </summary>
        public bool CanAdd
        {
            // The opposite of IsAdd: false while adding, true while editing.
            get
            {
                if (IsAdd)
                    return false;
                else
                {
                    return true;
                }
            }
        }

        public bool CanCannel
        {
            get
            {
                return true;
            }
        }
        private bool _isAdd;
        /// <summary>
        /// 添加还是编辑（true添加，false编辑）
        /// </summary>
        public bool IsAdd
        {
            get
            {
                return _isAdd;
            }
            set
            {
                _isAdd = value;
                RaisePropertyChanged("IsAdd");
            }
        }

        private ObservableCollection<TUMemberType> _memberTypelist;
        /// <summary>
        /// 会员类型
        /// </summary>
        public ObservableCollection<TUMemberType> MemberTypeList
        {
            get
            {
                if (_memberTypelist == null)
                {
                    _memberTypelist = new ObservableCollection<TUMemberType>();
                }
                return _memberTypelist;
            }
            set
            {
                _memberTypelist = value;
                RaisePropertyChanged("MemberTypeList");
            }
        }

        private TUMemberType _selectMemberTypeitem;
        /// <summary>
        /// 选中的会员类型
        /// </summary>
        public TUMemberType SelectMemberTypeItem
        {
            get
            {
                if (_selectMemberTypeitem == null)
                {
                    _selectMemberTypeitem = new TUMemberType();
                }
                return _selectMemberTypeitem;
            }
            set
            {
                _selectMemberTypeitem = value;
                RaisePropertyChanged("SelectMemberTypeItem");
            }
        }
        /// <summary>
        /// 初始化会员类型
        /// </summary>
        public void InitializeMemberTypeList()
        {
            // Clears first so that reopening does not duplicate entries, then loads every member
            // type with an empty filter.
            MemberTypeList.Clear();
            ObservableCollection<TUMemberType> tMemberTypeList = UserConnect.SearchUMemberType(new TUMemberType());
            if (tMemberTypeList != null)
            {
                // Drops the first type named "散客" from the fetched list before copying; if none
                // matches, FirstOrDefault yields null and nothing is removed.
                tMemberTypeList.Remove(tMemberTypeList.Where(p => p._type_name == "散客").FirstOrDefault());
                if (tMemberTypeList.Count() > 0)
                {
                    foreach (var tem in tMemberTypeList)
                    {
                        MemberTypeList.Add(tem);
                    }
                }
            }
            // With an empty list no selection is made, so SelectMemberTypeItem keeps its previous
            // value or the getter's empty placeholder.
            if (MemberTypeList.Count > 0)
            {
                // IsAdd, and for editing also AddMPromotionrule, must be set before this call.
                // Adding preselects the first type, while editing looks up the type named by the
                // rule's TypeNameOld, and First throws if no entry matches.
                if (IsAdd)
                {
                    SelectMemberTypeItem = MemberTypeList[0];
                }
                else
                {
                    SelectMemberTypeItem = MemberTypeList.First(r => r._type_name == AddMPromotionrule.TypeNameOld);
                }
            }
        }

        private ObservableCollection<TUMemberType> _memberTypeNewlist;
        /// <summary>
        /// 会员类型
        /// </summary>
        public ObservableCollection<TUMemberType> MemberTypeNewList
        {
            get
            {
                if (_memberTypeNewlist == null)
                {
                    _memberTypeNewlist = new ObservableCollection<TUMemberType>();
                }
                return _memberTypeNewlist;
            }
            set
            {
                _memberTypeNewlist = value;
                RaisePropertyChanged("MemberTypeNewList");
            }
        }

        private TUMemberType _selectMemberTypeNewitem;
        /// <summary>
        /// 选中的会员类型
        /// </summary>
        public TUMemberType SelectMemberTypeNewItem
        {
            get
            {
                if (_selectMemberTypeNewitem == null)
                {
                    _selectMemberTypeNewitem = new TUMemberType();
                }
                return _selectMemberTypeNewitem;
            }
            set
            {
                _selectMemberTypeNewitem = value;
                RaisePropertyChanged("SelectMemberTypeNewItem");
            }
        }
        /// <summary>
        /// 初始化会员类型
        /// </summary>
        public void InitializeMemberTypeNewList()
        {
            // Uses the same load and filtering as InitializeMemberTypeList, but into a separate
            // collection, so the new-type combo holds its own list.
            MemberTypeNewList.Clear();
            ObservableCollection<TUMemberType> tMemberTypeList = UserConnect.SearchUMemberType(new TUMemberType());
            if (tMemberTypeList != null)
            {
                tMemberTypeList.Remove(tMemberTypeList.Where(p => p._type_name == "散客").FirstOrDefault());
                if (tMemberTypeList.Count() > 0)
                {
                    foreach (var tem in tMemberTypeList)
                    {
                        MemberTypeNewList.Add(tem);
                    }
                }
            }
            if (MemberTypeNewList.Count > 0)
            {
                // Editing matches on TypeNameNew. Adding also picks index 0, so both combos start
                // on the same type and SaveHandle refuses them until the user changes one.
                if (IsAdd)
                {
                    SelectMemberTypeNewItem = MemberTypeNewList[0];
                }
                else
                {
                    SelectMemberTypeNewItem = MemberTypeNewList.First(r => r._type_name == AddMPromotionrule.TypeNameNew);
                }
            }
        }
    }
}
