using System.Collections.Generic;
using Common;
using Common.ViewModelBase;
using Model.HotelService;
using Model.UserModels;
using Model.UserService;

namespace GuestInformation.ViewModel
{
    /// <summary>One row of the guest archive: the guest and, when the row is opened, a page of the guest's stays.</summary>
    public class GuestModel : BaseViewModel
    {
        private DataPage<TUHistoryOrder> _consumePage;

        public TUGuest TuGuest { get; set; }

        /// <summary>The guest's past stays (page shown in the row's detail).</summary>
        public DataPage<TUHistoryOrder> ConsumePage
        {
            get { return _consumePage ?? (_consumePage = new DataPage<TUHistoryOrder>()); }
            set { _consumePage = value; RaisePropertyChanged("ConsumePage"); }
        }

        /// <summary>是/否 for the blacklist column.</summary>
        public string BlackText
        {
            get { return TuGuest != null && TuGuest._black == 1 ? "是" : "否"; }
        }

        public void Refresh()
        {
            RaisePropertyChanged("TuGuest");
            RaisePropertyChanged("BlackText");
        }
    }

    /// <summary>One guest of a booking in the batch edit: the guest with its room, and the sex chosen for it.</summary>
    public class TuGuestRoomInfo : BaseViewModel
    {
        private SexModel _sexModel;
        private List<SexModel> _sexList;

        public TuGuestByRoom TuGuestRoom { get; set; }

        public List<SexModel> SexList
        {
            get
            {
                return _sexList ?? (_sexList = new List<SexModel>
                {
                    new SexModel { Id = 1, Sex = Constants.XBN },
                    new SexModel { Id = 2, Sex = Constants.XBV }
                });
            }
        }

        public SexModel SexModel
        {
            get { return _sexModel; }
            set { _sexModel = value; RaisePropertyChanged("SexModel"); RaisePropertyChanged("TuGuestRoom"); }
        }
    }
}
