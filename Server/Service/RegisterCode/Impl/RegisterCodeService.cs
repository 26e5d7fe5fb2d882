/*
 * Checks hotel registration codes and trial periods and reports the outcome as Constants codes. A
 * code is decrypted with EDpwd, and its first 32 characters must equal EDpwd.GetMd5Str of the
 * Base64 hotel name plus the phone number. The rest is decrypted again into a comma-separated
 * version type, client count and use date, and these replace the hotel's values when they differ.
 * Without a RegCode, a 30-day trial from CreateTime applies. VerifyRegisterCode only reports its
 * result on a THUser, while the two HotelRegisterCodes methods also save the hotel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Core.Common.Session;
using MELREVIO.Server.Service.Hotel;


namespace MELREVIO.Server.Service.RegisterCode.Impl
{
    public class RegisterCodeService : BaseService, IRegisterCodeService
    {
        public string GetRegisterCode(string code)
        {
            return BusinessDataAccessFacade.BusinessFacade.RegisterCodeBusiness.GetRegisterCode(code);
        }

        /// <summary>
        /// 判断注册码注册（无下属门店的总台修改注册码）
        /// </summary>
        /// <param name="thUser"></param>
        /// <returns></returns>
        public THUser VerifyRegisterCode(THUser thUser)
        {
            try
            {
                string strReturn = string.Empty;
                DateTime dateNow = DateTime.Now;
                // Only HHotels[0] is checked, so the list must hold at least one hotel with Name
                // and Tel set; a decrypted code shorter than 32 characters throws in Substring
                // below.
                string pastRegCode = EDpwd.GetMd5Str(Convert.ToBase64String(Encoding.UTF8.GetBytes(thUser.HHotels[0].Name.ToString())) + thUser.HHotels[0].Tel.ToString());
                if (!string.IsNullOrEmpty(thUser.HHotels[0].RegCode))
                {
                    string strRegisterCodeAdd = EDpwd.Decrypt(thUser.HHotels[0].RegCode);
                    if (strRegisterCodeAdd.Substring(0, 32).Equals(pastRegCode))
                    {
                        // Index 0 is the version type, 1 the client count and 2 the use date in
                        // yyyy-MM-dd form, as the comparisons below show; fewer than three parts
                        // throws.
                        string[] strArray1 = EDpwd.Decrypt(strRegisterCodeAdd.Substring(32)).Split(',');
                        //总台编码改变(增删门店)后，需重新生成注册码    更新HHotel数据，完成新旧注册码转换
                        if (!thUser.HHotels[0].UseDate.GetValueOrDefault().ToString("yyyy-MM-dd").Equals(strArray1[2])
                           || !thUser.HHotels[0].Client_num.ToString().Equals(strArray1[1]) || !thUser.HHotels[0].VersionType.Equals(strArray1[0]))
                        {
                            // The decoded values overwrite only the in-memory hotel, and this
                            // method never saves them; the version type is kept as decoded,
                            // whereas the HotelRegisterCodes methods store GetVersionByChinesse's
                            // name.
                            thUser.HHotels[0].UseDate = Convert.ToDateTime(strArray1[2]);
                            thUser.HHotels[0].Client_num = Convert.ToInt16(strArray1[1]);
                            thUser.HHotels[0].VersionType = strArray1[0];
                        }

                        // A code stays valid through the whole of its use date: with UseDate on
                        // day 10, a call on day 10 passes and a call on day 11 returns ERROR1.
                        if (thUser.HHotels[0].UseDate.GetValueOrDefault().Date >= dateNow.Date)
                        {

                            string String = "系统注册使用将于{0}天后到期，逾期系统将会被限制使用";


                            // The number of entries in the session dictionary is taken as the
                            // number of connected clients.
                            Dictionary<string, object> exchangeHashtable = Session.GetSession.SessionDic();//连接数
                            IHotelService httelService = SpringContextHolder<IHotelService>.GetObject("HotelService");//用于判断是否联网
                            Int32? Clint = thUser.HHotels[0].Client_num;
                            int H_Count = exchangeHashtable.Count;//当前连接数
                            if (httelService.IsLinkHotelVesion())
                            {
                                //更新HLink中最大台数      总机台数用作审核注册码  HHotel加1计算台数
                                IHLinkService hLinkService = SpringContextHolder<IHLinkService>.GetObject("HotelService");
                                List<THLink> thLinks1 = hLinkService.SearchHLink(new THLink());
                                List<THHotel> thHotels1 = httelService.SearchHHotel_qly(new THHotel());
                                // In linked mode the allowed count becomes the sum over all hotels
                                // plus one, replacing this hotel's own Client_num; for example,
                                // hotels with valid codes for 5 and 3 clients give 9.
                                Clint = LinkCount(thHotels1) + 1;
                                // LinkName comes from the first HLink row, so at least one row
                                // must exist or First throws; UseDate and ServiceDate pass through
                                // ToString and DateTime.Parse, so both must hold values.
                                hLinkService.UpdateHLink_server(new THLink()
                                {
                                    LinkCode = thUser.HHotels[0].LinkCode,
                                    LinkName = thLinks1.First().LinkName,
                                    StationNum = Clint,
                                    HotelNum = thHotels1.Count(),
                                    UseDueTime = DateTime.Parse(thUser.HHotels[0].UseDate.ToString()),
                                    ServerDueTime = DateTime.Parse(thUser.HHotels[0].ServiceDate.ToString()),
                                });
                            }

                            // More sessions than allowed gives ERROR14, while an equal number
                            // passes; for example, with 9 allowed, 9 sessions succeed and 10 fail.
                            if (H_Count > Clint && Clint != null)
                            {
                                thUser.Result = Constants.ERROR14; //超过授权台数
                            }
                            else
                            {

                                // Reminders fire only at exactly 30, 15, 3 or 1 days before the
                                // use date; with UseDate on day 20, a call on day 5 gets the
                                // 15-day text and a call on day 6 gets none.
                                if (thUser.HHotels[0].UseDate.GetValueOrDefault().Date.AddDays(-1).ToString("yyyy-MM-dd") == dateNow.Date.ToString("yyyy-MM-dd"))
                                {
                                    thUser.Remark =string.Format(String, "1");
                                }
                                if (thUser.HHotels[0].UseDate.GetValueOrDefault().Date.AddDays(-15).ToString("yyyy-MM-dd") == dateNow.Date.ToString("yyyy-MM-dd"))
                                {
                                    thUser.Remark =string.Format(String, "15");
                                }
                                if (thUser.HHotels[0].UseDate.GetValueOrDefault().Date.AddDays(-3).ToString("yyyy-MM-dd") == dateNow.Date.ToString("yyyy-MM-dd"))
                                {
                                    thUser.Remark = string.Format(String, "3");
                                }
                                if (thUser.HHotels[0].UseDate.GetValueOrDefault().Date.AddDays(-30).ToString("yyyy-MM-dd") == dateNow.Date.ToString("yyyy-MM-dd"))
                                {
                                    thUser.Remark =string.Format(String, "30");
                                }
                                thUser.Result = Constants.SUCCESS;
                            }
                        }
                        else
                        {
                            thUser.Result = Constants.ERROR1;
                        }
                    }
                    else //原注册码错误 用新注册码验证正确性
                    {
                        thUser.Result = Constants.ERROR12;
                    }
                }
                else
                {
                    // Without a code, a 30-day trial runs from CreateTime: with CreateTime on day
                    // 0, calls through day 30 pass and calls from day 31 return ERROR11.
                    if (thUser.HHotels[0].CreateTime.GetValueOrDefault().AddDays(30).Date < dateNow.Date)
                    {
                        thUser.Result = Constants.ERROR11;
                    }
                    else
                    {
                        // CreateTime plus 29 days lies before today only on day 30, the last trial
                        // day, so the one-day warning appears only then.
                        if (thUser.HHotels[0].CreateTime.GetValueOrDefault().AddDays(29).Date < dateNow.Date)
                        {
                            thUser.Remark = "系统暂时未注册,试用1天后到期，逾期将无法使用";
                        }
                        // During the trial the result is ERROR13 with the end date appended, so a
                        // CreateTime on day 0 appends day 30 in yyyy-MM-dd form.
                        thUser.Result = Constants.ERROR13 + thUser.HHotels[0].CreateTime.GetValueOrDefault().AddDays(30).ToString("yyyy-MM-dd");
                    }
                }
                return thUser;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Maps version codes "1" to "4" to their display names, and any other code yields an empty
        /// string.
        /// </summary>
        private string GetVersionByChinesse(string bitversion)
        {
            string version = string.Empty;
            switch (bitversion)
            {
                case "1":
                    version = "客似云直连版";
                    break;
                case "2":
                    version = "客似云全能版";
                    break;
                case "3":
                    version = "客似云商务版";
                    break;
                case "4":
                    version = "客似云一天上手版";
                    break;
                default: break;

            }
            return version;
        }

        /// <summary>
        /// 操作HHotel
        /// </summary>
        /// <param name="thhotel"></param>
        /// <returns></returns>
        public string HotelRegisterCodes(THHotel thhotel)
        {
            // Runs the same check as VerifyRegisterCode on a bare THHotel and returns a Constants
            // code. The hotel is saved through UpdateorAddHHotel whether its code is valid or
            // expired, but not when the 32-character prefix does not match.
            try
            {
                string strReturn = string.Empty;
                DateTime dateNow = DateTime.Now;
                string pastRegCode = EDpwd.GetMd5Str(Convert.ToBase64String(Encoding.UTF8.GetBytes(thhotel.Name.ToString())) + thhotel.Tel.ToString());
                IHotelService httelService = SpringContextHolder<IHotelService>.GetObject("HotelService");
                if (!string.IsNullOrEmpty(thhotel.RegCode))
                {
                    string strRegisterCodeAdd = EDpwd.Decrypt(thhotel.RegCode);
                    if (strRegisterCodeAdd.Substring(0, 32).Equals(pastRegCode))
                    {
                        string[] strArray = EDpwd.Decrypt(strRegisterCodeAdd.Substring(32)).Split(',');
                        if (!thhotel.UseDate.GetValueOrDefault().ToString("yyyy-MM-dd").Equals(strArray[2])
                            || !thhotel.Client_num.ToString().Equals(strArray[1]) || !thhotel.VersionType.Equals(strArray[0]))
                        {
                            //将新的注册码转为当前可用注册码 (用完全版的注册码替换次品的注册码，新装置获取到的注册码也成为许可的注册码，原有装置还是原有注册码）
                            thhotel.UseDate = Convert.ToDateTime(strArray[2]);
                            thhotel.Client_num = Convert.ToInt16(strArray[1]);
                            // The stored VersionType becomes the display name from
                            // GetVersionByChinesse rather than the decoded code.
                            thhotel.VersionType = GetVersionByChinesse(strArray[0]);
                        }
                        if (thhotel.UseDate.GetValueOrDefault().Date >= dateNow.Date)
                        {
                            Dictionary<string, object> exchangeHashtable = Session.GetSession.SessionDic();
                            IHotelService httelService1 = SpringContextHolder<IHotelService>.GetObject("HotelService");
                            Int32? Clint = thhotel.Client_num;
                            int H_Count = exchangeHashtable.Count;//当前连接数
                            if (httelService1.IsLinkHotelVesion())
                            {
                                //更新hlink的最大台数 
                                IHLinkService hLinkService = SpringContextHolder<IHLinkService>.GetObject("HotelService");
                                List<THLink> thLinks1 = hLinkService.SearchHLink(new THLink());
                                List<THHotel> thHotels1 = httelService1.SearchHHotel_qly(new THHotel());
                                //修改最大台数问题   更新hlink的最大台数     
                                Clint = LinkCount(thHotels1) + 1;
                                // The hotel takes its LinkCode from the first HLink row before it
                                // is saved, and the same code goes into the HLink update.
                                thhotel.LinkCode = thLinks1.First().LinkCode;
                                hLinkService.UpdateHLink_server(new THLink()
                                {
                                    LinkCode = thLinks1.First().LinkCode,
                                    LinkName = thLinks1.First().LinkName,
                                    StationNum = Clint,
                                    HotelNum = thHotels1.Count(),
                                    UseDueTime = DateTime.Parse(thhotel.UseDate.ToString()),
                                    ServerDueTime = DateTime.Parse(thhotel.ServiceDate.ToString())
                                });
                            }

                            if (H_Count > Clint && Clint != null)
                            {
                                strReturn = Constants.ERROR14; //超过授权台数
                            }

                            strReturn = Constants.SUCCESS;
                        }
                        else
                        {
                            strReturn = Constants.ERROR1;
                        }
                        try
                        {
                            // Every save through this path clears QlyHotelCode.
                            thhotel.QlyHotelCode = string.Empty;
                            httelService.UpdateorAddHHotel(thhotel);
                        }
                        catch(Exception ex)
                        {
                            throw new Exception(ex.Message);
                        }

                    }
                    else//原注册码错误 用新注册码验证正确性
                    {
                        strReturn = Constants.ERROR12;
                    }
                }
                else
                {
                    // Without a code the hotel is saved first and the trial check runs afterwards,
                    // so the hotel is stored even when its trial has ended.
                    httelService.UpdateorAddHHotel(thhotel);
                    if (thhotel.CreateTime.GetValueOrDefault().AddDays(30).Date < dateNow.Date)
                    {
                        strReturn = Constants.ERROR11;
                    }
                    else
                    {
                        strReturn = Constants.ERROR13 + thhotel.CreateTime.GetValueOrDefault().AddDays(30).ToString("yyyy-MM-dd");
                    }
                }
                return strReturn;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        // 结合千里眼web service增加的方法
        /// <summary>
        /// 判断注册码注册
        /// </summary>
        /// <param name="thhotel"></param>
        /// <returns></returns>
        public string HotelRegisterCodes_JH(THHotel thhotel)
        {

            // Differs from HotelRegisterCodes in four ways: it saves through UpdateHHotel instead
            // of UpdateorAddHHotel, leaves QlyHotelCode as passed in, carries Islink over into the
            // HLink update, and does not save the hotel when no RegCode is given.
            try
            {
                string strReturn = string.Empty;
                DateTime dateNow = DateTime.Now;
                string pastRegCode = EDpwd.GetMd5Str(Convert.ToBase64String(Encoding.UTF8.GetBytes(thhotel.Name.ToString())) + thhotel.Tel.ToString());
                if (!string.IsNullOrEmpty(thhotel.RegCode))
                {
                    string strRegisterCodeAdd = EDpwd.Decrypt(thhotel.RegCode);
                    if (strRegisterCodeAdd.Substring(0, 32).Equals(pastRegCode))
                    {
                        string[] strArray = EDpwd.Decrypt(strRegisterCodeAdd.Substring(32)).Split(',');
                        if (!thhotel.UseDate.GetValueOrDefault().ToString("yyyy-MM-dd").Equals(strArray[2])
                            || !thhotel.Client_num.ToString().Equals(strArray[1]) || !thhotel.VersionType.Equals(strArray[0]))
                        {
                            //将新的注册码转为当前可用注册码 (用完全版的注册码替换次品的注册码，新装置获取到的注册码也成为许可的注册码，原有装置还是原有注册码）
                            thhotel.UseDate = Convert.ToDateTime(strArray[2]);
                            thhotel.Client_num = Convert.ToInt16(strArray[1]);
                            thhotel.VersionType = GetVersionByChinesse(strArray[0]);
                        }
                        if (thhotel.UseDate.GetValueOrDefault().Date >= dateNow.Date)
                        {
                            Dictionary<string, object> exchangeHashtable = Session.GetSession.SessionDic();
                            IHotelService httelService1 = SpringContextHolder<IHotelService>.GetObject("HotelService");
                            Int32? Clint = thhotel.Client_num;
                            int H_Count = exchangeHashtable.Count;//当前连接数
                            if (httelService1.IsLinkHotelVesion())
                            {
                                //更新hlink的最大台数 
                                IHLinkService hLinkService = SpringContextHolder<IHLinkService>.GetObject("HotelService");
                                List<THLink> thLinks1 = hLinkService.SearchHLink(new THLink());
                                List<THHotel> thHotels1 = httelService1.SearchHHotel_qly(new THHotel());
                                //修改最大台数问题   更新hlink的最大台数     
                                Clint = LinkCount(thHotels1) + 1;
                                thhotel.LinkCode = thLinks1.First().LinkCode;
                                hLinkService.UpdateHLink_server(new THLink()
                                {
                                    LinkCode = thLinks1.First().LinkCode,
                                    LinkName = thLinks1.First().LinkName,
                                    StationNum = Clint,
                                    HotelNum = thHotels1.Count(),
                                    UseDueTime = DateTime.Parse(thhotel.UseDate.ToString()),
                                    ServerDueTime = DateTime.Parse(thhotel.ServiceDate.ToString()),
                                    Islink = thLinks1.First().Islink
                                });
                            }

                            if (H_Count >= Clint && Clint != null)
                            {
                                strReturn = Constants.ERROR14; //超过授权台数
                            }

                            strReturn = Constants.SUCCESS;
                        }
                        else
                        {
                            strReturn = Constants.ERROR1;
                        }

                        IHotelService httelService = SpringContextHolder<IHotelService>.GetObject("HotelService");
                        try
                        {
                            httelService.UpdateHHotel(thhotel);
                        }
                        catch(Exception ex)
                        {
                            throw new Exception(ex.Message);
                        }

                    }
                    else//原注册码错误 用新注册码验证正确性
                    {
                        strReturn = Constants.ERROR12;
                    }
                }
                else
                {
                    if (thhotel.CreateTime.GetValueOrDefault().AddDays(30).Date < dateNow.Date)
                    {
                        strReturn = Constants.ERROR11;
                    }
                    else
                    {
                        strReturn = Constants.ERROR13 + thhotel.CreateTime.GetValueOrDefault().AddDays(30).ToString("yyyy-MM-dd");
                    }
                }
                return strReturn;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sums the client counts decoded from every hotel whose RegCode passes the same
        /// 32-character prefix check. Hotels with no code or a mismatched prefix add nothing, so an
        /// empty list gives 0. Every hotel must have Name and Tel set, and a count outside Int16
        /// range makes Convert.ToInt16 throw.
        /// </summary>
        public int LinkCount(List<THHotel> thhotels)
        {
            int Clint = 0;
            foreach (var item in thhotels)
            {
                string pastRegCode = EDpwd.GetMd5Str(Convert.ToBase64String(Encoding.UTF8.GetBytes(item.Name.ToString())) + item.Tel.ToString());
                if (!string.IsNullOrEmpty(item.RegCode))
                {
                    string strRegisterCodeAdd = EDpwd.Decrypt(item.RegCode);
                    if (strRegisterCodeAdd.Substring(0, 32).Equals(pastRegCode))
                    {
                        string[] strArray = EDpwd.Decrypt(strRegisterCodeAdd.Substring(32)).Split(',');
                        Clint += Convert.ToInt16(strArray[1]);
                    }
                }
            }
            return Clint;
        }
    }


}
