/*
 * Lets the user browse common SMS templates and copy one into the current hotel's own templates.
 * On construction the view model fills three filter lists: first-level category, second-level
 * category and template function. Each list is headed by a "全部" entry that starts out selected,
 * and the first page of templates is then loaded with those filters. The search command re-runs
 * the query from the first page, and ExecSelectFirstComm reloads the second-level list after the
 * first-level choice changes. The add command builds a MyTemplate from the selected row and saves
 * it through UserConnect, and results reach the view through bound properties, CustomShowMessage
 * and string messages on the MVVM Light Messenger.
 */
using Common;
using Common.Command;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace SmsManagement.ViewModel
{
    /// <summary>
    /// 添加公共模板至本地模板
    /// </summary>
    public class SelectComTemplateToHotelVM : BaseViewModel
    {
        #region 字段
        /// <summary>
        /// Created on the first read of ConfirmCommand and reused on every later read.
        /// </summary>
        private RelayCommand _ConfirmCommand;
        private string _KeyString;
        private List<LevelInfo> _FirstType;
        private LevelInfo _SelectedFirst;
        private List<LevelInfo> _SecondType;
        private LevelInfo _SelectedSecond;
        private List<TempletFunInfo> _TempletFunInfo;
        private TempletFunInfo _SelectTempletFun;
        private ObservableCollection<ComTemplate> _SelectTemplateList;
        private ComTemplate _SelectTemplate;
        /// <summary>
        /// Holds the page object from the last server search; SelectTemplateList is taken from its
        /// List.
        /// </summary>
        private DataPage<ComTemplate> _page;
        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public SelectComTemplateToHotelVM()
        {
            ////加载数据
            this.InitData();
            // Runs after InitData, so the first query reads the "全部" selections, whose category
            // and function codes are never set.
            this.SearchData(Constants.PageIndex, Constants.Pagesize);
        }
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            //级联下拉的功能描述
            this._FirstType = new List<LevelInfo>();
            // The "全部" entry is added before the server results, so it sits at index 0 and the
            // First lookup below finds it before any server entry that might have the same name.
            this._FirstType.Add(new LevelInfo { name = "全部" });
            this.FirstType.AddRange(UserConnect.SearchFirstType(new LevelInfo { }));
            // Setting the value through the property raises the SelectedFirst change, so a bound
            // combo box shows "全部". First would throw if nothing matched, but the entry was just
            // added.
            this.SelectedFirst = this.FirstType.Where(cc => cc.name == "全部").First();
            this._SecondType = new List<LevelInfo>();
            // The second-level list holds whatever SearchSecondType returns for an empty query
            // object, with no parent filter, until ExecSelectFirstComm replaces it.
            this._SecondType.Add(new LevelInfo { name = "全部" });//默认赋值为空
            this.SecondType.AddRange(UserConnect.SearchSecondType(new LevelInfo { }));
            this.SelectedSecond = this.SecondType.Where(cc => cc.name == "全部").First();
            //模板分类
            this._TempletFunInfo = new List<TempletFunInfo>();
            this._TempletFunInfo.Add(new TempletFunInfo { functionDesc = "全部" });
            // Follows the same pattern for template functions, except that the "全部" entry is
            // matched on functionDesc instead of name.
            this.TempletFunInfo.AddRange(UserConnect.SearchTempletFunInfo(new TempletFunInfo { }));
            this.SelectTempletFun = this.TempletFunInfo.Where(cc => cc.functionDesc == "全部").First();
        }
        #endregion

        #region 属性

        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string KeyString
        {
            get { return _KeyString; }
            set
            {
                _KeyString = value;
                //触发INotifyPropertyChanged系列的事件通知
                this.RaisePropertyChanged("KeyString");
            }
        }

        /// <summary>
        /// 一级联动的大分类
        /// </summary>
        public List<LevelInfo> FirstType
        {
            get
            {
                // If the field was never set, a one-entry "全部" list is built here, so a binding
                // read before InitData still gets a list.
                if (this._FirstType == null)
                {
                    this._FirstType = new List<LevelInfo>();
                    this._FirstType.Add(new LevelInfo { name = "全部" });//默认赋值为空
                }
                return this._FirstType;
            }
            set
            {
                this._FirstType = value;
                //触发INotifyPropertyChanged系列的事件通知
                this.RaisePropertyChanged("FirstType");
            }
        }

        /// <summary>
        /// 选中大分类
        /// </summary>
        public LevelInfo SelectedFirst
        {
            get
            {
                // Returns an empty LevelInfo instead of null, so SearchData and
                // ExecSelectFirstComm can read typeCode without a null check.
                if (this._SelectedFirst == null)
                {
                    this._SelectedFirst = new LevelInfo();
                }
                return this._SelectedFirst;
            }
            set
            {
                this._SelectedFirst = value;
                //触发INotifyPropertyChanged系列的事件通知
                this.RaisePropertyChanged("SelectedFirst");
            }
        }

        /// <summary>
        /// 二级联动的小类
        /// </summary>
        public List<LevelInfo> SecondType
        {
            get
            {
                if (this._SecondType == null)
                {
                    this._SecondType = new List<LevelInfo>();
                    this._SecondType.Add(new LevelInfo { name = "全部" });//默认赋值为空
                }
                return this._SecondType;
            }
            set
            {
                this._SecondType = value;
                //触发INotifyPropertyChanged系列的事件通知
                this.RaisePropertyChanged("SecondType");
            }
        }

        /// <summary>
        /// 选中小分类
        /// </summary>
        public LevelInfo SelectedSecond
        {
            get
            {
                if (this._SelectedSecond == null)
                {
                    this._SelectedSecond = new LevelInfo();
                }
                return this._SelectedSecond;
            }
            set
            {
                this._SelectedSecond = value;
                //触发INotifyPropertyChanged系列的事件通知
                this.RaisePropertyChanged("SelectedSecond");
            }
        }

        /// <summary>
        /// 模板分类
        /// </summary>
        public List<TempletFunInfo> TempletFunInfo
        {
            get
            {
                if (this._TempletFunInfo == null)
                {
                    this._TempletFunInfo = new List<TempletFunInfo>();
                    this._TempletFunInfo.Add(new TempletFunInfo { functionDesc = "全部" });//默认赋值为空
                }
                return this._TempletFunInfo;
            }
            set
            {
                this._TempletFunInfo = value;
                //触发INotifyPropertyChanged系列的事件通知
                this.RaisePropertyChanged("TempletFunInfo");
            }
        }

        /// <summary>
        /// 选中的模板分类
        /// </summary>
        public TempletFunInfo SelectTempletFun
        {
            get
            {
                if (this._SelectTempletFun == null)
                {
                    this._SelectTempletFun = new TempletFunInfo();
                }
                return this._SelectTempletFun;
            }
            set
            {
                this._SelectTempletFun = value;
                //触发INotifyPropertyChanged系列的事件通知
                this.RaisePropertyChanged("SelectTempletFun");
            }
        }

        /// <summary>
        /// 模板记录集合
        /// </summary>
        public ObservableCollection<ComTemplate> SelectTemplateList
        {
            get
            {
                // Never returns null; an empty collection is created and cached on the first read.
                return this._SelectTemplateList ?? (this._SelectTemplateList = new ObservableCollection<ComTemplate>());
            }
            set
            {
                this._SelectTemplateList = value;
                //触发INotifyPropertyChanged系列的事件通知
                this.RaisePropertyChanged("SelectTemplateList");
            }
        }
        /// <summary>
        /// 选中的模板
        /// </summary>
        public ComTemplate SelectTemplate
        {
            get
            {
                // When nothing is selected this returns a blank ComTemplate whose id is unset.
                // ExecAddToComm tests that id to detect an empty selection.
                return this._SelectTemplate ?? (this._SelectTemplate = new ComTemplate());
            }
            set
            {
                this._SelectTemplate = value;
                //触发INotifyPropertyChanged系列的事件通知
                this.RaisePropertyChanged("SelectTemplate");
            }
        }

        /// <summary>
        /// 分页
        /// </summary>
        public DataPage<ComTemplate> Page
        {
            get
            {
                // Returns an empty page until the first search replaces it.
                return this._page ?? (this._page = new DataPage<ComTemplate>());
            }
            set
            {
                this._page = value;
                //触发INotifyPropertyChanged系列的事件通知
                this.RaisePropertyChanged("Page");
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 查找的Command
        /// </summary>
        public DelegateCommand<object> SearchSmsTemplet
        {
            get
            {
                // Builds a new DelegateCommand on each read, and its can-execute check always
                // returns true.
                return new DelegateCommand<object>(this.ExecSelectComm, this.CanExecSelect);
            }
        }
        #region SearchSmsTemplet命令方法
        private void ExecSelectComm(object o)
        {
            // Always starts again from Constants.PageIndex with Constants.Pagesize, so a new
            // search never keeps the page the user was on.
            this.SearchData(Constants.PageIndex, Constants.Pagesize);
        }

        private bool CanExecSelect(object o)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// 确定的Command
        /// </summary>
        public ICommand ConfirmCommand
        {
            get
            {
                // The cached RelayCommand ignores the parameter passed by the view.
                return this._ConfirmCommand ?? (this._ConfirmCommand = new RelayCommand(param => this.ConfirmCom()));
            }
        }
        #region ConfirmCommand命令方法
        private void ConfirmCom()
        {
            // Sends only the string "CloseSelectTemplate" as the message; no template goes with
            // it.
            Messenger.Default.Send<string>("CloseSelectTemplate");
        } 
        #endregion

        /// <summary>
        /// 与之相关联的查询下拉
        /// </summary>
        public void ExecSelectFirstComm()
        {
            // Passes the selected first-level typeCode as parentCode. While "全部" is selected, that
            // code is unset.
            List<LevelInfo> SecondTypeList = UserConnect.SearchSecondType(new LevelInfo { parentCode = this.SelectedFirst.typeCode });

            // Inserting at index 0 keeps "全部" on top; for example, three subtypes from the server
            // give a four-entry list.
            SecondTypeList.Insert(0, new LevelInfo { name = "全部" });
            this.SecondType = SecondTypeList;
            // The list is replaced through its setter so the view is notified. The selection is
            // reset to "全部" so it does not keep a subtype from the previous first-level category.
            this.SelectedSecond = this.SecondType.Where(cc => cc.name == "全部").First();
        }

        /// <summary>
        ///  添加至本地的Command
        /// </summary>
        public DelegateCommand AddToHoelComm
        {
            get
            {
                return new DelegateCommand(this.ExecAddToComm, this.CanExecAddToFirst);
            }
        }
        #region AddToHoelComm命令方法
        private void ExecAddToComm()
        {
            //添加至本地模板
            if (SelectTemplate.id == null)
            {
                // A blank selection ends here: a prompt is shown and nothing is saved.
                CustomShowMessage.ShowMessageEventHandler eventhandler = CustomShowMessage.ShowMessage;
                EventHandlerArgs item = new EventHandlerArgs();
                item.Message = "请选择要添加的模板!";
                eventhandler(null, item);
            }
            else
            {
                MyTemplate template = new MyTemplate();
                // Re-reads the template by id, but only its category and function codes are used;
                // the template code and content come from the selected row.
                ComTemplate cTemplate = UserConnect.GetComTemplateById(this.SelectTemplate.id.ToString());
                //加入公共模板的编号
                template.commonCode = this.SelectTemplate.templateCode;
                template.content = this.SelectTemplate.content;
                // The new template belongs to the current hotel and the logged-in user, both read
                // from User.
                template.hotelCode = User.GetHotel()._qlyhotelcode;
                template.loginName = User.GetUser()._name;
                // The category and function codes come from the server copy, not from the filters
                // the user set.
                template.firstType = cTemplate.firstType;
                template.secondType = cTemplate.secondType;
                template.functionCode = cTemplate.functionCode;
                //审核状态给个默认值
                template.auditingStatus = 1;
                //添加本地模板
                string returnId = UserConnect.AddOrEditTemplate(template);
                // Only the exact string "Success" counts as saved. Any other returned string shows
                // Constants.ERROR0 and sends no close message.
                if (returnId.Equals("Success"))
                {
                    // The success notice is shown first, and then the string message
                    // "CloseSelectComTemplateToHotel" is sent for any listener that closes this
                    // view.
                    CustomShowMessage.ShowMessageEventHandler eventhandler = CustomShowMessage.ShowMessage;
                    EventHandlerArgs item = new EventHandlerArgs();
                    item.Message = Constants.SUCCESS;
                    eventhandler(null, item);
                    //发送消息
                    Messenger.Default.Send<string>("CloseSelectComTemplateToHotel");
                }
                else
                {
                    CustomShowMessage.ShowMessageEventHandler eventhandler = CustomShowMessage.ShowMessage;
                    EventHandlerArgs item = new EventHandlerArgs();
                    item.Message = Constants.ERROR0;
                    eventhandler(null, item);
                }
            }
        }

        private bool CanExecAddToFirst()
        {
            return true;
        }
        #endregion
        #endregion

        /// <summary>
        /// 查询数据
        /// </summary>
        public void SearchData(int pageIndex, int pageSize)
        {
           
            // Builds the query object from the current filters. "全部" selections contribute unset
            // codes, and KeyString is passed through as it is, even when null.
            ComTemplate smVo = new ComTemplate();
            smVo.firstType = this.SelectedFirst.typeCode;
            smVo.secondType = this.SelectedSecond.typeCode;
            smVo.content = this.KeyString;//关键字查询
            smVo.status = 1;//查询已发布的状态
            smVo.functionCode = this.SelectTempletFun.functionCode;
            //查找公共模板
            this.Page = UserConnect.SearchComTemplate(smVo, new PageUtil { _pageIndex = pageIndex, _pagesize = pageSize });
            // Both setters raise change notifications, so a bound grid switches to the rows of the
            // new page.
            this.SelectTemplateList = this.Page.List;
        }
    }
}
