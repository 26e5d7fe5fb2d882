using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Model.UserService;

namespace Model.UserModels
{
    /// <summary>One in-house guest row: the guest archive and the stay (room, times) it belongs to.</summary>
    public class CheckInGuestModel
    {
        public TUGuest TuGuest { get; set; }

        public TUOrder OrderObc { get; set; }

        /// <summary>同来标志: the stay's room group (rela code).</summary>
        public string Flag { get; set; }
    }

    /// <summary>One stored or lost-and-found item as the goods list shows it.</summary>
    public class GuestsGoodsManagementModel : TUGuestsGoodsManagement
    {
    }

    /// <summary>A relation row carries its order's columns: the order part is filled from the same row.</summary>
    public partial class OrderRelaModel : Model.ServiceConnect.IRowModel
    {
        public void FillFromRow(System.Collections.IDictionary row)
        {
            if (UOrder == null)
            {
                UOrder = (AccountsOrder)Model.ServiceConnect.Conv.FromRow(row, typeof(AccountsOrder));
            }
            // The order inquiry's room number and the shift the order was checked out in.
            RoomNumber = RoomNumber ?? row["room_no"] as string;
            Outorder = Outorder ?? row["invoic_shift"] as string;
        }
    }

    /// <summary>An order inquiry row carries its order's columns flat, as a relation row does.</summary>
    public partial class OrderQueryModel : Model.ServiceConnect.IRowModel
    {
        /// <summary>离店: the checkout once left (a checked-out order's out_time), else the due departure.</summary>
        public System.DateTime? ShowOutTime { get; set; }

        /// <summary>电话: the guest's mobile (row key tele).</summary>
        public string Tele { get; set; }

        /// <summary>结账状态: invoice states 2 and 3 are settled, 0 and 1 not.</summary>
        public string Invoicname
        {
            get { return _invoic_state == "2" || _invoic_state == "3" ? "已结账" : "未结账"; }
        }

        public void FillFromRow(System.Collections.IDictionary row)
        {
            UOrder = UOrder ?? (AccountsOrder)Model.ServiceConnect.Conv.FromRow(row, typeof(AccountsOrder));
            RoomNumber = RoomNumber ?? row["room_no"] as string;
            ShowOutTime = Model.ServiceConnect.Conv.To<System.DateTime?>(row["out_time"] ?? row["due_check_out_time"]);
        }
    }
}

namespace Model.UserService
{
    public partial class TuGuestByRoom
    {
        /// <summary>The room number (wire name _room_num).</summary>
        public string _roomnum
        {
            get { return _room_num; }
            set { _room_num = value; }
        }
    }
}

namespace Model.ServiceConnect
{
    public static partial class UserConnect
    {
        /// <summary>Splits the in-house guest rows (guest columns and the order's room and stay columns) into guest and stay.</summary>
        private static Model.UserModels.DataPage<Model.UserModels.CheckInGuestModel> CheckInGuestPage(ServerPage<Dictionary<object, object>> page)
        {
            if (page == null)
            {
                return null;
            }
            var rows = (page.List ?? new List<Dictionary<object, object>>()).Select(row => new Model.UserModels.CheckInGuestModel
            {
                TuGuest = (TUGuest)Conv.FromRow(row, typeof(TUGuest)),
                OrderObc = (TUOrder)Conv.FromRow(row, typeof(TUOrder)),
                Flag = Conv.To<string>(row.ContainsKey("rela_code") ? row["rela_code"] : null)
            });
            return new Model.UserModels.DataPage<Model.UserModels.CheckInGuestModel>
            {
                List = new ObservableCollection<Model.UserModels.CheckInGuestModel>(rows),
                PageUtil = page.PageUtil ?? new Model.RoomModels.PageUtil()
            };
        }

        public static bool SaveUGuest(TUGuest uGuest)
        {
            return ServiceInvoker.Call<IUGuestService, bool>("UserService", c => c.SaveUGuest(uGuest));
        }

        public static bool SaveUGuestsGoodsManagement(TUGuestsGoodsManagement uGuestsGoodsManagement)
        {
            return ServiceInvoker.Call<IUGuestsGoodsManagementService, bool>("UserService", c => c.SaveUGuestsGoodsManagement(uGuestsGoodsManagement));
        }

        /// <summary>SaveGuestByBatch with the rows as an array.</summary>
        public static bool SaveGuestByBatch(TuGuestByRoom[] guestroom)
        {
            return SaveGuestByBatch(guestroom == null ? null : guestroom.ToList());
        }
    }
}
