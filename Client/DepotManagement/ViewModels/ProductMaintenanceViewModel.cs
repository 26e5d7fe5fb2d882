/*
 * Backs a warehouse goods-maintenance screen. It loads the goods category tree, the goods list and
 * a sales-point filter from the warehouse and hotel services, and exposes commands for the view to
 * bind to. Refresh fetches a flat category list, and Bind links it into a tree whose root nodes
 * are kept in outputList. Every tree command (add, edit, save, cancel, delete) locates nodes in
 * that tree through FindDownward or FindDownwardEdit, so Refresh must have run first. Inline
 * editing state lives on the nodes themselves in IsAddFlag and IsVisibility. Goods commands open
 * the AddProduct dialog or change the stop flag and then reload the list, and ImportExcelToRoom
 * turns spreadsheet rows into goods with stock-in records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DepotManagement.ChildWindow;
using Model;
using Common;
using System.Linq;
using System.Text;
using Model.HotelService;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;
using Common.Utils;
using Common.Event;
using Common.ShowWindow;
using Common.ViewModelBase;
using System.Windows;
using Model.WWarehouseService;
using System.Data;
using WWarehouseService = Model.WWarehouseService;



namespace DepotManagement.ViewModels
{
    /// <summary>
    /// 商品管理
    /// </summary>
    public class ProductMaintenanceViewModel : BaseViewModel
    {
        /// <summary>
        /// 类型列表
        /// </summary>
        private ObservableCollection<WGoodsCategory> _twGoodsCategory1;
        /// <summary>
        /// Backing field for GoodsesList; the getter creates an empty collection on first read, so
        /// bindings never receive null.
        /// </summary>
        private ObservableCollection<WGoods> _twGoodsStores;
        /// <summary>
        /// Backing field for AddgGoods, assigned by the stop and delete commands to the goods item
        /// being acted on.
        /// </summary>
        private WGoods _addGoods;
        /// <summary>
        /// 建构式
        /// </summary>
        public ProductMaintenanceViewModel()
        {
            // All data loads synchronously here, so constructing the view model calls the services
            // at once, and any query exception propagates out of the constructor.
            Refresh();
        }

        /// <summary>
        /// 刷新类别
        /// </summary>
        public void Refresh()
        {
            // This empty list is replaced by the service result below; if the query throws, the
            // rethrow leaves the property holding this empty list.
            GoodsCategoryList = new ObservableCollection<WGoodsCategory>();
            WWarehouseService.TWGoodsCategory _wg = new WWarehouseService.TWGoodsCategory();
            try
            {

                // A filter object with nothing set on this side asks for the categories without
                // client-side criteria.
                GoodsCategoryList = WareHouseConnect.SearchWGoodsCategory(_wg);
                if (GoodsCategoryList != null && GoodsCategoryList.Count > 0)
                {
                    foreach (WGoodsCategory item in GoodsCategoryList)
                    {
                        // Old_Cate_Title keeps the title as loaded, alongside _cate_title, which
                        // the user can edit inline.
                        item.Old_Cate_Title = item._cate_title;//缓存值
                    }
                }
            }
            catch (Exception)
            {
                
                // The bare throw rethrows the original exception with its stack trace; nothing is
                // recovered here, and the same pattern repeats in the other query blocks.
                throw;
            }
            
            // Bind inserts a synthetic "全部分类" node into GoodsCategoryList and links every child
            // into its parent's TwGoodsCategories, so afterwards the flat list and the tree share
            // the same node objects.
            outputList = Bind(GoodsCategoryList);
            GoodsesList = new ObservableCollection<WGoods>();
            WWarehouseService.TWGoods _wgoods = new WWarehouseService.TWGoods();
            try
            {
                // Every goods-list query in this class passes "0" as the second argument; only the
                // name lookup in the import passes "1".
                GoodsesList = WareHouseConnect.SearchWGoods(_wgoods,"0");
            }
            catch (Exception)
            {
                
                throw;
            }
            try
            {
                // The parent code is sent with single quotes inside the string itself, and the
                // query is limited to the current user's hotel.
                SaleSizeList = ServiceConnect.HotelConnect.SearchHSettlement(new THSettlement { _parent_code="'YW-SR-XF'",_hotel_code = User.GetHotel()._hotel_code });
                // The "全部" entry with a null code is placed first, so searching with it selected
                // sends no sales-point code.
                SaleSizeList.Insert(0, new THSettlement { _name = "全部", _code = null });
                // _wgoods is the filter object just sent to SearchWGoods. If it carries a sale
                // size, the matching entry is selected (FirstOrDefault gives null when none
                // matches); otherwise the "全部" entry is selected.
                if (!string.IsNullOrEmpty(_wgoods._sale_size))
                {
                    SelectSaleSize = SaleSizeList.FirstOrDefault(x => x._code == _wgoods._sale_size);
                }
                else
                {
                    SelectSaleSize = SaleSizeList[0];
                }
            }
            catch (Exception)
            {
                
                throw;
            }
        }

        #region 属性
        /// <summary>
        /// Root nodes of the category tree, built by Bind and searched by all tree commands. This
        /// is a plain auto-property, so assigning it raises no property-change notification.
        /// </summary>
        public ObservableCollection<WGoodsCategory> outputList { get; set; }

        /// <summary>
        /// Links nodes in one pass. A node whose parent code is "-1" becomes a root; any other node
        /// is attached to the parent found by FindDownward. Because every node is still at the top
        /// level of the flat list, the parent is found whatever the order. Example: for [A(code
        /// "1", parent "-1"), B(code "2", parent "1")], the insert gives [全部分类, A, B], the roots
        /// are 全部分类 and A, and B goes into A.TwGoodsCategories. A node whose parent is not found
        /// appears nowhere in the tree.
        /// </summary>
        private ObservableCollection<WGoodsCategory> Bind(ObservableCollection<WGoodsCategory> nodes)
        {
            ObservableCollection<WGoodsCategory> outputList = new ObservableCollection<WGoodsCategory>();
            //添加全部分类按钮
            nodes.Insert(0, new WGoodsCategory { _cate_code = "0", _cate_title = "全部分类", _parent_cate_code = "-1" });

            for (int i = 0; i < nodes.Count; i++)
            {
                // "-1" marks a root; the synthetic node uses it too, so it is always the first
                // root.
                if (nodes[i]._parent_cate_code == "-1")
                {
                    outputList.Add(nodes[i]);
                }
                else
                {
                    // The synthetic node has code "0", so a category whose parent code is "0", as
                    // the import creates, is attached under 全部分类.
                    WGoodsCategory wgd = FindDownward(nodes, nodes[i]._parent_cate_code);
                    if (wgd != null)
                    {
                        wgd.TwGoodsCategories.Add(nodes[i]);
                    }
                }
            }
            return outputList;
        }

        /// <summary>
        /// 递归查找类别
        /// </summary>
        private WGoodsCategory FindDownward(ObservableCollection<WGoodsCategory> nodes, string id)
        {
            if (nodes == null)
            {
                return null;
            }
            for (int j = 0; j < nodes.Count; j++)
            {
                if (nodes[j]._cate_code == id)
                {
                    return nodes[j];
                }
                WGoodsCategory wgo = FindDownward(nodes[j].TwGoodsCategories, id);
                if (wgo != null)
                {
                    return wgo;
                }
            }
            return null;
        }


        /// <summary>
        /// 递归查找正在编辑类别
        /// </summary>
        /// <param name="nodes"></param>
        private WGoodsCategory FindDownwardEdit(ObservableCollection<WGoodsCategory> nodes)
        {
            if (nodes == null)
            {
                return null;
            }
            for (int j = 0; j < nodes.Count; j++)
            {
                if (nodes[j].IsVisibility == true)
                {
                    return nodes[j];
                }
                WGoodsCategory wgo = FindDownwardEdit(nodes[j].TwGoodsCategories);
                if (wgo != null)
                {
                    return wgo;
                }
            }
            return null;
        }
            
        /// <summary>
        /// 货品类别
        /// </summary>
        public ObservableCollection<WGoodsCategory> GoodsCategoryList
        {
            // Lazily creates an empty collection, so reads never return null even before Refresh
            // assigns one.
            get { return _twGoodsCategory1 ?? (_twGoodsCategory1 = new  ObservableCollection<WGoodsCategory>()); }
            set { 
                _twGoodsCategory1 = value;
                RaisePropertyChanged("GoodsCategoryList"); }
        }

        /// <summary>
        ///  仓库商品
        /// </summary>
        public ObservableCollection<WGoods> GoodsesList
        {
            get { return _twGoodsStores ?? (_twGoodsStores = new ObservableCollection<WGoods>()); }
            set { _twGoodsStores = value;
                RaisePropertyChanged("GoodsesList");
            }
        }

        /// <summary>
        /// 当前操作的货品
        /// </summary>
        public WGoods AddgGoods
        {
            // Reading before any command has set it returns a new empty WGoods rather than null.
            get { return _addGoods ?? (_addGoods = new WGoods()); }
            set { _addGoods = value;
                RaisePropertyChanged("AddgGoods"); }
        }
        #endregion

        #region 货品操作
        /// <summary>
        /// 添加物品
        /// </summary>
        /// <param name="obj"></param>
        private void ExecAdd(object obj)
        {
            // A category argument pre-fills the new goods item's category code; a null or
            // non-category argument leaves an empty WGoods.
            WGoodsCategory wgs = obj as WGoodsCategory;
            WGoods _wgoodsParameter = new WGoods();
            if (wgs != null)
            {
                //传参数货品编码
                _wgoodsParameter = new WGoods { _cate_code = wgs._cate_code };
            }
            var add = new AddProduct(_wgoodsParameter);
            add.Owner = System.Windows.Application.Current.MainWindow;
            // ShowDialog blocks until the dialog closes; Refresh then reloads categories, goods
            // and sales points, which rebuilds the tree and resets the sales-point selection.
            add.ShowDialog();
            Refresh();
        }

        /// <summary>
        /// 检验
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool CanExecAdd(object obj)
        {
            return true;
        }
        /// <summary>
        /// 添加
        /// </summary>
        public DelegateCommand<object> AddCommand
        {
            // Each read of the property builds a new command instance; CanExecAdd always returns
            // true, so the command is always enabled.
            get { return new DelegateCommand<object>(ExecAdd, CanExecAdd); }
        }
        #endregion

        /// <summary>
        /// 查询货品
        /// </summary>
        public ICommand SearchCommand
        {
            // The string parameter passed to the handler is ignored; the search uses SearchText
            // and SelectSaleSize.
            get { return new DelegateCommand<string>(ExcuteSearchCommand); }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="s"></param>
        private void ExcuteSearchCommand(string s)
        {
            //物品
            WWarehouseService.TWGoods _wgoods = new WWarehouseService.TWGoods
            {
                _goods_title = SearchText,
                _sale_size =SelectSaleSize._code
            };
            // Replaces the goods list with the results filtered by title text and the selected
            // sales-point code, which is null when "全部" is selected.
            GoodsesList = WareHouseConnect.SearchWGoods(_wgoods,"0");

        }

        /// <summary>
        /// Changing the text triggers no query; filtering happens only when SearchCommand runs.
        /// </summary>
        private string _searchText;
        /// <summary>
        /// 查询物品模糊词
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Replaced wholesale by Refresh; the getter creates an empty collection if nothing has
        /// been assigned yet.
        /// </summary>
        private ObservableCollection<THSettlement> _SaleSizeList;
        /// <summary>
        /// 销售点集合
        /// </summary>
        public ObservableCollection<THSettlement> SaleSizeList
        {
            get
            {
                if (_SaleSizeList == null)
                {
                    _SaleSizeList = new ObservableCollection<THSettlement>();
                }
                return _SaleSizeList;
            }
            set
            {
                this._SaleSizeList = value;
                RaisePropertyChanged("SaleSizeList");
            }
        }

        /// <summary>
        /// Initialised to an empty object, so the getter returns a non-null value until Refresh
        /// assigns a selection.
        /// </summary>
        private THSettlement _selectsalesize  = new THSettlement();

        /// <summary>
        /// 选中的销售点
        /// </summary>
        public THSettlement SelectSaleSize
        {
            get
            {
                return _selectsalesize;
            }
            set
            {
                _selectsalesize = value;
                RaisePropertyChanged("SelectSaleSize");
            }
        }

        #region 类别及操作
        /// <summary>
        /// 根据选择类型查询物品查询 --此处列表均为订阅 关注出发查询数据
        /// </summary>
        public void QueryWGoodsBySelectCategory(WGoodsCategory _wgoddscategory)
        {
            // A null selection is ignored, and the current goods list is kept.
            if (_wgoddscategory == null)
            {
                return;
            }
            //货品
            GoodsesList = new ObservableCollection<WGoods>();
            //查询条件
            WWarehouseService.TWGoods _tWGoods = new WWarehouseService.TWGoods();
            // Root nodes, including 全部分类, query with an empty filter, so selecting any top-level
            // node lists goods without a category filter. Other nodes filter by their own
            // _cate_code. The list is emptied before the query, so if the query throws the view
            // shows no goods.
            if (_wgoddscategory._parent_cate_code == "-1")
            {
                _tWGoods = new WWarehouseService.TWGoods();
            }
            else
            {
                _tWGoods = new  WWarehouseService.TWGoods {_cate_code = _wgoddscategory._cate_code };
            }
            try
            {
                GoodsesList = WareHouseConnect.SearchWGoods(_tWGoods,"0");
            }
            catch (Exception)
            {
                
                throw;
            }
        }

        /// <summary>
        /// 查询当前正在编辑的类别
        /// </summary>
        public void ChangedSelectedTreeView()
        {
            // Locates the node in edit mode. A pending new node is removed from its parent. An
            // existing node gets its title reloaded from the service, which discards the unsaved
            // edit, and leaves edit mode. This matches CancelTreeViewItemHandle, except that it
            // finds the node itself.
            WGoodsCategory wgfl = FindDownwardEdit(outputList);
            if (wgfl == null)
            {
                return;
            }
            if (wgfl.IsAddFlag  == true)
            {
                //新增节点
                WGoodsCategory wgfll = FindDownward(outputList, wgfl._parent_cate_code);
                if (wgfll != null)
                {
                    wgfll.TwGoodsCategories.Remove(wgfl);
                }
            }
            else
            {
                //失去焦点时重置
                //更改数据
                WWarehouseService.TWGoodsCategory _FindDownward = new WWarehouseService.TWGoodsCategory { _cate_code = wgfl._cate_code };
                // Queries by code and copies each returned title in turn, so the last match wins;
                // if nothing comes back, the edited title stays.
                ObservableCollection<WGoodsCategory> wgs = WareHouseConnect.SearchWGoodsCategory(_FindDownward);
                foreach (WGoodsCategory item in wgs)//一对一
                {
                    wgfl._cate_title = item._cate_title;
                }
                // Clearing IsVisibility ends edit mode, so FindDownwardEdit no longer returns this
                // node.
                wgfl.IsVisibility = false;
            }
        }

        #endregion


        #region treeViewSelecteditem 命令和添加操作
        /// <summary>
        /// 新增节点
        /// </summary>
        public ICommand AddTreeViewItemCommand
        {
            // Like the other command properties, this returns a new DelegateCommand on every read.
            get { return new DelegateCommand<WGoodsCategory>(AddTreeViewItemHandle); }
        }
        /// <summary>
        /// 删除节点
        /// </summary>
        public ICommand DeleteTreeViewItemCommand
        {
            get { return new DelegateCommand<WGoodsCategory>(DeleteTreeViewItemHandle); }
        }
        /// <summary>
        /// 更改节点
        /// </summary>
        public ICommand UpdateTreeViewItemCommand
        {
            get { return new DelegateCommand<WGoodsCategory>(UpdateTreeViewItemHandle); }
        }
        /// <summary>
        /// 保存节点
        /// </summary>
        public ICommand SaveTreeViewItemCommand
        {
            get { return new DelegateCommand<WGoodsCategory>(SaveTreeViewItemHandle); }
        }
        /// <summary>
        /// 取消节点
        /// </summary>
        public ICommand CancelTreeViewItemCommand
        {
            get { return new DelegateCommand<WGoodsCategory>(CancelTreeViewItemHandle); }
        }

        #endregion
        #region treeviewitem Command方法
        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="wgoods"></param>
        public void AddTreeViewItemHandle(WGoodsCategory wgoods)
        {
            if (wgoods == null)
            {
                return;
            }
            // The new child carries only its parent's code; its own _cate_code and _id are
            // assigned when it is saved. It is inserted at index 0, so it appears as the first
            // child.
            WGoodsCategory twg = new WGoodsCategory { _parent_cate_code = wgoods._cate_code };
            wgoods.TwGoodsCategories.Insert(0, twg);
            // IsAddFlag makes Save create rather than update, and makes Cancel and
            // ChangedSelectedTreeView remove the node rather than reload its title.
            twg.IsAddFlag = true;
            twg.IsVisibility = true;
            twg.IsSelected = true;
        }
        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="wgoods"></param>
        public void DeleteTreeViewItemHandle(WGoodsCategory wgoods)
        {
            // The confirmation comes first; only an explicit true continues, while false or a null
            // result (dialog dismissed) returns.
            var _Result = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.TOOLTIPDEL);
            if (!_Result.GetValueOrDefault() || !_Result.HasValue)
            {
                return;
            }
            if (wgoods == null)
            {
                return;
            }

            // Deletion is refused while any node in the tree is in edit mode.
            if (FindDownwardEdit(outputList) != null)
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                EventHandlerArgs args = new EventHandlerArgs { Message = "存在正在编辑或新增的类别" };

                handler(null, args);
                return;
            }

            // A node that was never saved has no _id, so there is nothing to delete on the server.
            if (!wgoods._id.HasValue)
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                EventHandlerArgs args = new EventHandlerArgs { Message = "该类别不存在" };

                handler(null, args);
                return;
            }
            // The parent is looked up so the node can be removed from the parent's children once
            // the server confirms.
            WGoodsCategory wgfl = FindDownward(outputList, wgoods._parent_cate_code);

            if (!String.IsNullOrEmpty(wgfl._cate_code) || !String.IsNullOrEmpty(wgfl._cate_title))
            {
                // 拼接参数
                WWarehouseService.TWGoodsCategory addParameter = new WWarehouseService.TWGoodsCategory
                {
                    _cate_title = wgoods._cate_title,
                    _cate_code = wgoods._cate_code,
                    _id = wgoods._id,
                    _isChanged = true,
                    _isDeleted = false
                };
               // SUCCESS removes the node locally without reloading the tree. ERROR2 reports that
               // goods still belong to the category. Any other result reports a save failure and
               // keeps the node.
               string _result= WareHouseConnect.DeleteWGoodsCategory(addParameter);

               if (_result.Equals(Constants.SUCCESS))
               {
                   wgfl.TwGoodsCategories.Remove(wgoods);
               }
               else if (_result.Equals(Constants.ERROR2))
               {
                   CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                   EventHandlerArgs args = new EventHandlerArgs { Message = "该类别下有物品存在" };

                   handler(null, args);
               }
               else
               {
                   CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                   EventHandlerArgs args = new EventHandlerArgs { Message = "保存失败" };

                   handler(null, args);
               }

            }
        }
        /// <summary>
        /// 更改节点
        /// </summary>
        /// <param name="wgoods"></param>
        public void UpdateTreeViewItemHandle(WGoodsCategory wgoods)
        {
            if (wgoods == null)
            {
                return;
            }
            // Puts an existing node into edit mode with IsAddFlag false, so Save sends an update
            // and Cancel reloads the stored title.
            wgoods.IsAddFlag = false;
            wgoods.IsVisibility = true;
            wgoods.IsSelected = true;
        }
        /// <summary>
        /// 保存节点
        /// </summary>
        /// <param name="wgoods"></param>
        public void SaveTreeViewItemHandle(WGoodsCategory wgoods)
        {
            if (wgoods == null)
            {
                return;
            }
            // An empty title blocks the save, and the node stays in edit mode.
            if (string.IsNullOrEmpty(wgoods._cate_title))
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                EventHandlerArgs args = new EventHandlerArgs { Message = "请输入类型名称" };

                handler(null, args);
                return;
            }

            // Edit mode ends before the server call, so after a failure the node shows the entered
            // title but is no longer being edited.
            wgoods.IsVisibility = false;
            GetPingyin pinYin = new GetPingyin();
            // The parent is found through the node's parent code; for a new node, the parent's
            // _cate_code becomes _parent_cate_code in the request.
            WGoodsCategory wgfl = FindDownward(outputList, wgoods._parent_cate_code);
            // 拼接参数
            WWarehouseService.TWGoodsCategory addParameter;
            //新增标记
            if (wgoods.IsAddFlag == true)
            {
                // A new category gets a fresh code from GetSerialNo(Constants.WFL) and _isChanged
                // false; _hotel_code comes from the node, which AddTreeViewItemHandle leaves
                // unset.
                addParameter = new WWarehouseService.TWGoodsCategory
                {
                    _cate_code = WareHouseConnect.GetSerialNo(Constants.WFL),
                    _cate_title = wgoods._cate_title,
                    _first_letter = !string.IsNullOrEmpty(wgoods._cate_title) ? pinYin.Convert(wgoods._cate_title, false) : string.Empty,
                    _hotel_code = wgoods._hotel_code,
                    _id = wgoods._id,
                    _isChanged = false,
                    _isDeleted = false,
                    _parent_cate_code = wgfl._cate_code,
                };
            }
            else
            {
                // An update sends only the title, its converted first letters and _id, with
                // _isChanged true.
                addParameter = new WWarehouseService.TWGoodsCategory
                {
                    _cate_title = wgoods._cate_title,
                    _first_letter = !string.IsNullOrEmpty(wgoods._cate_title) ? pinYin.Convert(wgoods._cate_title, false) : string.Empty,
                    _id = wgoods._id,
                    _isChanged = true,
                    _isDeleted = false,
                };
            }
            // ERROR0 reports a failure and returns, ERROR2 reports a duplicate category, and any
            // other result is shown as success.
            string _resultOperate = WareHouseConnect.UpdateorAddWGoodsCategory(addParameter);
            if (_resultOperate.Equals(Constants.ERROR0))
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                EventHandlerArgs args = new EventHandlerArgs { Message = "保存失败" };
                handler(null, args);
                return;
            }
            else if (_resultOperate.Equals(Constants.ERROR2))
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                EventHandlerArgs args = new EventHandlerArgs { Message = "该类别已存在" };
                handler(null, args);
            }else
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                EventHandlerArgs args = new EventHandlerArgs { Message = Constants.SUCCESS };
                handler(null, args);
                // After an add, the category is reread by its generated code to fill the node's
                // _id and _cate_code. A later delete needs _id, and adding children or goods needs
                // the code. First() throws if the query returns nothing.
                if (wgoods.IsAddFlag == true)
                {
                    /*  获取新添加的类别用于选择触发增删改（查询）操作。*/
                    WWarehouseService.TWGoodsCategory _twWGCategory = new WWarehouseService.TWGoodsCategory { _cate_code = addParameter._cate_code };
                    ObservableCollection<WGoodsCategory> addWGoodsCategoryParameter = WareHouseConnect.SearchWGoodsCategory(_twWGCategory);
                    wgoods._id = addWGoodsCategoryParameter.First()._id;
                    wgoods._cate_code = addWGoodsCategoryParameter.First()._cate_code;//保持数据 保存物品是所用属性
                }
            }
        }
        /// <summary>
        /// 取消节点
        /// </summary>
        /// <param name="wgoods"></param>
        public void CancelTreeViewItemHandle(WGoodsCategory wgoods)
        {
            if (wgoods == null)
            {
                return;
            }
            // Pending new nodes are dropped from their parent; existing nodes get the stored title
            // back and leave edit mode.
            if (wgoods.IsAddFlag == true)
            {
                WGoodsCategory wgfl = FindDownward(outputList, wgoods._parent_cate_code);
                if (wgfl != null)
                {
                    wgfl.TwGoodsCategories.Remove(wgoods);
                }
            }
            else
            {
                //失去焦点时重置
                //更改数据
                WWarehouseService.TWGoodsCategory _FindDownward = new WWarehouseService.TWGoodsCategory { _cate_code = wgoods._cate_code };
                ObservableCollection<WGoodsCategory> wgs = WareHouseConnect.SearchWGoodsCategory(_FindDownward);
                foreach (WGoodsCategory item in wgs)//一对一
                {
                    wgoods._cate_title = item._cate_title;
                }
                wgoods.IsVisibility = false;
            }
        }
        #endregion

        #region 商品操作-->停用-->删除 修改
        #region 命令
        /// <summary>
        ///停用
        /// </summary>
        public ICommand StopItemCommand
        {
            // Bound to the stop toggle for a goods row; the handler receives the row's WGoods.
            get { return new DelegateCommand<WGoods>(ExcuteStopCommand); }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteItemCommand
        {
            // Bound to goods deletion; the handler confirms, checks stock, then marks the item.
            get { return new DelegateCommand<WGoods>(ExcuteDelCommand); }
        }

        /// <summary>
        /// 修改
        /// </summary>
        public ICommand UpdateItemCommand
        {
            // Bound to editing a goods row in the AddProduct dialog.
            get { return new DelegateCommand<WGoods>(UpdateItemHandle); }
        }
        #endregion

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="obj"></param>
        private void UpdateItemHandle(WGoods obj)
        {

            WGoods _goods = obj;
            // The same dialog as adding is used, with a different header. After it closes,
            // RefreshGoodsList reloads the unfiltered list.
            var add = new AddProduct(_goods);
            add.Owner = System.Windows.Application.Current.MainWindow;
            add.Header = "修改货品";
            add.ShowDialog();
            RefreshGoodsList();
        }

        /// <summary>
        /// 停用
        /// </summary>
        /// <param name="obj"></param>
        public void ExcuteStopCommand(WGoods obj)
        {
            // Toggles the stop state: a current _stop of 1 sends 0, and any other value sends 1.
            // Only _id and _stop are set on the update object.
            AddgGoods = obj;
            WWarehouseService.TWGoods t =  new WWarehouseService.TWGoods { _id = AddgGoods._id };
            if (AddgGoods._stop == 1)
            {
                t = new WWarehouseService.TWGoods { _id = AddgGoods._id ,_stop=0};
            }
            else
            {
                t = new WWarehouseService.TWGoods { _id = AddgGoods._id, _stop = 1 };
            }

            // A false result shows a failure message and leaves the list as it is; success reloads
            // the list.
            bool _result = WareHouseConnect.UpdateWGoods( t);
            if (!_result)
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                EventHandlerArgs args = new EventHandlerArgs { Message = "操作失败" };

                handler(null, args);
            }
            else
            {
                RefreshGoodsList();
            }
        }

        /// <summary>
        /// Clears the bound collection first, so the view empties, then replaces it with an
        /// unfiltered query. This discards any search text, sales-point or category filter the user
        /// had applied.
        /// </summary>
        private void RefreshGoodsList()
        {
            GoodsesList.Clear();
            WWarehouseService.TWGoods _wgoods = new WWarehouseService.TWGoods();
            try
            {
                GoodsesList = WareHouseConnect.SearchWGoods(_wgoods,"0");
            }
            catch (Exception)
            {
                
                throw;
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="obj"></param>
        public void ExcuteDelCommand(WGoods obj)
        {
            // The same confirmation rule as category deletion applies: only an explicit true
            // continues.
            var _Result = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.TOOLTIPDEL);
            if (!_Result.GetValueOrDefault() || !_Result.HasValue)
            {
                return;
            }
       
            AddgGoods = obj;
            // Deletion is done through the same update call as stopping, by setting _stop to -1.
            WWarehouseService.TWGoods t = new WWarehouseService.TWGoods { _id = AddgGoods._id, _stop = -1 };

            // Any store record with a positive quantity blocks the delete. Example: stores holding
            // 0 and 3 units show the stock message and return before the update; an empty result
            // lets the delete proceed.
            var goodsStores = WareHouseConnect.QueryWGoodsStore(new WWarehouseService.TWGoodsStore() { _goods_code = AddgGoods._goods_code });
            foreach (var i in goodsStores)
            {
                if (i.GoodsStoreNum > 0)
                {
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    EventHandlerArgs args = new EventHandlerArgs { Message = "此商品有库存不能删除！" };
                    handler(null, args);
                    return;
                }
            }

            bool _result = WareHouseConnect.UpdateWGoods(t);
            if (!_result)
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                EventHandlerArgs args = new EventHandlerArgs { Message = "删除失败" };

                handler(null, args);
            }
            else
            {
                RefreshGoodsList();
            }
        }

        #endregion

        #region 商品导入
        /// <summary>
        /// Reads the spreadsheet, and for each row whose 名称 matches no existing goods, resolves or
        /// creates the warehouse, category and unit, then saves a new goods item with one stock-in
        /// header and detail. Rows whose name already exists are skipped. Returns false and sets
        /// IsImportOk false only when an exception escapes the row loop.
        /// </summary>
        public bool ImportExcelToRoom(string excelFilePath)
        {
            bool result = true;
            // The hotel code comes from User.GetUser(), while Refresh filters sales points with
            // User.GetHotel().
            string hotelcode = User.GetUser()._hotel_code;
            GetPingyin pinYin = new GetPingyin();
            string defaultFilePath = excelFilePath;
            
            // The file is read outside the try block, so a read failure propagates to the caller
            // instead of returning false.
            DataTable dt = GetDataFromExcelToDataTableByCOM.ExcelToDateTable(defaultFilePath);
            try
            {
                if (dt.Rows.Count>0)
                {
                    for (int i = 0; i < dt.Rows.Count;i++ )
                    {
                        WWarehouseService.TWGoods twg=new WWarehouseService.TWGoods();
                        WWarehouseService.TWGoodsStore twgs=new WWarehouseService.TWGoodsStore();
                        WWarehouseService.TWGoodsInDetail twgds = new WWarehouseService.TWGoodsInDetail();
                        WWarehouseService.TWGoodsIn twgi = new WWarehouseService.TWGoodsIn();

                        // The name lookup passes "1", unlike the list queries, and any match skips
                        // the whole row.
                        ObservableCollection<WGoods> listgoods = WareHouseConnect.SearchWGoods(new WWarehouseService.TWGoods() { _goods_title = dt.Rows[i]["名称"].ToString() },"1");
                        if (listgoods.Count <= 0)
                        {
                            ObservableCollection<WWarehouseService.TWWarehouse> listwh = WareHouseConnect.SearchWWarehouse(new WWarehouseService.TWWarehouse() { _hotel_code = hotelcode, _warehouse_title = dt.Rows[i]["仓库"].ToString() },"1");
                            // When no warehouse matches the 仓库 title, one is created with a new
                            // WCK serial code, _temp 0 and _stop 0. Either way, the code is copied
                            // to the store, detail and header objects.
                            if (!listwh.Any())
                            {
                                string newwhcode = WareHouseConnect.GetSerialNo(Constants.WCK);
                                twgs._warehouse_code = newwhcode;
                                twgds._warehouse_code = newwhcode;
                                twgi._warehouse_code = newwhcode;
                                WareHouseConnect.UpdateorAddWWarehouse(new WWarehouseService.TWWarehouse() { _warehouse_code = newwhcode, _hotel_code = hotelcode, _warehouse_title = dt.Rows[i]["仓库"].ToString(), _temp = 0, _stop = 0 });
                            }
                            else
                            {
                                twgs._warehouse_code = listwh.First()._warehouse_code;
                                twgds._warehouse_code = listwh.First()._warehouse_code;
                                twgi._warehouse_code = listwh.First()._warehouse_code;
                                
                            }

                            // Categories are matched by title within the hotel; the first match
                            // supplies the code.
                            WWarehouseService.TWGoodsCategory[] listwgc = WareHouseConnect.SearchWGoodsCategory1(new WWarehouseService.TWGoodsCategory() { _cate_title = dt.Rows[i]["类别"].ToString(), _hotel_code = hotelcode });
                            if(listwgc.Length==0)
                            {
                                WWarehouseService.TWGoodsCategory twgc=new WWarehouseService.TWGoodsCategory();
                                twgc._hotel_code = hotelcode;
                                twgc._cate_code = WareHouseConnect.GetSerialNo(Constants.WFL);
                                twgc._cate_title = dt.Rows[i]["类别"].ToString();
                                twgc._first_letter = pinYin.Convert(dt.Rows[i]["类别"].ToString(), false);
                                // Imported categories get parent code "0", so Bind places them
                                // under the synthetic 全部分类 node, whose code is "0".
                                twgc._parent_cate_code = "0";
                                twg._cate_code = twgc._cate_code;
                                WareHouseConnect.UpdateorAddWGoodsCategory(twgc);
                            }
                            else
                            {
                                twg._cate_code = listwgc.First()._cate_code;
                            }
                            // Units are matched by title alone, with no hotel filter; a missing
                            // unit is created with a new WDW serial code.
                            ObservableCollection<WWarehouseService.TWGoodsUnit> listuint = WareHouseConnect.SearchWGoodsUnit(new WWarehouseService.TWGoodsUnit() { _unit_title = dt.Rows[i]["单位"].ToString() });
                            if (listuint.Count <= 0)
                            {
                                string wguid=WareHouseConnect.GetSerialNo(Constants.WDW);
                                string wgunit = dt.Rows[i]["单位"].ToString();
                                twg._unit_code = wguid;
                                WareHouseConnect.UpdateorAddWGoodsUnit(new WWarehouseService.TWGoodsUnit() { _unit_code = wguid, _unit_title = wgunit });
                            }
                            else
                            {
                                twg._unit_code = listuint.First()._unit_code;
                            }



                            // Every imported row gets a new WHP serial goods code, shared by the
                            // goods record and the stock-in detail.
                            string goodscode = WareHouseConnect.GetSerialNo(Constants.WHP);
                            twg._goods_code = goodscode;
                            twg._barcode = dt.Rows[i]["条形码"] == null ? "" : dt.Rows[i]["条形码"].ToString();
                            twg._goods_title = dt.Rows[i]["名称"].ToString();
                            twg._spell = pinYin.Convert(dt.Rows[i]["名称"].ToString(), false);
                            twg._mini_sale = 1;
                            twg._hotel_code = hotelcode;
                            // A blank or whitespace-only 售价 cell gives 0; otherwise the cell is
                            // converted to decimal, and a non-numeric value throws into the outer
                            // catch.
                            twg._mini_price = dt.Rows[i]["售价"] == null || dt.Rows[i]["售价"].ToString().Trim() == "" ? 0 : Convert.ToDecimal(dt.Rows[i]["售价"]);
                            // A blank 员工价 leaves _mini_in_price null rather than 0.
                            if (dt.Rows[i]["员工价"].ToString().Trim() == "")
                            {
                                twg._mini_in_price = null;
                            }
                            else
                            {
                                twg._mini_in_price = Convert.ToDecimal(dt.Rows[i]["员工价"].ToString());
                            }
                            twg._remark = dt.Rows[i]["备注"] == null ? "" : dt.Rows[i]["备注"].ToString();
                            twg._sale = 1;
                            // Imported goods are saved with _stop 1, _sale 1, a minimum sale of 1
                            // and _sale_byzero 0.
                            twg._stop = 1;
                            // The sales point is found by the 销售点 name under the same parent code
                            // as Refresh. First() throws when no name matches, which ends the
                            // whole import through the outer catch and returns false.
                            string twgsalecode = ServiceConnect.HotelConnect.SearchHSettlement(new THSettlement { _parent_code = "'YW-SR-XF'",_name = dt.Rows[i]["销售点"].ToString() }).First()._code;
                            twg._sale_size = twgsalecode ;
                            twg._sale_byzero = 0;


                            //进销存信息
                            //计算进货编号
                            string fs = WareHouseConnect.GetSerialNo(Constants.WRKD);

                            // 对table赋值
                            WWarehouseService.TWGoodsInDetail[] twgdss = new WWarehouseService.TWGoodsInDetail[1];
                            
                            // The stock-in header uses a new WRKD serial code, type "2", rebate
                            // 100 and the current user as creator.
                            twgi._hotel_code = hotelcode;
                            twgi._in_code = fs;
                            // The total is purchase price times quantity, for example 2.5 × 40 =
                            // 100.
                            twgi._in_money = Convert.ToDecimal(dt.Rows[i]["进货价"]) * Convert.ToDecimal(dt.Rows[i]["数量"]);
                            twgi._in_time = DateTime.Now;
                            twgi._in_type = "2";
                            twgi._creater = User.GetUser()._name;
                            twgi._rebate = 100;

                            //物品进货详细信息赋值
                            
                            twgds._goods_code = goodscode;
                            twgds._hotel_code = hotelcode;
                            // The detail gets the same WRKD code and goods code, so the single
                            // detail links to both the header and the goods item.
                            twgds._in_price = dt.Rows[i]["进货价"] == null ? 0 : Convert.ToDecimal(dt.Rows[i]["进货价"]);
                            twgds._in_code = fs;
                            // Quantity is converted to double for the detail, while the header
                            // total above uses decimal.
                            twgds._goods_num = Convert.ToDouble(dt.Rows[i]["数量"]);
                            // The unit account price is the same 进货价 value as the detail's
                            // purchase price.
                            decimal? _unit_account = dt.Rows[i]["进货价"] == null ? 0 : Convert.ToDecimal(dt.Rows[i]["进货价"]);
                            twgdss[0] = twgds;
                            WWarehouseService.TWUnitAccount _tWUnitAccount = new WWarehouseService.TWUnitAccount { _price = _unit_account };

                            // 调用存储过程---货品进货保存
                            try
                            {
                                // One call saves the goods, header, detail array and unit account.
                                // Exceptions from it are swallowed, so a failing row does not stop
                                // the rows after it.
                                string flag = WareHouseConnect.SaveWGoods_in(twg, twgi, twgdss, _tWUnitAccount);

                                if (flag != "1")
                                {
                                    continue;
                                }
                            }
                            catch
                            {
                            }

                        }
                    }

                }
                // Set once the loop finishes, even if some rows were skipped or their save failed
                // silently.
                IsImportOk = true;
            }
            catch (Exception)
            {
                // Reached when any exception escapes the row loop, leaving the rows already saved
                // in place.
                IsImportOk = false;
                result = false;
            }
            
            return result;
        }


        /// <summary>
        /// Backing field for IsImportOk, which only ImportExcelToRoom sets.
        /// </summary>
        private bool isImportOk;
        public bool IsImportOk
        {
            get { return isImportOk; }
            set
            {
                isImportOk = value;
                RaisePropertyChanged("IsImportOk");
            }
        }

        #endregion
    }
}
