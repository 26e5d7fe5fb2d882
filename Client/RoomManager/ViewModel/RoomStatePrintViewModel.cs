/*
 * Builds a printable room-status summary for the current hotel. Init loads building and floor
 * categories into the shared obc collection and the condition lists, then runs an unfiltered
 * query. GetRoomStateModelList fetches published rooms and narrows them by whichever building,
 * floor and state conditions are checked. It then groups the remaining rooms into one
 * TodayRoomStateModel per building, floor and state, each with a sorted, marked room-number
 * string. The Query command and SearchData rerun that query with the bound condition lists, Clear
 * unchecks them, and Print sends a bound FlowDocument to the printer. obc must be filled before
 * grouping, because the title lookups read it.
 */
using Common;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserService;
using RoomManager.Bussiness;
using RoomManager.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Model;

namespace RoomManager.ViewModel
{
    public class RoomStatePrintViewModel : BaseViewModel
    {
        /// <summary>
        /// 房间区域
        /// </summary>
        private ObservableCollection<BuildingCategory> obc = new ObservableCollection<BuildingCategory>();
        /// <summary>
        /// 房间区域列表
        /// </summary>
        private ObservableCollection<ConditionsModel> _buildingList=new ObservableCollection<ConditionsModel>();
        public ObservableCollection<ConditionsModel> BuildingList
        {
            get { return _buildingList; }
            set { _buildingList = value; RaisePropertyChanged("BuildingList"); }
        }
        /// <summary>
        /// 楼层列表
        /// </summary>
        private ObservableCollection<ConditionsModel> _floorList=new ObservableCollection<ConditionsModel>();
        public ObservableCollection<ConditionsModel> FloorList
        {
            get { return _floorList; }
            set { _floorList = value; RaisePropertyChanged("FloorList"); }
        }
        /// <summary>
        /// 房间状态列表
        /// </summary>
        private ObservableCollection<ConditionsModel> _roomStateList=new ObservableCollection<ConditionsModel>();
        public ObservableCollection<ConditionsModel> RoomStateList
        {
            get { return _roomStateList; }
            set { _roomStateList = value; RaisePropertyChanged("RoomStateList"); }
        }

        /// <summary>
        /// One entry per building/floor/state group. A non-empty query replaces the whole
        /// collection, and the setter raises the change notification.
        /// </summary>
        private ObservableCollection<TodayRoomStateModel> _roomStateModelList = new ObservableCollection<TodayRoomStateModel>();
        public ObservableCollection<TodayRoomStateModel> RoomStateModelList
        {
            get { return _roomStateModelList; }
            set { _roomStateModelList = value; RaisePropertyChanged("RoomStateModelList"); }
        }

        private ObservableCollection<string> _conditionList;
        public ObservableCollection<string> ConditionList
        {
            get { return _conditionList; }
            set { _conditionList = value; RaisePropertyChanged("ConditionList"); }
        }

        /// <summary>
        /// Starts as "*"; nothing in this class changes it.
        /// </summary>
        private string _roomNoWidth = "*";
        public string RoomNoWidth
        {
            get { return _roomNoWidth; }
            set { _roomNoWidth = value; RaisePropertyChanged("RoomNoWidth"); }
        }

        /// <summary>
        /// Runs Init at once, so constructing the view model already makes the room and order
        /// service calls.
        /// </summary>
        public RoomStatePrintViewModel()
        {
            Init();
        }


        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            //获得房间区域（大区和楼层）
            obc = RoomConnect.SearchRBuilding(new TRBuilding() { _hotel_code = User.GetHotel()._hotel_code });

            // Categories whose parent code is "0" are top-level buildings; every other category is
            // treated as a floor.
            foreach (BuildingCategory b in obc)
            {
                //大区
                if (b._parent_code.Equals("0"))
                {
                    // Buildings are deduplicated by code, so a repeated building code adds only
                    // one checkbox.
                    bool isHave = false;
                    foreach (ConditionsModel cmb in BuildingList)
                    {
                        if (cmb._ConditionCode.Equals(b._code))
                        {
                            isHave = true;
                        }
                    }
                    if (!isHave)
                        BuildingList.Add(new ConditionsModel() { _ConditionCode = b._code, _ConditionTitile = b._title,_IsChecked = false });
                }
                //楼层
                else
                {
                    // Floors are deduplicated by title rather than code, so floors with the same
                    // title in different buildings share one checkbox. For this reason the floor
                    // filter later matches rooms by floor title, not code.
                    bool isHave = false;
                    foreach (ConditionsModel cmb in FloorList)
                    {
                        if (cmb._ConditionTitile.Equals(b._title))
                        {
                            isHave = true;
                        }
                    }
                    if (!isHave)
                        FloorList.Add(new ConditionsModel() { _ConditionCode = b._code, _ConditionTitile = b._title, _IsChecked = false });
                }
            }

