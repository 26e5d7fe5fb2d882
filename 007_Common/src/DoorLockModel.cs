using System;
using Model.RoomService;

namespace Common
{
    /// <summary>
    /// 门锁制卡的一条房间数据
    /// </summary>
    public class DoorLockModel
    {
        /// <summary>
        /// 房间（含门锁参数）
        /// </summary>
        public TRRoom TrRoom { get; set; }

        public DateTime? CheckInTime { get; set; }

        public DateTime? DueCheckOutTime { get; set; }

        /// <summary>
        /// 发卡器串口
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// 本次已发卡
        /// </summary>
        public bool IssueCardFlag { get; set; }

        /// <summary>
        /// 本次已清卡
        /// </summary>
        public bool ClearCardFlag { get; set; }
    }
}
