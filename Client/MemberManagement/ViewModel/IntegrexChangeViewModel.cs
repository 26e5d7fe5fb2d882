/*
 * Backs a points-redemption screen for one member. It loads the exchange activities for the
 * member's card type and keeps either the DHLX0 rules or the DHLX1 rules in one bindable list. The
 * constructor and RefreshGift fill that list with DHLX0 rules, and RefreshVoucher refills it with
 * DHLX1 rules. BeginExchange charges the chosen rule times a count, saves the log and the new
 * totals in one call, then updates the cached member and prints a receipt. RemainPointErr checks
 * the cached balance.
 */
using System;
using System.Collections.ObjectModel;
using Common;
using Common.ViewModelBase;
using Model.Member;
using Model.MemberService;
using Model.ServiceConnect;
using Model.UserModels;
using PrintDocument;
using Model.HotelService;

namespace MemberManagement.ViewModel
{
   public class IntegrexChangeViewModel : BaseViewModel
    {
        #region 构造函数

       public IntegrexChangeViewModel(MemberAndGuest memberAndGuest)
       {
           MemAndGuest = memberAndGuest;
           // The query is scoped to the member's card type and fixed to activity type HDLX3. Only
           // DHLX0 rules are kept here, the same filter RefreshGift uses.
           long? cardTypeId=this.MemAndGuest.TuMemberType._id;
           memPointExchangeModels = new ObservableCollection<MemberPointExchangeModel>();
           memPointExchangeModels = MemberConnect.QueryEffectiveTMActivities(new TMActivities()
               {_card_typeid = cardTypeId, _activity_type = Constants.HDLX3});
           foreach (var memberPointExchangeModel in memPointExchangeModels)
           {
               if (memberPointExchangeModel.TMPointExchangeRule._exchange_type==Constants.DHLX0)
               {
                   this.MemberPointExchangeModelList.Add(memberPointExchangeModel);
               }
           }

       }
       #endregion

        #region 属性
       //当前可以进行的积分兑换活动
       ObservableCollection<MemberPointExchangeModel> memPointExchangeModels;

       private ObservableCollection<MemberPointExchangeModel> _memberPointExchangeModelList;
       /// <summary>
       /// The list is created lazily, so the first Add or Clear never meets null. The refresh
       /// methods change its contents rather than its reference, so bindings update through
       /// collection-change events.
       /// </summary>
       public ObservableCollection<MemberPointExchangeModel> MemberPointExchangeModelList
       {
           get
           {
               if (_memberPointExchangeModelList==null)
               {
                   _memberPointExchangeModelList=new ObservableCollection<MemberPointExchangeModel>();
               }
               return _memberPointExchangeModelList;
           }
           set
           {
               _memberPointExchangeModelList = value;
               RaisePropertyChanged("MemberPointExchangeModelList");
           }
       }

       private MemberAndGuest _memAndGuest;
       /// <summary>
       /// Falls back to a new empty MemberAndGuest when nothing was set. BeginExchange later
       /// updates this object in place.
       /// </summary>
       public MemberAndGuest MemAndGuest
       {
           get
           {
               if (_memAndGuest==null)
               {
                   _memAndGuest=new MemberAndGuest();
               }
               return _memAndGuest;
           }
           set
           {
               _memAndGuest = value;
               RaisePropertyChanged("MemAndGuest");
           }
       }

       #endregion

        #region 方法
       public void RefreshGift()
       {
           memPointExchangeModels = new ObservableCollection<MemberPointExchangeModel>();
           memPointExchangeModels = MemberConnect.QueryEffectiveTMActivities(new TMActivities()
           { _card_typeid = MemAndGuest.TuMemberType._id, _activity_type = Constants.HDLX3 });
           MemberPointExchangeModelList.Clear();
           foreach (var memberPointExchangeModel in memPointExchangeModels)
           {
               if (memberPointExchangeModel.TMPointExchangeRule._exchange_type == Constants.DHLX0)
               {
                   this.MemberPointExchangeModelList.Add(memberPointExchangeModel);
               }
           }
       }

       /// <summary>
       /// Runs the same query as RefreshGift and differs only in keeping DHLX1 rules instead of
       /// DHLX0.
       /// </summary>
       public void RefreshVoucher()
       {
           memPointExchangeModels = new ObservableCollection<MemberPointExchangeModel>();
           memPointExchangeModels = MemberConnect.QueryEffectiveTMActivities(new TMActivities()
           { _card_typeid = MemAndGuest.TuMemberType._id, _activity_type = Constants.HDLX3 });
           MemberPointExchangeModelList.Clear();
           foreach (var memberPointExchangeModel in memPointExchangeModels)
           {
               if (memberPointExchangeModel.TMPointExchangeRule._exchange_type == Constants.DHLX1)
               {
                   this.MemberPointExchangeModelList.Add(memberPointExchangeModel);
               }
           }
       }

