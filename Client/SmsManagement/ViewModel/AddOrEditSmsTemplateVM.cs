/*
 * View model for creating or editing one of the user's own SMS templates. On construction InitData
 * fills three pick lists (first-level type, second-level type, function module) from UserConnect,
 * each headed by a "全部" placeholder that starts selected. The edit constructor then reselects the
 * entries matching the stored template. ExecSelectFirstComm reloads the second-level list for the
 * chosen first type. Both save commands copy the content and the three selected codes into MyTemp,
 * stop if DataCheck finds a placeholder still chosen, call EditMyTemplate or AddOrEditTemplate
 * according to IsEdit, and on "Success" send "CloseEditSmsTempalte" through the Messenger; they
 * differ only in the auditingStatus written.
 */
namespace SmsManagement.ViewModel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Event;
    using Common;
    using Microsoft.Practices.Prism.Commands;
    using GalaSoft.MvvmLight.Messaging;
    using Model.HotelService;

    public class AddOrEditSmsTemplateVM : Common.ViewModelBase.BaseViewModel
    {
        #region 变量声明
        /// <summary>
        /// Starts at 1 so the count shown before GetSmsNum first runs is one message.
        /// </summary>
        private int _NumMess = 1;
        /// <summary>
        /// Stays false in the parameterless constructor; decides whether a save calls
        /// EditMyTemplate or AddOrEditTemplate.
        /// </summary>
        private bool IsEdit;
        private List<Model.UserService.LevelInfo> _FirstType;
        private Model.UserService.LevelInfo _SelectedFirst;
        private List<Model.UserService.LevelInfo> _SecondType;
        private Model.UserService.LevelInfo _SelectedSecond;
        private List<Model.UserService.TempletFunInfo> _TempletFunInfo;
        private Model.UserService.TempletFunInfo _SelectTempletFun;
        private string _SmsContent;
        private Model.UserService.MyTemplate _myTemplate;
        #endregion

        #region 构造函数

        /// <summary>
        /// Used for a new template: MyTemp is created lazily by its getter, so the hotel code and
        /// login name can be written straight into it after the lists are loaded.
        /// </summary>
        public AddOrEditSmsTemplateVM()
        {
            InitData();
            MyTemp.hotelCode = Common.User.GetHotel()._qlyhotelcode;//获取酒店编号
            MyTemp.loginName = Common.User.GetUser()._name;//获取登录账号
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="myTemplate">自制短信模板</param>
        /// <param name="isEdit">编辑模式</param>
        public AddOrEditSmsTemplateVM(Model.UserService.MyTemplate myTemplate, bool isEdit)
        {
            // InitData must run first, because the three lookups below search the lists it fills.
            InitData();
            IsEdit = isEdit;
            MyTemp = myTemplate;
            // Each of these three lines fetches the template again by id. First() throws
            // InvalidOperationException if no list entry carries the stored code.
            SelectedFirst = FirstType.Where(cc => cc.typeCode == Model.ServiceConnect.UserConnect.GetMyTemplateById(myTemplate.id.ToString()).firstType).First();
            SelectedSecond = SecondType.Where(cc => cc.typeCode == Model.ServiceConnect.UserConnect.GetMyTemplateById(myTemplate.id.ToString()).secondType).First();
            SelectTempletFun = TempletFunInfo.Where(cc => cc.functionCode == Model.ServiceConnect.UserConnect.GetMyTemplateById(myTemplate.id.ToString()).functionCode).First();
            // The content is assigned before GetSmsNum so that the count reflects the loaded text.
            SmsContent = myTemplate.content;
            GetSmsNum();
        }

        #endregion
        #region 属性
        /// <summary>
        /// Counts SMS segments for the content prefixed with 【hotel name】. Null content gives 0.
        /// Any text up to 70 characters, including an empty string, gives 1. Longer text is split
        /// into 67-character parts, rounded up: 71 characters gives 71/67 = 1 remainder 4, so 2;
        /// 134 gives exactly 2.
        /// </summary>
        public void GetSmsNum()
        {
            string con = "【" + Common.User.GetHotel()._name + "】" + SmsContent;
            if (SmsContent != null)
            {
                if (con.Length > 70)
                {
                    NumMess = con.Length % 67 == 0 ? con.Length / 67 : con.Length / 67 + 1;
                }
                else
                {
                    NumMess = 1;
                }
            }
            else
            {
                NumMess = 0;
            }

        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // The lists are built through the backing fields, so no PropertyChanged is raised for
            // them here. The placeholder is added first so it sits at index 0 ahead of the service
            // results, and it has no typeCode.
            _FirstType = new List<Model.UserService.LevelInfo>();
            _FirstType.Add(new Model.UserService.LevelInfo { name = "全部" });
            FirstType.AddRange(Model.ServiceConnect.UserConnect.SearchFirstType(new Model.UserService.LevelInfo()));
            // Selection is matched by name, so if a service entry is also named "全部", First()
            // still picks the placeholder because it comes first.
            SelectedFirst = FirstType.Where(cc => cc.name == "全部").First();
            _SecondType = new List<Model.UserService.LevelInfo>();
            _SecondType.Add(new Model.UserService.LevelInfo { name = "全部" });
            // Called with an empty criteria object, not with a parentCode as in
            // ExecSelectFirstComm.
            SecondType.AddRange(Model.ServiceConnect.UserConnect.SearchSecondType(new Model.UserService.LevelInfo()));
            SelectedSecond = SecondType.Where(cc => cc.name == "全部").First();
            _TempletFunInfo = new List<Model.UserService.TempletFunInfo>();
            _TempletFunInfo.Add(new Model.UserService.TempletFunInfo { functionDesc = "全部" });
            TempletFunInfo.AddRange(Model.ServiceConnect.UserConnect.SearchTempletFunInfo(new Model.UserService.TempletFunInfo()));
            SelectTempletFun = TempletFunInfo.Where(cc => cc.functionDesc == "全部").First();
        }

        /// <summary>
        ///一级分类
        /// </summary>
        public List<Model.UserService.LevelInfo> FirstType
        {
            // Lazily falls back to a list holding only the placeholder, so bindings never see
            // null.
            get
            {
                if (_FirstType == null)
                {
                    _FirstType = new List<Model.UserService.LevelInfo>();
                    _FirstType.Add(new Model.UserService.LevelInfo { name = "全部" });
                }
                return _FirstType;
            }
            set
            {
                _FirstType = value;
                RaisePropertyChanged("FirstType");
            }
        }

        /// <summary>
        /// 选择的一级分类
        /// </summary>
        public Model.UserService.LevelInfo SelectedFirst
        {
            get
            {
                // Never returns null: a blank LevelInfo with unset fields stands in, and its name
                // is not "全部".
                if (_SelectedFirst == null)
                    _SelectedFirst = new Model.UserService.LevelInfo();
                return _SelectedFirst;

            }
            set
            {
                _SelectedFirst = value;
                RaisePropertyChanged("SelectedFirst");
            }
        }

        /// <summary>
        /// 二级分类
        /// </summary>
        public List<Model.UserService.LevelInfo> SecondType
        {
            get
            {
                if (_SecondType == null)
                {
                    _SecondType = new List<Model.UserService.LevelInfo>();
                    _SecondType.Add(new Model.UserService.LevelInfo { name = "全部" });
                }
                return _SecondType;
            }
            set
            {
                _SecondType = value;
                RaisePropertyChanged("SecondType");
            }
        }

        public Model.UserService.LevelInfo SelectedSecond
        {
            // Same fallback as SelectedFirst: a blank LevelInfo instead of null.
            get
            {
                if (_SelectedSecond == null)
                    _SelectedSecond = new Model.UserService.LevelInfo();
                return _SelectedSecond;

            }
            set
            {
                _SelectedSecond = value;
                RaisePropertyChanged("SelectedSecond");
            }
        }

        /// <summary>
        /// 功能模块
        /// </summary>
        public List<Model.UserService.TempletFunInfo> TempletFunInfo
        {
            get
            {
                if (_TempletFunInfo == null)
                {
                    _TempletFunInfo = new List<Model.UserService.TempletFunInfo>();
                    _TempletFunInfo.Add(new Model.UserService.TempletFunInfo { functionDesc = "全部" });
                }
                return _TempletFunInfo;
            }
            set
            {
                _TempletFunInfo = value;
                RaisePropertyChanged("TempletFunInfo");
            }
        }

        public Model.UserService.TempletFunInfo SelectTempletFun
        {
            // Falls back to a blank TempletFunInfo, whose functionDesc is unset.
            get
            {
                if (_SelectTempletFun == null)
                    _SelectTempletFun = new Model.UserService.TempletFunInfo();
                return _SelectTempletFun;

            }
            set
            {
                _SelectTempletFun = value;
                RaisePropertyChanged("SelectTempletFun");
            }
        }

        /// <summary>
        /// 模板条数
        /// </summary>
        public int NumMess
        {
            get
            {
                return _NumMess;
            }
            set
            {
                _NumMess = value;
                RaisePropertyChanged("NumMess");
            }
        }


        public string SmsContent
        {
            get
            {
                return _SmsContent;
            }
            set
            {
                _SmsContent = value;
                RaisePropertyChanged("SmsContent");
            }
        }

        public Model.UserService.MyTemplate MyTemp
        {
            get
            {
                // Lazily created on first access, so callers can assign fields without a null
                // check.
                return _myTemplate ?? (_myTemplate = new Model.UserService.MyTemplate());
            }
            set
            {
                _myTemplate = value;
                RaisePropertyChanged("MyTemp");
            }
        }


        /// <summary>
        /// 一级分类选择命令
        /// </summary>
        public void ExecSelectFirstComm()
        {
            // Reloads the second level filtered by the chosen first type's typeCode and puts the
            // placeholder back at index 0. Assigning through the properties raises
            // PropertyChanged, and the previous second-level choice is discarded.
            List<Model.UserService.LevelInfo> List = Model.ServiceConnect.UserConnect.SearchSecondType(new Model.UserService.LevelInfo { parentCode = SelectedFirst.typeCode });
            List.Insert(0, new Model.UserService.LevelInfo { name = "全部" });
            SecondType = List;
            SelectedSecond = SecondType.Where(cc => cc.name == "全部").First();
        }
        #endregion
        #region 保存审批
        public DelegateCommand SaveAndCheckComm
        {
            get
            {
                // A new DelegateCommand is built on every get.
                return new DelegateCommand(ExecSaveAndCheckComm, CanExecSaveAndCheckComm);
            }
        }

        private void ExecSaveAndCheckComm()
        {
            string result = string.Empty;
            // Save-and-submit writes auditingStatus 0; the plain save writes 3.
            MyTemp.auditingStatus = 0;
            MyTemp.content = SmsContent;
            MyTemp.firstType = SelectedFirst.typeCode;
            MyTemp.secondType = SelectedSecond.typeCode;
            MyTemp.functionCode = SelectTempletFun.functionCode;
            // DataCheck returns true when the input is invalid. MyTemp has already been
            // overwritten by this point, so a rejected save still leaves those fields changed.
            if (DataCheck())
            {
                return;
            }
            if (IsEdit)
            {
                result = Model.ServiceConnect.UserConnect.EditMyTemplate(MyTemp);
            }
            else
            {
                result = Model.ServiceConnect.UserConnect.AddOrEditTemplate(MyTemp);
            }
            if (result.Equals("Success"))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                // Closing the editor is left to whichever receiver listens for this string
                // message.
                Messenger.Default.Send<string>("CloseEditSmsTempalte");
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });
            }
        }

        private bool CanExecSaveAndCheckComm()
        {
            return true;
        }
        #endregion
        #region 保存
        public DelegateCommand SaveNewTemplateComm
        {
            get
            {
                return new DelegateCommand(ExecSaveComm, CanExecSaveComm);
            }
        }

        private void ExecSaveComm()
        {
            string result = string.Empty;
            // Plain save writes auditingStatus 3; the rest of the flow matches
            // ExecSaveAndCheckComm.
            MyTemp.auditingStatus = 3;
            MyTemp.content = SmsContent;
            MyTemp.firstType = SelectedFirst.typeCode;
            MyTemp.secondType = SelectedSecond.typeCode;
            MyTemp.functionCode = SelectTempletFun.functionCode;
            if (DataCheck())
            {
                return;
            }
            if (IsEdit)
            {
                result = Model.ServiceConnect.UserConnect.EditMyTemplate(MyTemp);
            }
            else
            {
                result = Model.ServiceConnect.UserConnect.AddOrEditTemplate(MyTemp);
            }
            if (result.Equals("Success"))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                Messenger.Default.Send<string>("CloseEditSmsTempalte");
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });
            }
        }

        #endregion

        #region 数据验证
        /// <summary>
        /// Checks all three selections independently, so up to three messages can appear at once.
        /// It returns true to mean that at least one placeholder is still selected.
        /// </summary>
        private bool DataCheck()
        {
            bool result = false;
            if (SelectedFirst.name == "全部")
            {
                result = true;
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "一级分类不能选择全部" });
            }
            if (SelectedSecond.name == "全部")
            {
                result = true;
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "二级分类不能选择全部" });
            }
            if (SelectTempletFun.functionDesc == "全部")
            {
                result = true;
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "功能模板不能选择全部" });
            }

            return result;
        }
        private bool CanExecSaveComm()
        {
            return true;
        }
        #endregion
    }
}
