/*
 * Stores and searches goods kept for guests through AreaDb. The search turns the example's other
 * set fields into exact conditions but handles the storage time range and the goods name itself.
 * It returns a page of rows, highest id first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.User
{
    public partial interface IUGuestsGoodsManagementBusiness
    {
        bool DeleteUGuestsGoodsManagement(TUGuestsGoodsManagement obj);
        bool SaveUGuestsGoodsManagement(TUGuestsGoodsManagement obj);
        List<TUGuestsGoodsManagement> SearchUGuestsGoodsManagement(TUGuestsGoodsManagement obj, PageUtil pageUtil);
        bool UpdateUGuestsGoodsManagement(TUGuestsGoodsManagement obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UGuestsGoodsManagementBusiness : IUGuestsGoodsManagementBusiness
    {
        public bool DeleteUGuestsGoodsManagement(TUGuestsGoodsManagement obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveUGuestsGoodsManagement(TUGuestsGoodsManagement obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Goods matching the example, stored from the start to the end of the end day, the name in part.</summary>
        public List<TUGuestsGoodsManagement> SearchUGuestsGoodsManagement(TUGuestsGoodsManagement obj, PageUtil pageUtil)
        {
            // storage_time_start, storage_time_end and googs_name are taken out of the example so
            // they add no exact test. The start bound is inclusive. The end is moved to midnight
            // after its day and compared with <, so an end of day D at any hour includes
            // everything stored on D. An empty name is passed as null rather than as %%.
            var q = new SqlText("select * from t_u_guests_goods_management where 1=1")
                .Example(AreaDb.Without(obj, "storage_time_start", "storage_time_end", "googs_name"))
                .And("storage_time >= {0}", obj.StorageTimeStart)
                .And("storage_time < {0}", obj.StorageTimeEnd.HasValue ? obj.StorageTimeEnd.Value.Date.AddDays(1) : (DateTime?)null)
                .And("googs_name like {0}", string.IsNullOrEmpty(obj.GoogsName) ? null : "%" + obj.GoogsName + "%");
            return AreaDb.List<TUGuestsGoodsManagement>(q.OrderBy("id desc"), pageUtil);
        }

        public bool UpdateUGuestsGoodsManagement(TUGuestsGoodsManagement obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
