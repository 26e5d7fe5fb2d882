using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Event;
using Common.ViewModelBase;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;

namespace GuestInformation.ViewModel
{
    /// <summary>Stores a guest's belongings (or records a lost item): the item, its kind, and the guest and room it belongs to.</summary>
    public class StoreGuestGoodsVM : BaseViewModel
    {
        private TUGuestsGoodsManagement _goods;
        private OrderInquiryType _selectType;
        private bool _isLive = true;

        public TUGuestsGoodsManagement Goods
        {
            get { return _goods ?? (_goods = new TUGuestsGoodsManagement()); }
            set { _goods = value; RaisePropertyChanged("Goods"); }
        }

        /// <summary>The kinds of item (遗失物品 WPLX-GZ, 酒店遗留物品 WPLX-YL).</summary>
        public List<OrderInquiryType> TypeList { get; } = new List<OrderInquiryType>
        {
            new OrderInquiryType { OrderType = Constants.GoodsType1 },
            new OrderInquiryType { OrderType = Constants.GoodsType2 }
        };

        public OrderInquiryType SelectType
        {
            get { return _selectType; }
            set { _selectType = value; RaisePropertyChanged("SelectType"); }
        }

        /// <summary>Whether the guest is picked among in-house guests (else among those who left in the last seven days).</summary>
        public bool IsLive
        {
            get { return _isLive; }
            set { _isLive = value; RaisePropertyChanged("IsLive"); }
        }

        public void Init()
        {
            Goods = new TUGuestsGoodsManagement { _storage_time = DateTime.Now, _hotel_code = User.GetHotel()._hotel_code };
            SelectType = TypeList.First();
        }

        /// <summary>Takes the picked stay's guest name and room.</summary>
        public void GetGuestInfo(TUOrder guest)
        {
            if (guest == null)
                return;
            Goods._guest_name = guest._name;
            Goods._room_no = guest._room_no;
            RaisePropertyChanged("Goods");
        }

        public bool SaveGoodsInfo()
        {
            if (string.IsNullOrWhiteSpace(Goods._googs_name))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.NAMENOTNULL });
                return false;
            }
            Goods._googs_type = SelectType != null && SelectType.OrderType == Constants.GoodsType2 ? "WPLX-YL" : "WPLX-GZ";
            if (Goods._storage_time == null)
                Goods._storage_time = DateTime.Now;
            bool result = UserConnect.SaveUGuestsGoodsManagement(Goods);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = result ? Constants.SUCCESS : Constants.ERROR0 });
            return result;
        }
    }
}