        #region 兑换礼品或优惠券
       /// <summary>
        /// 兑换礼品或优惠券，如果兑换成功，自动更新会员资料
        /// </summary>
        /// <param name="exchCount">兑换数量</param>
        ///<param name="selectMemberPointExchangeModel">选择的兑换活动</param>
        /// <returns>是否兑换成功</returns>
       public bool BeginExchange(MemberPointExchangeModel selectMemberPointExchangeModel,int exchCount)
        {
                TMPointExchangeLog memPointExchLog=new TMPointExchangeLog();
                TUMember member=new TUMember();

                memPointExchLog._hotel_code = selectMemberPointExchangeModel.TMActivities._hotel_code;
                memPointExchLog._cardNumber = MemAndGuest.TuMember._card_no;
                memPointExchLog._exchangeType = selectMemberPointExchangeModel.TMPointExchangeRule._exchange_type;
                // Points charged scale with the count: a rule needing 200 points exchanged 3 times
                // logs 600, and a count of 0 logs 0.
                memPointExchLog._usePoint = selectMemberPointExchangeModel.TMPointExchangeRule._need_point * exchCount;
                memPointExchLog._exchangeTime = DateTime.Now;
                memPointExchLog._giftVoucher = selectMemberPointExchangeModel.TMPointExchangeRule._giftvoucher;
                memPointExchLog._money = selectMemberPointExchangeModel.TMPointExchangeRule._voucher_money;
                memPointExchLog._operator = User.GetUser()._name;
                memPointExchLog._memberId = MemAndGuest.TuMember._id;

                // member carries only the id and the two recomputed totals for the save call, so
                // MemAndGuest stays untouched until the save succeeds.
                member._id = MemAndGuest.TuMember._id;
                // A null running total counts as 0, so a first exchange of 600 sets it to 600, and
                // a balance of 1000 becomes 400.
                member._total_exchange = (MemAndGuest.TuMember._total_exchange ?? 0) + memPointExchLog._usePoint;
                member._remain_point = MemAndGuest.TuMember._remain_point - memPointExchLog._usePoint;

                var result = MemberConnect.SaveMPointExchLogAndMinusPoint(memPointExchLog, member);           

                       // Any other result returns false with no receipt and leaves the cached
                       // MemAndGuest totals as they were; on success they take the saved figures,
                       // so a further exchange in this view starts from them.
                       if (result == Constants.SUCCESS)
                       {
                           MemAndGuest.TuMember._remain_point = member._remain_point;
                           MemAndGuest.TuMember._total_exchange = member._total_exchange;
                           try
                           {
                               SerialNoConnect.GetSerialNo("JFDHLPD");
                               var printData = new PrintDataServiceClient();
                               // The receipt data is fetched by card number and the current user's
                               // hotel. Its consumption and gift fields are then overwritten with
                               // this exchange's points and gift text.
                               PointsRedeemPrintModelS mm = printData.GetPointRedeemDataSource(MemAndGuest.TuMember._card_no,
                                                                                                User.GetUser()
                                                                                                    ._hotel_code);
                               mm.Consumption = memPointExchLog._usePoint.ToString();
                               mm.Gifts = selectMemberPointExchangeModel.TMPointExchangeRule._giftvoucher;
                               CommonPrintNew.Print(mm, null);
                           }
                           catch (Exception)
                           {
                           	// Exceptions from the serial number, receipt or print steps reach the
                           	// caller after the exchange was saved and the cached totals changed.
                           	throw;
                           }
                           return true;
                       }
                       else
                       {
                           return false;
                       }

        }

        #endregion

        #region 判断剩余积分是否足够

        /// <summary>
        /// Returns true when the cached balance covers the points, including equality (500 against
        /// 500 gives true). Because it reads MemAndGuest, it reflects the last successful exchange
        /// in this view.
        /// </summary>
        public bool RemainPointErr(int needTotalPoint)
       {
           if (MemAndGuest.TuMember._remain_point >= needTotalPoint)
           {
               return true;
           }
           else
           {
               return false;
           }

       }
       #endregion


        #endregion
    }
}
