/*
 * View model for a paged list of a hotel's SMS templates, filtered by review state, two levels of
 * type, template function and a keyword. The constructor fills the filter lists, each led by an
 * "全部" entry, selects those entries, and runs the first search. SearchData turns the current
 * selections into a MyTemplate query and replaces Page and SelectTemplateList with the service
 * result. Add, edit, import, submit-for-review and delete commands call the service or open modal
 * dialogs. Afterwards they search again from Constants.PageIndex, so any paging position is lost.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Threading;
using Model;
using Model.UserModels;
using Model.UserService;
using Model.ServiceConnect;
using Common.ViewModelBase;
using Common;
using Microsoft.Practices.Prism.Commands;
using SmsManagement.View;
using System.Windows;
using Common.Event;

namespace SmsManagement.ViewModel
{
    public class TemplateManageVM : BaseViewModel
    {
        #region 属性和变量

        /// <summary>
        /// Set when the view pushes null into SelectedState, cleared when it pushes a real state.
        /// </summary>
        private bool _flag;
        private bool _isShow;

        private ObservableCollection<SmsCheckState> _StateList;
        private SmsCheckState _SelectedState;
        private string _KeyString;

        private List<LevelInfo> _FirstType;
        private LevelInfo _SelectedFirst;
        private List<LevelInfo> _SecondType;
        private LevelInfo _SelectedSecond;

        private List<TempletFunInfo> _TempletFunInfo;
        private TempletFunInfo _SelectTempletFun;

        private ObservableCollection<MyTemplate> _SelectTemplateList;
        private MyTemplate _SelectTemplate;

        private DataPage<MyTemplate> _page;
        /// <summary>
        /// Label text exposed for binding, with change notification on every set.
        /// </summary>
        private string _isremark = "更多>>";
        public string IsRemark
        {
            get { return _isremark; }
            set
            {
                _isremark = value;
                RaisePropertyChanged("IsRemark");
            }
        }

        public bool IsShow
        {
            get { return _isShow; }
            set { _isShow = value; RaisePropertyChanged("IsShow"); }
        }

        public ObservableCollection<SmsCheckState> StateList
        {
            // Lazily created, so Refush can call Clear before anything has assigned the list.
            get { return _StateList ?? (_StateList = new ObservableCollection<SmsCheckState>()); }
            set { _StateList = value; RaisePropertyChanged("StateList"); }
        }
        public SmsCheckState SelectedState
        {
            // Never returns null; before any assignment it hands back a blank state, so SearchData
            // can always read Code.
            get { return _SelectedState ?? (_SelectedState = new SmsCheckState()); }
            set
            {
                // A null from the binding does not clear the selection: the previous state is kept
                // and _flag records the null.
                if (value == null)
                {
                    _flag = true;
                    value = _SelectedState;
                }
                else
                {
                    _flag = false;
                }

                _SelectedState = value;
                RaisePropertyChanged("SelectedState");
            }
        }
        public string KeyString
        {
            get { return _KeyString; }
            set { _KeyString = value; RaisePropertyChanged("KeyString"); }
        }

        public List<LevelInfo> FirstType
        {
            get
            {
                // The first read seeds a "全部" entry, so a newly created list already holds its
                // select-all item.
                if (_FirstType == null)
                {
                    _FirstType = new List<LevelInfo>();
                    _FirstType.Add(new LevelInfo { name = "全部" });
                }
                return _FirstType;
            }
            set { _FirstType = value; RaisePropertyChanged("FirstType"); }
        }
        public LevelInfo SelectedFirst
        {
            // Lazy default objects here and in the other selection getters keep SearchData free of
            // null checks.
            get { return _SelectedFirst ?? (_SelectedFirst = new LevelInfo()); }
            set { _SelectedFirst = value; RaisePropertyChanged("SelectedFirst"); }
        }

        public List<LevelInfo> SecondType
        {
            get
            {
                if (_SecondType == null)
                {
                    _SecondType = new List<LevelInfo>();
                    _SecondType.Add(new LevelInfo { name = "全部" });
                }
                return _SecondType;
            }
            set { _SecondType = value; RaisePropertyChanged("SecondType"); }
        }
        public LevelInfo SelectedSecond
        {
            get { return _SelectedSecond ?? (_SelectedSecond = new LevelInfo()); }
            set { _SelectedSecond = value; RaisePropertyChanged("SelectedSecond"); }
        }
        public List<TempletFunInfo> TempletFunInfo
        {
            get
            {
                if (_TempletFunInfo == null)
                {
                    _TempletFunInfo = new List<TempletFunInfo>();
                    _TempletFunInfo.Add(new TempletFunInfo { functionDesc = "全部" });
                }
                return _TempletFunInfo;
            }
            set { _TempletFunInfo = value; RaisePropertyChanged("TempletFunInfo"); }
        }
        public TempletFunInfo SelectTempletFun
        {
            get { return _SelectTempletFun ?? (_SelectTempletFun = new TempletFunInfo()); }
            set { _SelectTempletFun = value; RaisePropertyChanged("SelectTempletFun"); }
        }
        public ObservableCollection<MyTemplate> SelectTemplateList
        {
            get { return _SelectTemplateList ?? (_SelectTemplateList = new ObservableCollection<MyTemplate>()); }
            set { _SelectTemplateList = value; RaisePropertyChanged("SelectTemplateList"); }
        }
        public MyTemplate SelectTemplate
        {
            get { return _SelectTemplate ?? (_SelectTemplate = new MyTemplate()); }
            set { _SelectTemplate = value; RaisePropertyChanged("SelectTemplate"); }
        }

        public DataPage<MyTemplate> Page
        {
            // Replaced wholesale by each search rather than updated in place.
            get { return _page ?? (_page = new DataPage<MyTemplate>()); }
            set
            {
                _page = value;
                RaisePropertyChanged("Page");
            }
        }

        #endregion
        public TemplateManageVM()
        {
            // The order matters: the lists and selections must exist before SearchData reads them
            // to build the first query.
            Refush();
            InitData();
            SearchData(Constants.PageIndex,Constants.Pagesize);
        }
        private void Refush()
        {
            StateList.Clear();
            // Created without a Code, so choosing it sends the default Code value as the status
            // filter.
            StateList.Add(new SmsCheckState { State = "全部" });
            // The label-to-code mapping is 待审核 3, 审核中 0, 已审核 1, 审核失败 2, and ExecCheckComm writes 0
            // to match 审核中.
            StateList.Add(new SmsCheckState { State = "待审核", Code = 3 });
            StateList.Add(new SmsCheckState { State = "审核中", Code = 0 });
            StateList.Add(new SmsCheckState { State = "已审核", Code = 1 });
            StateList.Add(new SmsCheckState { State = "审核失败", Code = 2 });
            // First cannot throw here, because the entry was added two lines above.
            SelectedState = StateList.Where(cc => cc.State == "全部").First();
        }

        private void InitData()
        {
            //查询一级类型       
            _FirstType = new List<LevelInfo>();
            // Rebuilding the field directly, without notification, yields exactly one "全部" entry,
            // followed by the first-level types from the service.
            _FirstType.Add(new LevelInfo { name = "全部" });
            FirstType.AddRange(UserConnect.SearchFirstType(new LevelInfo()));
            SelectedFirst = this.FirstType.Where(cc => cc.name == "全部").First();

            //查询二级类型
            SecondType.AddRange(UserConnect.SearchSecondType(new LevelInfo()));
            SelectedSecond = this.SecondType.Where(cc => cc.name == "全部").First();
            //查询模板类型
            _TempletFunInfo = new List<TempletFunInfo>();
            // Rebuilt the same way as the first-level list, so the select-all entry is always
            // first.
            _TempletFunInfo.Add(new TempletFunInfo { functionDesc = "全部" });
            TempletFunInfo.AddRange(UserConnect.SearchTempletFunInfo(new TempletFunInfo()));
            SelectTempletFun = this.TempletFunInfo.Where(cc => cc.functionDesc == "全部").First();

        }
        public void SearchData(int pageIndex, int pageSize)
        {
            MyTemplate query = new MyTemplate();
            // Scopes every query to the current user's hotel code.
            query.hotelCode = User.GetHotel()._qlyhotelcode;
            // With "全部" selected, the codes come from entries built with only a name, so they
            // carry default values.
            query.firstType = SelectedFirst.typeCode;
            query.secondType = SelectedSecond.typeCode;
            query.content = KeyString;
            query.auditingStatus = SelectedState.Code;
            query.functionCode = SelectTempletFun.functionCode;
            PageUtil currPage = new PageUtil();
            currPage._pageIndex = pageIndex;
            currPage._pagesize = pageSize;
            // The service returns both the page metadata and its rows, and the list binding is
            // switched to that page's rows.
            Page = UserConnect.SearchMyTemplate(query, currPage);
            SelectTemplateList = Page.List;
        }
        public void ExecSelectFirstComm()
        {
            // Queries only the children of the selected first-level type, then puts a fresh "全部"
            // at index 0 before publishing the list.
            List<LevelInfo> a = UserConnect.SearchSecondType(new Model.UserService.LevelInfo { parentCode = SelectedFirst.typeCode });
            a.Insert(0, new Model.UserService.LevelInfo { name = "全部" });
            SecondType = a;
            // Resets the second-level selection to the new "全部" object, because the old selection
            // belongs to the replaced list.
            SelectedSecond = this.SecondType.Where(cc => cc.name == "全部").First();
        }
        #region 命令

        public DelegateCommand AddFromTempletdDB
        {
            get
            {
                // Each read builds a new command, and its can-execute check always returns true.
                return new DelegateCommand(ExecAddToComm, CanExecAddToFirst);
            }
        }
        void ExecAddToComm()
        {
            SelectComTemplateToHotel seat = new SelectComTemplateToHotel();
            seat.Owner = Application.Current.MainWindow;
            // ShowDialog blocks until the picker closes, so the refresh runs afterward whatever
            // the outcome.
            seat.ShowDialog();
            SearchData(Constants.PageIndex,Constants.Pagesize);
        }
        bool CanExecAddToFirst()
        {
            return true;
        }

        public DelegateCommand<Object> SearchSmsTemplet
        {
            get
            {
                return new DelegateCommand<Object>(ExecSelectComm, CanExecSelect);
            }
        }
        void ExecSelectComm(Object o)
        {
            SearchData(Constants.PageIndex,Constants.Pagesize);
        }
        bool CanExecSelect(Object o)
        {
            return true;
        }

        public DelegateCommand AddTemplet
        {
            get
            {
                return new DelegateCommand(ExecAddComm, CanExecAdd);
            }
        }
        void ExecAddComm()
        {
            AddOrEditSmsTempalte seat = new AddOrEditSmsTempalte();
            seat.Owner = Application.Current.MainWindow;
            seat.ShowDialog();
            SearchData(Constants.PageIndex,Constants.Pagesize);
        }
        bool CanExecAdd()
        {
            return true;
        }

        public DelegateCommand<Object> CheckTemplate
        {
            get
            {
                return new DelegateCommand<Object>(ExecCheckComm, CanExecCheck);
            }
        }
        void ExecCheckComm(Object o)
        {
            // The command parameter must be a boxed int template id; anything else fails the cast
            // before any service call.
            int templateId = (int)o;
            // Fetches the stored template so only its status changes before it is written back
            // whole.
            MyTemplate a = UserConnect.GetMyTemplateById(templateId.ToString());
            //变更为审核中状态
            a.auditingStatus = 0;

            string result = UserConnect.EditMyTemplate(a);
            // Only the exact string "Success" counts as success; any other reply shows
            // Constants.ERROR0 and the list is not refreshed.
            if (result.Equals("Success"))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                SearchData(Constants.PageIndex,Constants.Pagesize);
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });
            }
        }
        bool CanExecCheck(Object o)
        {
            return true;
        }

        public DelegateCommand<Object> EditTemplate
        {
            get
            {
                return new DelegateCommand<Object>(ExecEditComm, CanExecEdit);
            }
        }
        void ExecEditComm(Object o)
        {
            int templateId = (int)o;
            MyTemplate a = UserConnect.GetMyTemplateById(templateId.ToString());
            // Opens the shared add/edit dialog in edit mode with the freshly fetched template.
            AddOrEditSmsTempalte seat = new AddOrEditSmsTempalte(a, true);
            seat.Owner = Application.Current.MainWindow;
            seat.ShowDialog();
            // Re-queries after the modal closes, whether or not anything was saved.
            SearchData(Constants.PageIndex,Constants.Pagesize);
        }
        bool CanExecEdit(Object o)
        {
            return true;
        }

        public DelegateCommand<Object> DeleteTemplate
        {
            get
            {
                return new DelegateCommand<Object>(ExecDeleteComm, CanExecDelete);
            }
        }
        void ExecDeleteComm(Object o)
        {
            int templateId = (int)o;
            // Deletes by id as a string and treats the reply the same way as the review submission
            // does.
            string a = UserConnect.DeleteMyTemplate(templateId.ToString());
            if (a.Equals("Success"))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                SearchData(Constants.PageIndex,Constants.Pagesize);
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });
            }
        }
        bool CanExecDelete(Object o)
        {
            return true;
        }

        #endregion
    }
}
