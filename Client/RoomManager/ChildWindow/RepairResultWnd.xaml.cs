using System.Windows;
using Common;
using GalaSoft.MvvmLight.Messaging;
using Model.RoomService;
using RoomManager.ViewModel;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 完成/取消维修: enters the result of a repair plan and closes it.
    /// </summary>
    public partial class RepairResultWnd : Window
    {
        public RepairResultWnd(TRRepairPlan rRepairPlan, bool isCancelRepairPlan)
        {
            InitializeComponent();
            DataContext = new RepairResultViewModel(rRepairPlan, isCancelRepairPlan);
            Messenger.Default.Register<NotificationMessage>(this, OnNotification);
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        /// <summary>Constants.SUCCESS when the plan was updated, Constants.ERROR0 when the update failed, else null.</summary>
        public string PromptResult { get; private set; }

        private void OnNotification(NotificationMessage msg)
        {
            if (msg.Notification == "更新维修计划成功")
            {
                PromptResult = Constants.SUCCESS;
            }
            else if (msg.Notification == "更新维修计划失败")
            {
                PromptResult = Constants.ERROR0;
            }
            Close();
        }
    }
}
