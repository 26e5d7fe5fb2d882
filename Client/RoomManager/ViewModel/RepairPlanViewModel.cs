/*
 * Loads the repair plans of one room for editing and writes them back. The constructor queries
 * plans by the room code of the given state model. When none exist, it seeds one default plan so
 * the bound view always has a row. Save walks every plan in _RepairPlans, marks the matching room
 * with the OO state code and saves the plan. It then reports, in one message, the room numbers
 * whose save did not return SUCCESS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Common.ViewModelBase;
using Model.ServiceConnect;
using Common;
using GalaSoft.MvvmLight.Command;
using Common.Event;
using Model.RoomService;
using Common.Utils.DataModel.Resp;
using Model.RoomModels;

namespace RoomManager.ViewModel
{
    public class RepairPlanViewModel : BaseViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        #region 变量定义

        /// <summary>
        /// Room state passed to the constructor; it supplies the room code, room number and type
        /// title used for the query and the default plan.
        /// </summary>
        private Model.RoomMinStateModel _MinState;
        private ObservableCollection<RepairPlanBusModel> reoairplans;
        private RepairPlanBusModel selectrepairplanitem;

        #endregion

        #region 构造函数

        public RepairPlanViewModel(Model.RoomMinStateModel _min)
        {
            _MinState = _min;

                        // Assigned through the property so the change is raised. If the query
                        // gives null, the getter below substitutes an empty collection, so the
                        // Count check still runs and the default row is added.
                        _RepairPlans = RoomConnect.QueryRRepairPlan(new Model.RoomService.TRRepairPlan() 
            { 
                _room_code=_min._room_code
            });

            // Default plan starts now and ends one day later, with _type 1, the same type
            // RepairRecordViewModel filters its queries on.
            if (_RepairPlans.Count == 0)
            {
                //初始化一条记录
                RepairPlanBusModel payplanmodel = new RepairPlanBusModel()
                {
                    _room_no = _min._room_no,
                    _room_type_title = _min._room_type_title,
                    _RepairPlan = new Model.RoomService.TRRepairPlan()
                    {
                        _room_code = _min._room_code,
                        _start_time = DateTime.Now,
                        _end_time = DateTime.Now.AddDays(1),
                        _type = 1
                    }
                };
                _RepairPlans.Add(payplanmodel);
            }
           
        }

        #endregion

        #region 按钮方法

        /// <summary>
        /// Returns true only when every plan whose room was found saved with SUCCESS. Plans whose
        /// room code matches no room are skipped and do not count as failures.
        /// </summary>
        public bool Save()
        {
            string message = string.Empty;
            
            foreach (var item in _RepairPlans)
            {
                TRRoom[] roometity = RoomConnect.SearchRRoom(new TRRoom() { _room_code = item._RepairPlan._room_code });
                if (roometity.Count() < 1)
                {
                    continue;
                }
                // Only the id, state code and room code are set, so the update is keyed by the
                // found room's id and carries the OO state.
                TRRoom entity=new TRRoom()
                {
                    _id = roometity.First()._id,
                    _room_state_code = Constants.OO,
                    _room_code = item._RepairPlan._room_code
                };
                RoomConnect.UpdateorAddRRoom(entity);
                string result = RoomConnect.SaveRRepairPlan(item._RepairPlan);
                
                if (!result.Equals(Constants.SUCCESS))
                {
                    // Failed room numbers are joined with a trailing comma, e.g. rooms 101 and 102
                    // give 101,102, and the last comma is stripped below before the message is
                    // shown.
                    message += item._room_no + ",";
                }
                else//添加房间状态日志
                {
                    if (item._RepairPlan._start_time != null && item._RepairPlan._start_time == DateTime.Now.Date)
                    {
                        TRRoomStateLog log = new TRRoomStateLog();
                        log._change_time = DateTime.Now;
                        log._room_num = item._room_no;
                        log._old_state = _MinState._room_state_code;
                        log._new_state = Constants.OO;
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(message))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = message.Remove(message.Length-1,1) + "，以上房间维修计划保存失败" });
                return false;
            }
            return true;
        }

        #endregion

    
        #region 属性绑定
        /// <summary>
        /// The getter never returns null: a missing collection is replaced by an empty one, without
        /// raising a change notification.
        /// </summary>
        public ObservableCollection<RepairPlanBusModel> _RepairPlans
        {
            get
            {
                if (reoairplans==null)
                {
                    reoairplans = new ObservableCollection<RepairPlanBusModel>();
                }
                return reoairplans;

            }
            set
            {
                reoairplans = value;
                RaisePropertyChanged("_RepairPlans");
            }
        }



        /// <summary>
        /// Never null for bindings: when nothing is selected, the getter creates and keeps an empty
        /// RepairPlanBusModel.
        /// </summary>
        public RepairPlanBusModel _SelectRepairPlanItem
        {
            get
            {
                if (selectrepairplanitem==null)
                {
                    selectrepairplanitem = new RepairPlanBusModel();
                }
                return selectrepairplanitem;
            }
            set
            {
                selectrepairplanitem=value;
                RaisePropertyChanged("_SelectRepairPlanItem");
            }
        }
         #endregion
    }
}
