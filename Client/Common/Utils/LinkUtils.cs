/*
 * Loads the current user's link record and the hotels under it from the hotel service, converts
 * them into the client's LinkModel and HotelModel types, and caches the result. SearchLinkInfo
 * drives the flow. It reads the link code from User.GetUser, so it gives meaningful results only
 * after User.SetUser, then calls ConvertLinkModel and SearchLinkHotels, which uses
 * ConvertHotelModel. The hotel conversion also derives a registration state label for each hotel
 * from its registration code, expiry date and version type.
 */
using System;
using Model.ServiceConnect;
using Model.Common;

namespace Common.Utils
{
    /// <summary>
    /// 连锁通用方法类
    /// </summary>
    public class LinkUtils
    {
        /// <summary>
        /// 根据连锁代码查询连锁及连锁旗下酒店信息
        /// </summary>
        public static Model.LinkModels.LinkModel SearchLinkInfo()
        {
            Model.LinkModels.LinkModel linkmodel=new Model.LinkModels.LinkModel();
            // Only a cache miss reaches the service; on a hit the model comes from CacheHelper
            // under casheEnum.linkTeam.
            if (!Model.Common.CacheHelper.IsContains(casheEnum.linkTeam))
            {
                var hlinkresult = Model.ServiceConnect.HotelConnect.SearchHLink(new Model.HotelService.THLink() { _link_code = User.GetUser()._link_code });
                if (hlinkresult != null && hlinkresult.Count > 0)
                {
                    // Only the first link returned is used, and its hotels are then loaded by that
                    // link's own code.
                    linkmodel = LinkUtils.ConvertLinkModel(hlinkresult)[0];
                    var hotelModel = SearchLinkHotels(linkmodel.link_code);
                    linkmodel.Hotels = hotelModel;
                }
                else
                {
                    linkmodel=new Model.LinkModels.LinkModel(); 
                }
                // An empty LinkModel is cached too when the search finds nothing, so the service
                // is not queried again until the lifetime of 8 * 60, in CacheHelper's units, runs
                // out.
                Model.Common.CacheHelper.Add(casheEnum.linkTeam, linkmodel, 8 * 60);
            }
            else
            {
                linkmodel = Model.Common.CacheHelper.Get<Model.LinkModels.LinkModel>(casheEnum.linkTeam); 
            }
            return linkmodel;
        }

        /// <summary>
        /// 转换 LinkModel
        /// </summary>
        /// <param name="tlinks"></param>
        /// <returns></returns>
        public static System.Collections.ObjectModel.ObservableCollection<Model.LinkModels.LinkModel> ConvertLinkModel(System.Collections.ObjectModel.ObservableCollection<Model.HotelService.THLink> tlinks)
        {
            System.Collections.ObjectModel.ObservableCollection<Model.LinkModels.LinkModel> linkModels = new System.Collections.ObjectModel.ObservableCollection<Model.LinkModels.LinkModel>();
            // Each service field is copied one to one. _id is read through .Value, so a link whose
            // _id has no value throws InvalidOperationException.
            foreach (Model.HotelService.THLink temp in tlinks)
            {
                linkModels.Add(new Model.LinkModels.LinkModel() { 
                    id=temp._id.Value,
                    link_name=temp._link_name,
                    link_code=temp._link_code,
                    weixin=temp._weixin,
                    sina_weibo=temp._sina_weibo,
                    tc_weibo=temp._tc_weibo,
                    server_due_time=temp._server_due_time,
                    use_due_time=temp._use_due_time,
                    group_tel=temp._group_tel,
                    group_reserve_tel=temp._group_reserve_tel,
                    hotel_num=temp._hotel_num,
                    group_addr=temp._group_addr,
                    group_introduce=temp._group_introduce,
                    web_addr=temp._web_addr,
                    remark=temp._remark,
                    registercode=temp._registercode,
                    version=temp._version,
                    version_type=temp._version_type
                });
            }
            return linkModels;
        }

        /// <summary>
        /// 根据连锁查询连锁旗下酒店
        /// </summary>
        /// <param name="linkCode"></param>
        /// <returns></returns>
        private static System.Collections.ObjectModel.ObservableCollection<Model.HotelModels.HotelModel> SearchLinkHotels(string linkCode)
        {
            // Passes the current session id from Session.GetSession. A null or empty result
            // becomes an empty collection, so callers never receive null.
            var thotels = Model.ServiceConnect.HotelConnect.SearchHotelsWidthLinkCode(linkCode, Session.GetSession.SessionId());
            if (thotels != null && thotels.Count > 0)
            {
                return LinkUtils.ConvertHotelModel(thotels);
            }
            return new System.Collections.ObjectModel.ObservableCollection<Model.HotelModels.HotelModel>();
        }

        /// <summary>
        /// 转换 HotelModel
        /// </summary>
        /// <param name="thotels"></param>
        /// <returns></returns>
        public static System.Collections.ObjectModel.ObservableCollection<Model.HotelModels.HotelModel> ConvertHotelModel(System.Collections.ObjectModel.ObservableCollection<Model.HotelService.THHotel> thotels)
        {
            System.Collections.ObjectModel.ObservableCollection<Model.HotelModels.HotelModel> HotelModels = new System.Collections.ObjectModel.ObservableCollection<Model.HotelModels.HotelModel>();
            foreach (Model.HotelService.THHotel temp in thotels)
            {
                // The label is decided per hotel. No registration code gives 未注册. Otherwise a
                // _use_date before today gives 注册过期 and any other date gives 已注册; e.g. yesterday
                // counts as expired, while today at midnight is not before today and still counts
                // as registered.
                string registerState = string.Empty;

                if (string.IsNullOrEmpty(temp._regcode))
                {
                    registerState = "未注册";
                }
                else
                {
                    if (temp._use_date < DateTime.Now.Date)
                    {
                        registerState = "注册过期";
                    }
                    else
                    {
                        registerState = "已注册";
                    }
                    // This check runs after the date check, so for these two version types 注册码失效
                    // replaces both 已注册 and 注册过期. Hotels with no code still show 未注册.
                    if (temp._version_type == "单店专业版" || temp._version_type == "单店标准版") //新需求：单店版本需显示注册码无效，bug,由于此方法需要在登录时调用，所以采用客户端处理无效，以免无法登录
                    {
                        registerState = "注册码失效";
                    }
                }
                // regestierState receives the derived label, and the other fields are copied
                // straight from the service hotel.
                HotelModels.Add(new Model.HotelModels.HotelModel()
                {
                    Hotel_logoField = temp._hotel_logo,
                    link_code = temp._link_code,
                    hotel_code = temp._hotel_code,
                    name = temp._name,
                    linkman = temp._linkman,
                    tel = temp._tel,
                    fax = temp._fax,
                    address = temp._address,
                    web_addr = temp._web_addr,
                    reserve_tel = temp._reserve_tel,
                    create_time = temp._create_time,
                    remark = temp._remark,
                    service_date = temp._service_date,
                    qly_hotel_code = temp._qlyhotelcode,
                    regcode = temp._regcode,
                    version_type = temp._version_type,
                    use_date = temp._use_date,
                    regestierState = registerState,
                    version=temp._version
                });
            }
            return HotelModels;
        }
    }
}