            //房间状态
            RoomStateList.Clear();
            // Only five states are offered as conditions. OS has a name in StateCode2Name but no
            // checkbox, so OS rooms appear only when no state is checked.
            RoomStateList.Add(new ConditionsModel() { _ConditionCode = Constants.VC, _ConditionTitile = StateCode2Name(Constants.VC), _IsChecked = false });
            RoomStateList.Add(new ConditionsModel() { _ConditionCode = Constants.VD, _ConditionTitile = StateCode2Name(Constants.VD), _IsChecked = false });
            RoomStateList.Add(new ConditionsModel() { _ConditionCode = Constants.OC, _ConditionTitile = StateCode2Name(Constants.OC), _IsChecked = false });
            RoomStateList.Add(new ConditionsModel() { _ConditionCode = Constants.OD, _ConditionTitile = StateCode2Name(Constants.OD), _IsChecked = false });
            RoomStateList.Add(new ConditionsModel() { _ConditionCode = Constants.OO, _ConditionTitile = StateCode2Name(Constants.OO), _IsChecked = false });
            // Empty lists skip the filter block entirely, so the first load shows every published
            // room.
            GetRoomStateModelList(new ObservableCollection<ConditionsModel>(), new ObservableCollection<ConditionsModel>(), new ObservableCollection<ConditionsModel>());
        }

