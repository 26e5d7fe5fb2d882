/*
 * Backs the dialog that closes a repair plan either as completed or as cancelled. The constructor
 * stores the plan and the mode flag, and Init turns the flag into the window title. ExecOk writes
 * the entered result, the current user, the current time and the final state into the given plan
 * and sends it to the server. It reports the outcome to RepairResultWnd through the MVVM Light
 * messenger, while ExecCancel only asks that window to close.
 */
using Common.ViewModelBase;
using Common.Utils.Log.LogInfoService;
using Model.ServiceConnect;
using System;
using Common;
using Microsoft.Practices.Prism.Commands;
using Model.RoomService;
using Model.HotelService;
using RoomManager.ChildWindow;
using Medi.Logic;
using Common.Event;
using Model.RoomModels;
using Common.PublicAPI;
using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight.Messaging;

namespace RoomManager.ViewModel
{
    /// <summary>
    /// 维修结果
    /// </summary>
    public class RepairResultViewModel : BaseViewModel
    {

        public RepairResultViewModel(TRRepairPlan rRepairPlan, bool isCancelRepairPlan)
            : base()
        {
            _rRepairPlan = rRepairPlan;
            _isCancelRepairPlan = isCancelRepairPlan;
            // 初始化相关数据
            Init();
        }

        /// <summary>
        /// Plan owned by the caller. ExecOk modifies this same object, so the caller sees the
        /// changed fields even when the update fails.
        /// </summary>
        private TRRepairPlan _rRepairPlan;
        private bool _isCancelRepairPlan;

        /// <summary>
        /// 初始化相关数据
        /// </summary>
        private void Init()
        {
            // The title doubles as the mode marker: ExecOk compares it with 取消维修 to choose the
            // final state.
            if (_isCancelRepairPlan)
            {
                Title = "取消维修";
            }
            else
            {
                Title = "完成维修";
            }
        }

        /// <summary>
        /// 维修窗体标题
        /// </summary>
        private string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// 维修结果
        /// </summary>
        private string _RepairResult;
        public string RepairResult
        {
            get { return _RepairResult; }
            set
            {
                _RepairResult = value;
                RaisePropertyChanged("RepairResult");
            }
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        public DelegateCommand OkCommand
        {
            get
            {
                return new DelegateCommand(
                    ExecOk, CanExecOk);
            }
        }
        /// <summary>
        /// 执行确定按钮
        /// </summary>
        private void ExecOk()
        {
            _rRepairPlan._repair_result = RepairResult;
            // The end operator and end time are taken from the logged-in user and the current
            // clock, overwriting the plan's planned end time.
            _rRepairPlan._end_op = Common.User.GetUser()._user_id;
            _rRepairPlan._end_time = DateTime.Now;
            _rRepairPlan._state = (int)TRRepairPlanState.已完成;
            // The state defaults to 已完成 just above and is overridden only in cancel mode.
            if (Title.Equals("取消维修"))
            {
                _rRepairPlan._state = (int)TRRepairPlanState.已取消;
            }
            string result = RoomConnect.UpdateRRepairPlan(_rRepairPlan);
            if (result.Equals(Constants.SUCCESS))
            {
                // Sending with RepairResultWnd as the target type delivers only to registered
                // recipients of that type. On success, a room state refresh is also requested for
                // the plan's room.
                Messenger.Default.Send<NotificationMessage, RepairResultWnd>(new NotificationMessage("更新维修计划成功"));
                MessageEx.RefreshRoomStateEx(_rRepairPlan._room_code);
            }
            else
            {
                Messenger.Default.Send<NotificationMessage, RepairResultWnd>(new NotificationMessage("更新维修计划失败"));
            }
        }
        /// <summary>
        /// 确定按钮是否可用
        /// </summary>
        /// <returns></returns>
        private bool CanExecOk()
        {
            return true;
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        public DelegateCommand CancelCommand
        {
            get
            {
                return new DelegateCommand(
                    ExecCancel, CanExecCancel);
            }
        }
        /// <summary>
        /// 执行取消按钮
        /// </summary>
        private void ExecCancel()
        {
            // Only notifies the window to close; the plan is left unchanged and no server call is
            // made.
            Messenger.Default.Send<NotificationMessage, RepairResultWnd>(new NotificationMessage("关闭窗口"));
        }
        /// <summary>
        /// 取消按钮是否可用
        /// </summary>
        /// <returns></returns>
        private bool CanExecCancel()
        {
            return true;
        }
    }
}
