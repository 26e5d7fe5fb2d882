/*
 * Answers third-party requests to verify a member. Each public method deserializes an XML request
 * into the request model, checks its required fields and its authorization key, finds a member,
 * and serializes a Context reply through SerialZe. checkMember looks the member up by a mobile
 * value, which it matches against both telephone and card number. checkMemberWx starts from a
 * WeChat openid and falls back to mobile plus password, and in that case binds the openid to the
 * member it finds. A flag value of "1" relaxes the credential and state checks in both methods.
 * Every failure becomes a Context with result "1" and the exception message; success has result
 * "0" and a filled memberinfoResp.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MELREVIO.Server.NewModel.WeiWang.Base;
using MELREVIO.Server.NewModel.WeiWang.Request;
using BusinessDataAccessFacade;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using MELREVIO.Server.Common.Security;
using MELREVIO.Server.NewModel.WeiWang.Response;
namespace MELREVIO.Server.Service.Common
{
    public partial class ThirdpartyService :BaseService, IThirdpartyService
    {
        /// <summary>
        /// 第三方系统请求根据手机号验证会员
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string checkMember(string message)
        {
            string result = string.Empty;
            // Created before the try so that the catch can fill in and serialize the same object.
            Context responseContext = new Context();
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MELREVIO.Server.NewModel.WeiWang.Base.request));
                StringReader reader = new StringReader(message);
                // DTD processing is prohibited and no resolver is set, so the request cannot pull
                // in external entities or documents while it is deserialized.
                XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                MELREVIO.Server.NewModel.WeiWang.Base.request request = (MELREVIO.Server.NewModel.WeiWang.Base.request)serializer.Deserialize(xmlReader);

                // Any flag other than "1", including a missing one, requires both mobile and
                // password; with "1" only the key is required, and the password and state checks
                // below are skipped.
                if (request.queryMember.flag != "1")
                {
                    if (string.IsNullOrEmpty(request.queryMember.mobile))
                    {
                        throw new Exception("手机号不能为空:必填！");
                    }
                    if (string.IsNullOrEmpty(request.queryMember.password))
                    {
                        throw new Exception("密码不能为空:必填！");
                    }
                }
                // The key is required whatever the flag, and IsThirdSource must then accept it.
                if (string.IsNullOrEmpty(request.queryMember.key))
                {
                    throw new Exception("授权码不能为空:必填！");
                }
                //授权码判断请求的权限
                if (!IsThirdSource(request.queryMember.key))
                {
                    throw new Exception("授权码不正确:请联系供应商！");
                }

                // The same mobile value is searched both as a telephone number and as a card
                // number, so a caller may send either.
                List<TUMember> tmpmembers = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { Tel = request.queryMember.mobile });
                List<TUMember> members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { CardNo = request.queryMember.mobile });
                // The request fails only when neither search found anything.
                if (tmpmembers.Count() <= 0 && members.Count <= 0)
                {
                    throw new Exception("系统中没有该会员");
                }
                // The first condition holds for any count, so this runs whenever the card-number
                // search came back empty, and the member is re-read by the card number of the
                // first telephone match. Example: a mobile value that matches only a Tel record
                // with card C01 ends with the result of the CardNo = C01 search. A direct
                // card-number match, when present, wins over telephone matches.
                if (tmpmembers.Count() >= 0 && members.Count <= 0)
                {
                    members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { CardNo = tmpmembers.First().CardNo });
                }

                // If the re-read by card number returns nothing, First throws and the catch
                // reports the failure.
                TUMember member = members.First();
                if (request.queryMember.flag != "1")
                {
                    // Both passwords are trimmed before an exact comparison; a null stored
                    // password throws a NullReferenceException, which ends in the catch.
                    if (member.Password.Trim() != request.queryMember.password.Trim())
                    {
                        throw new Exception("密码不正确,请重输！");
                    }
                    // States 2 and 3 are rejected with the reported-lost and cancelled messages;
                    // every other state value passes.
                    if (member.MemberState == 2)
                    {
                        throw new Exception("该会员已挂失,不能登录！");
                    }
                    if (member.MemberState == 3)
                    {
                        throw new Exception("该会员已注销,不能登录！");
                    }
                }

                // The guest is found through the member's archives number, and First throws when
                // there is none. Its name replaces the member's name only on this in-memory
                // object; nothing is saved.
                TUGuest guest = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = member.ArchivesNo }).First();
                member.Name = guest.Name;
                responseContext.result = "0";
                responseContext.resMessage = "成功";
                responseContext.Body = new Body();
                responseContext.Body.memberinfoResp = new memberinfoResp();
                // The reply carries the hotel's QlyHotelCode rather than the internal HotelCode.
                responseContext.Body.memberinfoResp.hotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = member.HotelCode }).First().QlyHotelCode;
                responseContext.Body.memberinfoResp.name = member.Name;
                responseContext.Body.memberinfoResp.money = member.ConsumeMoney.ToString();
                responseContext.Body.memberinfoResp.idNumber = guest.CertNo;
                responseContext.Body.memberinfoResp.cardNumber = member.CardNo;
                responseContext.Body.memberinfoResp.mobile = member.Tel;
                responseContext.Body.memberinfoResp.integral = member.RemainPoint.ToString();
                responseContext.Body.memberinfoResp.memberTypeCode = member.MemberType;
                // The type name is looked up by both hotel code and type code, so a type with the
                // same code under another hotel is not used.
                responseContext.Body.memberinfoResp.memberTypeName = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType() { HotelCode = member.HotelCode, TypeCode = member.MemberType }).First().TypeName;
                // AccNo is trimmed for the reply; a null AccNo would throw into the catch.
                responseContext.Body.memberinfoResp.memberCode = member.AccNo.Trim();
                responseContext.Body.memberinfoResp.openid = member.OpenId;
                responseContext.Body.memberinfoResp.sex = guest.Sex.ToString();
                result = SerialZe(typeof(Context), responseContext);
            }
            catch (Exception ex)
            {
                // Reached by the validation messages above and by any runtime error, such as First
                // on an empty list. Fields already set on responseContext.Body stay in the
                // serialized failure reply.
                responseContext.result = "1";
                responseContext.resMessage = "操作失败:" + ex.Message;
                result = SerialZe(typeof(Context), responseContext);
            }
            return result;
        }

        /// <summary>
        /// 第三方系统请求根据手机号,微信openid验证会员
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string checkMemberWx(string message)
        {
            string result = string.Empty;
            Context responseContext = new Context();
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MELREVIO.Server.NewModel.WeiWang.Base.request));
                StringReader reader = new StringReader(message);
                XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                MELREVIO.Server.NewModel.WeiWang.Base.request request = (MELREVIO.Server.NewModel.WeiWang.Base.request)serializer.Deserialize(xmlReader);

                // Outside flag "1", the openid is the only identifier required up front. Mobile
                // and password are checked later, and only if the openid finds nobody.
                if (request.queryMember.flag != "1")
                {
                    if (string.IsNullOrEmpty(request.queryMember.openid))
                    {
                        throw new Exception("openid不能为空:必填！");
                    }
                }
                if (string.IsNullOrEmpty(request.queryMember.key))
                {
                    throw new Exception("授权码不能为空:必填！");
                }
                //授权码判断请求的权限
                if (!IsThirdSource(request.queryMember.key))
                {
                    throw new Exception("授权码不正确:请联系供应商！");
                }
                List<TUMember> _members = null;
                // Normal requests look up by openid alone.
                if (request.queryMember.flag != "1")
                {
                    _members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { OpenId = request.queryMember.openid });
                }
                else
                {
                    //微信分享前会员注册
                    List<TUMember> tmpmemberDetail =  BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { OpenId = request.queryMember.openid, Tel = request.queryMember.mobile,MemberState=1});
                    // With flag "1", both lookups also require the openid and MemberState 1,
                    // pairing the openid with the mobile value taken as telephone or as card
                    // number.
                    _members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { OpenId = request.queryMember.openid, CardNo = request.queryMember.mobile, MemberState = 1 });
                    if (tmpmemberDetail.Count() <= 0 && _members.Count <= 0)
                    {
                        throw new Exception("系统中没有该会员");
                    }
                    // When only the telephone lookup matched, the member is re-read by the card
                    // number of the telephone match with the highest Id. The second, identical
                    // ordering does not change the result.
                    if (tmpmemberDetail.Count() >= 0 && _members.Count <= 0)
                    {
                        _members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { CardNo = tmpmemberDetail.OrderByDescending(p=>p.Id).OrderByDescending(p=>p.Id).First().CardNo });
                    }
                }
                TUMember member = null;
                // An empty list means the openid lookup found nobody, so the member must be
                // identified by mobile and password instead.
                if (_members.Count() <= 0)
                {

                    if (string.IsNullOrEmpty(request.queryMember.mobile))
                    {
                        throw new Exception("手机已经解绑该openid无效，只能用手机号进行验证，手机号不能为空,必填！");
                    }
                    if (string.IsNullOrEmpty(request.queryMember.password))
                    {
                        throw new Exception("手机已经解绑该openid无效，密码不能为空,必填！");
                    }
                    List<TUMember> tmpmembers = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { Tel = request.queryMember.mobile });
                    _members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { CardNo = request.queryMember.mobile });
                    // With flag "1", this repeats the telephone-or-card fallback without any
                    // password check.
                    if (request.queryMember.flag == "1")
                    {
                        if (tmpmembers.Count() <= 0 && _members.Count <= 0)
                        {
                            throw new Exception("系统中没有该会员");
                        }
                        if (tmpmembers.Count() >= 0 && _members.Count <= 0)
                        {
                            _members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { CardNo = tmpmembers.OrderByDescending(p => p.Id).First().CardNo });
                        }
                    }
                    else
                    {
                        // Runs the same two searches again, with the same fallback to the card
                        // number of the newest telephone match.
                        if (_members.Count() <= 0)
                        {
                            tmpmembers = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { Tel = request.queryMember.mobile });
                            _members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { CardNo = request.queryMember.mobile });
                            if (tmpmembers.Count() <= 0 && _members.Count <= 0)
                            {
                                throw new Exception("系统中没有该会员");
                            }
                            if (tmpmembers.Count() >= 0 && _members.Count <= 0)
                            {
                                _members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { CardNo = tmpmembers.OrderByDescending(p => p.Id).First().CardNo });
                            }
                        }
                        // The password comparison here is exact, without the trimming that
                        // checkMember applies.
                        string memberpwd = _members.First().Password;
                        if (memberpwd != request.queryMember.password)
                        {
                            throw new Exception("密码不正确,请重输！");
                        }
                        member = _members.First();
                        // The request's openid is written onto the member found by mobile and
                        // saved, so later openid lookups find this member directly.
                        member.OpenId = request.queryMember.openid;
                        BusinessFacade.UMemberBusiness.UpdateUMember(member);
                    }

                }
                else
                {
                    // The openid matched, and the first result is used.
                    member = _members.First();
                }
                // For normal requests, the state checks and the password check run on every path,
                // so an openid match alone does not pass verification.
                if (request.queryMember.flag != "1")
                {
                    if (member.MemberState == 2)
                    {
                        throw new Exception("该会员已挂失,不能登录！");
                    }
                    if (member.MemberState == 3)
                    {
                        throw new Exception("该会员已注销,不能登录！");
                    }
                    string memberpwd = _members.First().Password;
                    if (memberpwd != request.queryMember.password)
                    {
                        throw new Exception("密码不正确,请重输！");
                    }
                }
                // From here on, the reply is built the same way as in checkMember, with hotel,
                // guest and member-type lookups that throw into the catch when empty.
                TUGuest guest = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = member.ArchivesNo }).First();
                member.Name = guest.Name;
                responseContext.result = "0";
                responseContext.resMessage = "成功";
                responseContext.Body = new Body();
                responseContext.Body.memberinfoResp = new memberinfoResp();
                responseContext.Body.memberinfoResp.hotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = member.HotelCode }).First().QlyHotelCode;
                responseContext.Body.memberinfoResp.name = member.Name;
                responseContext.Body.memberinfoResp.money = member.ConsumeMoney.ToString();
                responseContext.Body.memberinfoResp.idNumber = guest.CertNo;
                responseContext.Body.memberinfoResp.cardNumber = member.CardNo;
                responseContext.Body.memberinfoResp.mobile = member.Tel;
                responseContext.Body.memberinfoResp.integral = member.RemainPoint.ToString();
                responseContext.Body.memberinfoResp.memberTypeCode = member.MemberType;
                responseContext.Body.memberinfoResp.memberTypeName = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType() { HotelCode = member.HotelCode, TypeCode = member.MemberType }).First().TypeName;
                responseContext.Body.memberinfoResp.memberCode = member.AccNo.Trim();
                responseContext.Body.memberinfoResp.openid = member.OpenId;
                responseContext.Body.memberinfoResp.sex = guest.Sex.ToString();
                result = SerialZe(typeof(Context), responseContext);
            }
            catch (Exception ex)
            {
                responseContext.result = "1";
                responseContext.resMessage = "操作失败:" + ex.Message;
                result = SerialZe(typeof(Context), responseContext);
            }
            return result;
        }
    }
}