        /// <summary>
        /// 查询房间服务状态信息
        /// </summary>
        private ObservableCollection<TodayRoomStateModel> GetRoomStateModelList(ObservableCollection<ConditionsModel> buildingList, ObservableCollection<ConditionsModel> floorList, ObservableCollection<ConditionsModel> roomStateList)
        {
            //查询房间并排序
            TRRoom[] rooms = RoomConnect.SearchRRoom(new TRRoom() { _hotel_code = User.GetHotel()._hotel_code, _publish = 1 });
            // LINQ OrderBy is stable and each call re-sorts the whole sequence, so the last key
            // wins. Rooms end up ordered by state code, then building, then floor, and output
            // groups appear in that order.
            List<TRRoom> todayrooms = rooms.OrderBy(l => l._floor).OrderBy(l => l._building).OrderBy(l => l._room_state_code).ToList();

            #region 根据条件筛选,查询房间服务状态信息

            // The block runs whenever any list has items, even if none is checked. In that case
            // each dimension falls back to all rooms and the intersection returns every room.
            if (buildingList.Count()!=0||floorList.Count()!=0||roomStateList.Count()!=0)
            {
                List<TRRoom> allCRooms = new List<TRRoom>();//Condition Allotment
                //区域
                List<TRRoom> C_buildinlist = new List<TRRoom>();//Condition Allotment
                bool aB = false;
                // Within one dimension, checked items combine as OR: each checked building appends
                // its own rooms.
                foreach (ConditionsModel ca in buildingList)
                {
                    if (ca._IsChecked)
                    {
                        aB = true;
                        foreach (TRRoom r in todayrooms.Where(r => r._building.Equals(ca._ConditionCode)).ToList())
                        {
                            C_buildinlist.Add(r);
                        }
                    }
                }
                // No checked building means no restriction on building.
                if (!aB)
                    C_buildinlist = todayrooms;
                //楼层
                List<TRRoom> C_floorlist = new List<TRRoom>();//Condition Allotment
                bool aF = false;
                foreach (ConditionsModel ca in floorList)
                {
                    if (ca._IsChecked)
                    {
                        aF = true;
                        // Compares the room's floor title, not its code, to match the
                        // title-deduplicated floor list.
                        foreach (TRRoom r in todayrooms.Where(r => Floor2Name(r._floor).Equals(ca._ConditionTitile)).ToList())
                        {
                            C_floorlist.Add(r);
                        }
                    }
                }
                if (!aF)
                    C_floorlist = todayrooms;
                //房态
                List<TRRoom> C_statelist = new List<TRRoom>();//Condition Allotment
                bool aS = false;
                foreach (ConditionsModel ca in roomStateList)
                {
                    if (ca._IsChecked)
                    {
                        aS = true;
                        foreach (TRRoom r in todayrooms.Where(r => r._room_state_code.Equals(ca._ConditionCode)).ToList())
                        {
                            C_statelist.Add(r);
                        }
                    }
                }
                if (!aS)
                    C_statelist = todayrooms;
                //区域交楼层交房态
                todayrooms = C_buildinlist.Intersect(C_floorlist).Intersect(C_statelist).ToList();
            }
            #endregion

            // When no rooms remain, the existing collection is cleared and returned as it is,
            // without assigning a new one.
            if (todayrooms.Count() <= 0)//没数据
            {
                RoomStateModelList.Clear();
                return RoomStateModelList;
            }

            //其他已入住房 获取其他已入住房间
            TUOrder tuod = new TUOrder();
            tuod._hotelcode = User.GetHotel()._hotel_code;
            // Room numbers of other occupied rooms, read from the room_no field of each returned
            // row; rooms found here get a star in RoomStr.
            List<object> ret = UserConnect.SelectYLRoom(tuod).Select(x => x["room_no"]).ToList();

            ObservableCollection<TodayRoomStateModel> tempTodayList = new ObservableCollection<TodayRoomStateModel>();//存储临时FullRoomState

            #region 排序操作

            // Groups rooms by removing them as it goes. Each processed room pulls every other room
            // with the same building, floor and state out of todayrooms, then removes itself.
            // Rooms whose building or floor title is empty are skipped and left in place, so they
            // never appear in the output.
            for (int i = 0; i < todayrooms.Count(); i++)
            {
                TodayRoomStateModel trsm = new TodayRoomStateModel();
                trsm.RoomState = todayrooms[i]._room_state_code;
                trsm.RoomStateTitle = StateCode2Name(todayrooms[i]._room_state_code);
                trsm.Building = todayrooms[i]._building;
                trsm.BuildingTitle = Building2Name(todayrooms[i]._building);
                trsm.Floor = todayrooms[i]._floor;
                trsm.FloorTitle = Floor2Name(todayrooms[i]._floor);
                if (!String.IsNullOrEmpty(trsm.BuildingTitle) && !String.IsNullOrEmpty(trsm.FloorTitle))
                {
                    for (int j = 0; j < todayrooms.Count(); j++)
                    {
                        if (todayrooms[j]._building.Equals(todayrooms[i]._building) && todayrooms[j]._floor.Equals(todayrooms[i]._floor) && todayrooms[j]._room_state_code.Equals(todayrooms[i]._room_state_code))
                            if (!todayrooms[j]._id.Equals(todayrooms[i]._id))
                            {
                                trsm.RoomNoList.Add(todayrooms[j]._room_no);
                                // j is decremented after removal so the element that shifts into
                                // slot j is still checked.
                                todayrooms.RemoveAt(j);
                                j--;
                            }

                    }
                    trsm.RoomNoList.Add(todayrooms[i]._room_no);
                    // The numbers are copied, cleared and re-added in sorted order. This is
                    // ordinary string order, so "1001" sorts before "201".
                    ObservableCollection<string> roomsList = new ObservableCollection<string>();

                    roomsList = trsm.RoomNoList.Copy();

                    trsm.RoomNoList.Clear();

                    roomsList.OrderBy(c => c).ToList().ForEach(p => {trsm.RoomNoList.Add(p);});
                    trsm.RoomCount = trsm.RoomNoList.Count();
                    // Removing room i and stepping back keeps i pointing at the next unprocessed
                    // room.
                    todayrooms.RemoveAt(i);
                    i--;

                    // Example: a group of 101 and 102, with 102 in ret, gives RoomStr
                    // "【101】【★102】".
                    foreach (string s in trsm.RoomNoList)
                    {
                        if (ret.Contains(s))
                        {
                            trsm.RoomStr += "【★" + s + "】";
                        }
                        else
                        {
                            trsm.RoomStr += "【" + s + "】";
                        }
                    }
                    tempTodayList.Add(trsm);
                }
            }
            #endregion
            // Assigning through the property raises the change notification for the bound list.
            RoomStateModelList = tempTodayList;

            return RoomStateModelList;
        }

