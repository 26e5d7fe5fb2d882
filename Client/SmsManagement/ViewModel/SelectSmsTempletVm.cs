/*
 * Lets the user pick one of the current hotel's own SMS templates and hands it back through the
 * MVVM Light Messenger. The filter setup matches the common-template picker: three lists, each
 * headed by a "全部" entry that starts out selected, filled in InitData before the first page is
 * loaded. SearchData asks UserConnect.SearchMyTemplate for templates of the logged-in hotel that
 * match the filters, and SelectedFirstType reloads the second-level list after the first-level
 * choice changes. ConfirmCom sends the selected template and then a close message.
 */
using Common;
using Common.Command;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace SmsManagement.ViewModel
{
    /// <summary>
    /// 公共模板的VM
    /// </summary>
    public class SelectSmsTempletVm : BaseViewModel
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
        /// <summary>
        /// Replaced as a whole by each search with the List of the returned page.
        /// </summary>
        private ObservableCollection<MyTemplate> _SelectTemplateList;
        private MyTemplate _SelectTemplate;
        private DataPage<MyTemplate> _page;
        #endregion
        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public SelectSmsTempletVm()
        {
            //加载数据
            this.InitData();
            // Must follow InitData, because the query reads the selections that InitData sets.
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
            // The "全部" entry is added first, so the First lookup below selects it rather than any
            // server entry.
            this._FirstType.Add(new LevelInfo { name = "全部" });
            this.FirstType.AddRange(UserConnect.SearchFirstType(new LevelInfo { }));
            // The setter raises the SelectedFirst change, so the bound combo box shows "全部".
            this.SelectedFirst = this.FirstType.Where(cc => cc.name == "全部").First();
            this._SecondType = new List<LevelInfo>();
            this._SecondType.Add(new LevelInfo { name = "全部" });//默认赋值为空
            // Holds whatever SearchSecondType returns for an empty query object, with no parent
            // filter, until SelectedFirstType replaces it.
            this.SecondType.AddRange(UserConnect.SearchSecondType(new LevelInfo { }));
            this.SelectedSecond = this.SecondType.Where(cc => cc.name == "全部").First();
            //模板分类
            this._TempletFunInfo = new List<TempletFunInfo>();
            this._TempletFunInfo.Add(new TempletFunInfo { functionDesc = "全部" });
            // The template-function list uses functionDesc as its display text, so "全部" is matched
            // on that field.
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
                if (this._FirstType == null)
                {
                    // If the field was never set, the getter builds a one-entry "全部" list, so a
                    // binding read before InitData still gets a list.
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
                // Returns an empty LevelInfo rather than null, so typeCode can be read without a
                // null check.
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
        public ObservableCollection<MyTemplate> SelectTemplateList
        {
            get
            {
                // Never returns null; an empty collection is created and cached on the first read.
                return this._SelectTemplateList ?? (this._SelectTemplateList = new ObservableCollection<MyTemplate>());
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
        public MyTemplate SelectTemplate
        {
            get
            {
                // When nothing is selected this returns a blank MyTemplate, and ConfirmCom sends
                // that object all the same.
                return this._SelectTemplate ?? (this._SelectTemplate = new MyTemplate());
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
        public DataPage<MyTemplate> Page
        {
            get
            {
                // Returns an empty page until the first search replaces it.
                return this._page ?? (this._page = new DataPage<MyTemplate>());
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
            // Always reloads from Constants.PageIndex with Constants.Pagesize.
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
            // Sends the selected template with the token "SelectedMyTemplate", so only recipients
            // registered for that token receive it.
            Messenger.Default.Send<object>(SelectTemplate, "SelectedMyTemplate");
            // Sent after the template, so a receiver gets the selection before the close request
            // arrives.
            Messenger.Default.Send<string>("CloseSelectTemplate");
        }

        #endregion
        #endregion
        /// <summary>
        /// 查询数据
        /// </summary>
        public void SearchData(int pageIndex, int pageSize)
        {
            MyTemplate smVo = new MyTemplate();
            // Unlike the common-template search, this filters on auditingStatus and on the hotel
            // code, so only templates of the logged-in hotel come back.
            smVo.auditingStatus = 1;//查询已发布的状态
            smVo.firstType = this.SelectedFirst.typeCode;
            smVo.secondType = this.SelectedSecond.typeCode;
            smVo.content = this.KeyString;//关键字查询
            smVo.hotelCode = User.GetHotel()._qlyhotelcode;//是哪个酒店的本地模板
            // While "全部" is selected, functionCode stays unset, just like the category codes
            // above.
            smVo.functionCode = this.SelectTempletFun.functionCode;
            //查询
            this.Page = UserConnect.SearchMyTemplate(smVo, new PageUtil { _pageIndex = pageIndex, _pagesize = pageSize });
            // Both setters raise change notifications, so a bound grid shows the rows of the new
            // page.
            this.SelectTemplateList = this.Page.List;
        }

        /// <summary>
        /// 一级大分类联动小类
        /// </summary>
        public void SelectedFirstType()
        {
            // Uses the selected first-level typeCode as parentCode; while "全部" is selected, that
            // code is unset.
            List<LevelInfo> SecondTypeList = UserConnect.SearchSecondType(new LevelInfo { parentCode = this.SelectedFirst.typeCode });
            // Keeps "全部" at index 0; for example, two subtypes from the server give a three-entry
            // list.
            SecondTypeList.Insert(0, new LevelInfo { name = "全部" });
            this.SecondType = SecondTypeList;
            // The selection resets to "全部" so it does not keep a subtype from the previous
            // first-level category.
            this.SelectedSecond = this.SecondType.Where(cc => cc.name == "全部").First();
        }
    }
}