        /// <summary>
        /// 区域Code转名
        /// </summary>
        private string Building2Name(string p)
        {
            // Looks up any category in obc by code, building or floor alike, and uses the last
            // match. It returns an empty string when nothing matches, which drops the room from
            // the grouping.
            string tempS = String.Empty;
            if (obc.LastOrDefault(ob => ob._code.Equals(p)) != null)
            {
                tempS = obc.LastOrDefault(ob => ob._code.Equals(p))._title;
            }
            return tempS;
        }

        /// <summary>
        /// 楼层Code转名
        /// </summary>
        private string Floor2Name(string p)
        {
            // Uses the same lookup as Building2Name, since floors and buildings share obc; a floor
            // code resolves to the title that the floor filter compares.
            string tempS = String.Empty;
            if (obc.LastOrDefault(ob => ob._code.Equals(p)) != null)
            {
                tempS = obc.LastOrDefault(ob => ob._code.Equals(p))._title;
            }
            return tempS;
        }

        /// <summary>
        /// 房间状态Code转名
        /// </summary>
        private string StateCode2Name(string p)
        {
            string tempS = string.Empty;
            // Codes outside the six constants yield an empty title.
            switch (p)
            {
                case Constants.VC: tempS = "空净"; break;
                case Constants.VD: tempS = "空脏"; break;
                case Constants.OC: tempS = "住净"; break;
                case Constants.OD: tempS = "住脏"; break;
                case Constants.OO: tempS = "维修"; break;
                case Constants.OS: tempS = "锁房"; break;
            }
            return tempS;
        }

        /// <summary>
        /// 清除查询条件
        /// </summary>
        public DelegateCommand ClearConditonCommand
        {
            // A new command is built on every read, and it is always enabled.
            get { return new DelegateCommand(ExecClearConditon, CanExecClearConditon); }
        }

        /// <summary>
        /// Only unchecks the conditions; the result list stays as it is until the next query.
        /// </summary>
        private void ExecClearConditon()
        {
            foreach (ConditionsModel ca in BuildingList)
            {
                ca._IsChecked = false;
            }
            foreach (ConditionsModel ca in FloorList)
            {
                ca._IsChecked = false;
            }
            foreach (ConditionsModel ca in RoomStateList)
            {
                ca._IsChecked = false;
            }
        }

        private bool CanExecClearConditon()
        {
            return true;
        }

        /// <summary>
        /// 查询
        /// </summary>
        public DelegateCommand QueryCommand
        {
            get { return new DelegateCommand(ExecQuery, CanExecQuery); }
        }

        private void ExecQuery()
        {
            GetRoomStateModelList(BuildingList, FloorList, RoomStateList);
        }

        /// <summary>
        /// Runs the same query as the Query command, but also hands the resulting collection to the
        /// caller.
        /// </summary>
        public ObservableCollection<TodayRoomStateModel> SearchData()
        {
            return GetRoomStateModelList(BuildingList, FloorList, RoomStateList);
        }

        private bool CanExecQuery()
        {
            return true;
        }

        ///<summary>
        /// 打印
        ///</summary>
        public DelegateCommand<object> PrintCommand
        {
            get { return new DelegateCommand<object>(ExecPrint, CanExecPrint); }
        }

        /// <summary>
        /// The parameter is expected to be the FlowDocument from the view. ColumnWidth is set to
        /// 950 before the dialog opens, so the change stays even when printing is cancelled. A wide
        /// column keeps the content from being split into the narrower default columns when it is
        /// paginated.
        /// </summary>
        private void ExecPrint(object o)
        {
            PrintDialog pdia = new System.Windows.Controls.PrintDialog();
            FlowDocument doc = o as FlowDocument;
            doc.ColumnWidth = 950;
            if (pdia.ShowDialog().GetValueOrDefault())
            {
                // Printing goes through the document's paginator; "RoomState" is the job
                // description passed to the print queue.
                DocumentPaginator paginator = ((IDocumentPaginatorSource)doc).DocumentPaginator;

                pdia.PrintDocument(paginator, "RoomState");
            }
        }

        private bool CanExecPrint(object o)
        {
            return true;
        }

    }
}
