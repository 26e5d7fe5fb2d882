/*
 * Keeps the signed-in user and the selected hotel in static state for the whole client, and
 * answers permission questions against that user. SetUser stores the user and, when the user has
 * hotels, selects the first one through SetHotel, so GetHotel follows the login. Before anything
 * is set, GetUser and GetHotel hand back empty objects rather than null. The ConverthUser
 * overloads map user records between the service model types and HUser, converting nested role
 * permissions, hotels and links item by item. VerifyAuthority and VerifyAuthoritySGGJ fall back to
 * a modal verification window when the current user lacks a permission code, and
 * VerifyByVersiontype builds menu and report visibility flags from a version type code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using Model.Common;
using Model.ServiceConnect;
namespace Common
{
    /// <summary>
    /// 用于当前用户中心
    /// </summary>
    public sealed class User
    {
        /// <summary>
        /// Shared by every caller in the process; it is set through SetUser, or lazily to an empty
        /// user by GetUser.
        /// </summary>
        private static HUser hUser { get; set; }
        /// <summary>
        /// The selected hotel; SetUser replaces it when the user has hotels, and SetHotel replaces
        /// it directly.
        /// </summary>
        private static Model.HotelService.THHotel thHotel { get; set; }
        public static Model.HUser GetUser()
        {
            // Before SetUser runs, an empty HUser is created and kept, so later calls return that
            // same placeholder until SetUser replaces it.
            if (hUser == null)
            {
                hUser = new HUser();
            }
            return hUser;
        }
        /// <summary>
        /// Expects _hHotels to be non-null. With two or more hotels the user is flagged with
        /// _IsChangeHotel and the first hotel is selected. With one hotel that hotel is selected.
        /// With none, the previously selected hotel stays in place.
        /// </summary>
        public static void SetUser(Model.HUser thUser)
        {
            if (thUser._hHotels.Count() > 1)
            {
                thUser._IsChangeHotel = true;
                SetHotel(thUser._hHotels.First());
            }
            else if (thUser._hHotels.Count() == 1)
            {
                SetHotel(thUser._hHotels.First());
            }
            // The user is stored after the hotel, so by the time GetUser returns the new user,
            // GetHotel already returns its first hotel.
            hUser = thUser;
        }
        /// <summary>
        /// Starts true and is shared process-wide; this class never changes it, and callers set and
        /// read it through _IsOneLoadRoomState.
        /// </summary>
        private static bool _isoneloadroomstate = true;
        /// <summary>
        /// 用于在加载房价列表的时候 判断
        /// </summary>
        public static bool _IsOneLoadRoomState
        {
            get { return _isoneloadroomstate; }
            set { _isoneloadroomstate = value; }
        }
        public static Model.HotelService.THHotel GetHotel()
        {
            // Like GetUser, this keeps and returns an empty hotel instead of null when none has
            // been set.
            if (thHotel == null)
            {
                thHotel = new Model.HotelService.THHotel();
            }
            return thHotel;
        }
        public static void SetHotel(Model.HotelService.THHotel hHotel)
        {
            thHotel = hHotel;
        }
        /// <summary>
        /// 验证当前权限是否存在
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string VerifyRolePerm(Model.HUser thUser, string code)
        {
            // Checks the given user rather than the stored one and reports through constants
            // instead of a bool. A null user, a null permission list, or no exact, case-sensitive
            // match on _perm_code all give Constants.ERROR0.
            if (thUser == null || thUser._rolePerms == null)
            {
                return Constants.ERROR0;
            }
            if (!thUser._rolePerms.Any(roleperm => roleperm._perm_code.Equals(code)))
            {
                return Constants.ERROR0;
            }
            return Constants.SUCCESS;
        }
        /// <summary>
        /// 验证当前权限是否存在
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static bool VerifyRolePerm(string code)
        {
            // Same match as the overload above, but against the stored user, returning false when
            // that user or its permission list is null.
            if (hUser == null || hUser._rolePerms == null)
            {
                return false;
            }
            return hUser._rolePerms.Any(roleperm => roleperm._perm_code.Equals(code));
        }
        /// <summary>
        /// 转换THUser
        /// </summary>
        /// <param name="hUser"></param>
        /// <returns></returns>
        public static Model.HotelService.THUser ConverthUser(Model.HUser hUser)
        {
            // Copies the identity, contact and login fields into a service THUser. Hotels, links,
            // _isLink, _result and the other fields not listed here are not set and keep THUser's
            // defaults.
            return new Model.HotelService.THUser()
            {
                _hotel_code = hUser._hotel_code,
                _id = hUser._id,
                _link_code = hUser._link_code,
                _user_id = hUser._user_id,
                _birthday = hUser._birthday,
                _create_time = hUser._create_time,
                _dept_code = hUser._dept_code,
                _empl_no = hUser._empl_no,
                _fingerprint = hUser._fingerprint,
                _forbidden = hUser._forbidden,
                _ip = hUser._ip,
                _loginTime = hUser._loginTime,
                _mobile = hUser._mobile,
                _name = hUser._name,
                _password = hUser._password,
                _position_id = hUser._position_id,
                _qq = hUser._qq,
                _remark = hUser._remark,
                _rolePerms = hUser._rolePerms,
                _sex = hUser._sex,
                _weixin = hUser._weixin

            };
        }

        /// <summary>
        /// 转换HUser
        /// </summary>
        /// <param name="hUser"></param>
        /// <returns></returns>
        public static Model.HUser ConverthUser(Model.UserService.THUser hUser)
        {
            // Each nested item is rebuilt as the HotelService type by
            // ResolveHashTable.ConvertModel on a fresh instance; the as cast leaves a null entry
            // if the object returned is not of that type. The three source arrays must be
            // non-null.
            List<Model.HotelService.THRolePerm> rolePerms = new List<Model.HotelService.THRolePerm>();
            foreach (Model.UserService.THRolePerm temp in hUser._rolePerms)
            {
                rolePerms.Add(ResolveHashTable.ConvertModel(temp, new Model.HotelService.THRolePerm()) as Model.HotelService.THRolePerm);
            }
            List<Model.HotelService.THHotel> hotels = new List<Model.HotelService.THHotel>();
            foreach (Model.UserService.THHotel temp in hUser._hHotels)
            {
                hotels.Add(ResolveHashTable.ConvertModel(temp, new Model.HotelService.THHotel()) as Model.HotelService.THHotel);
            }
            List<Model.HotelService.THLink> links = new List<Model.HotelService.THLink>();
            foreach (Model.UserService.THLink temp in hUser._hLinks)
            {
                links.Add(ResolveHashTable.ConvertModel(temp, new Model.HotelService.THLink()) as Model.HotelService.THLink);
            }
            // For a link user (_isLink == 1) on a client where IsLinkHotelVesion is true, the
            // hotel code is cleared on the incoming object itself. The caller's THUser is
            // therefore changed too, and the new HUser gets an empty hotel code.
            if (hUser._isLink == 1 && Model.ServiceConnect.HotelConnect.IsLinkHotelVesion())
            {
                hUser._hotel_code = String.Empty;
            }
            return new Model.HUser()
            {
                _hotel_code = hUser._hotel_code,
                _id = hUser._id,
                _link_code = hUser._link_code,
                _user_id = hUser._user_id,
                _birthday = hUser._birthday,
                _create_time = hUser._create_time,
                _dept_code = hUser._dept_code,
                _empl_no = hUser._empl_no,
                _fingerprint = hUser._fingerprint,
                _forbidden = hUser._forbidden,
                _ip = hUser._ip,
                _loginTime = hUser._loginTime,
                _mobile = hUser._mobile,
                _name = hUser._name,
                _isLink = int.Parse(hUser._isLink.ToString()),
                _password = hUser._password,
                _position_id = hUser._position_id,
                _qq = hUser._qq,
                _remark = hUser._remark,
                _rolePerms = rolePerms.ToArray(),
                _hHotels = hotels.ToArray(),
                _hLinks = links.ToArray(),
                _result = hUser._result,
                _sex = hUser._sex,
                _sessionInvalidTime = hUser._sessionInvalidTime,
                _weixin = hUser._weixin
                , _allow_manual_price = hUser._allow_manual_price,
                _discount_lower_limit = hUser._discount_lower_limit
            };
        }

        /// <summary>
        /// 按版本类型控制菜单显示
        /// </summary>
        /// <param name="versiontype"></param>
        /// <returns></returns>
        public static Model.HotelModels.MaleControlByVesersiontype VerifyByVersiontype(string versiontype)
        {
            // Starts from a new MaleControlByVesersiontype, so every flag not set here keeps that
            // type's default; each case only switches features off. Codes are compared as exact
            // strings, and a null code falls to default.
            Model.HotelModels.MaleControlByVesersiontype model = new Model.HotelModels.MaleControlByVesersiontype();

            switch (versiontype)
            {
                // Codes 1, 2, 5, 6 and 9, like any unrecognised code, only turn off the four
                // _...InterFace flags; menus and Reports stay as constructed.
                case "1":
                    //版本类型(连锁版)

                    //soa 后期状态只改变图标状态
                    model._ZwzqInterFace = false;
                    model._GjyxInterFace = false;
                    model._DhjfInterFace = false;
                    model._YxglzqInterFace = false;
                    break;
                case "6":

                    model._ZwzqInterFace = false;
                    model._GjyxInterFace = false;
                    model._DhjfInterFace = false;
                    model._YxglzqInterFace = false;
                    break;
                case "2":
                    //版本类型(连锁版) 精简版

                    //soa 后期状态只改变图标状态
                    model._ZwzqInterFace = false;
                    model._GjyxInterFace = false;
                    model._DhjfInterFace = false;
                    model._YxglzqInterFace = false;


                    break;
                case "5":

                    model._ZwzqInterFace = false;
                    model._GjyxInterFace = false;
                    model._DhjfInterFace = false;
                    model._YxglzqInterFace = false;
                    break;
                // Code 3 hides the listed menus and builds a Reports object whose seven report
                // groups all have Display false, then turns off the four interface flags.
                case "3":
                    //版本类型(单店标准版)
                    model._Yxmale = false;
                    model._DwMenuItems = false;
                    model._HyMenuItems = false;
                    model._KcMenuItems = false;
                    model._ZwMenuItems = false;
                    model._BgMenuItems = false;
                    model._ZffsChildItems = false;
                    model.BbMenuItems = false;

                    ////报表控制
                    model.Reports = new Model.Reports.Reports();
                    model.Reports.SpReports = new Model.Reports.SpReports();
                    model.Reports.SpReports.Display = false;
                    model.Reports.YjReports = new Model.Reports.YjReports();
                    model.Reports.YjReports.Display = false;
                    model.Reports.YyReports = new Model.Reports.YyReports();
                    model.Reports.YyReports.Display = false;
                    model.Reports.ZjReports = new Model.Reports.ZjReports();
                    model.Reports.ZjReports.Display = false;
                    model.Reports.JtReports = new Model.Reports.JtReports();
                    model.Reports.JtReports.Display = false;
                    model.Reports.KzReports = new Model.Reports.KzReports();
                    model.Reports.KzReports.Display = false;
                    model.Reports.JbReports = new Model.Reports.JbReports();
                    model.Reports.JbReports.Display = false;
                    //soa 后期状态只改变图标状态
                    model._ZwzqInterFace = false;
                    model._GjyxInterFace = false;
                    model._DhjfInterFace = false;
                    model._YxglzqInterFace = false;
                    break;
                // Code 4 shares the _Yxmale, _Dw and _Hy hiding with code 3 and also hides
                // _KrMenuItems. It leaves the _Kc, _Zw, _Bg, _ZffsChildItems and BbMenuItems
                // entries alone. It turns off ZwzqInterFace, the member without the leading
                // underscore, together with _Yxglzq, _Gjyx and _Dhjf.
                case "4":
                    //版本类型(单店专业版)
                    model._Yxmale = false;
                    model._DwMenuItems = false;
                    model._HyMenuItems = false;
                    model._KrMenuItems = false;

                    model._GjyxInterFace = false;
                    model._DhjfInterFace = false;

                    ////报表控制
                    model.Reports = new Model.Reports.Reports();
                    model.Reports.SpReports = new Model.Reports.SpReports();
                    model.Reports.SpReports.Display = false;
                    model.Reports.YjReports = new Model.Reports.YjReports();
                    model.Reports.YjReports.Display = false;
                    model.Reports.YyReports = new Model.Reports.YyReports();
                    model.Reports.YyReports.Display = false;
                    model.Reports.ZjReports = new Model.Reports.ZjReports();
                    model.Reports.ZjReports.Display = false;
                    model.Reports.JtReports = new Model.Reports.JtReports();
                    model.Reports.JtReports.Display = false;
                    model.Reports.KzReports = new Model.Reports.KzReports();
                    model.Reports.KzReports.Display = false;
                    model.Reports.JbReports = new Model.Reports.JbReports();
                    model.Reports.JbReports.Display = false;
                    //soa 后期状态只改变图标状态
                    model.ZwzqInterFace = false;
                    model._YxglzqInterFace = false;
                    break;
                case "9":

                    model._ZwzqInterFace = false;
                    model._GjyxInterFace = false;
                    model._DhjfInterFace = false;
                    model._YxglzqInterFace = false;
                    break;
                // Code 10 matches code 4 except that _Yxmale is left at its default.
                case "10":

                    model._DwMenuItems = false;
                    model._HyMenuItems = false;
                    model._KrMenuItems = false;
                    model._GjyxInterFace = false;
                    model._DhjfInterFace = false;

                    ////报表控制
                    model.Reports = new Model.Reports.Reports();
                    model.Reports.SpReports = new Model.Reports.SpReports();
                    model.Reports.SpReports.Display = false;
                    model.Reports.YjReports = new Model.Reports.YjReports();
                    model.Reports.YjReports.Display = false;
                    model.Reports.YyReports = new Model.Reports.YyReports();
                    model.Reports.YyReports.Display = false;
                    model.Reports.ZjReports = new Model.Reports.ZjReports();
                    model.Reports.ZjReports.Display = false;
                    model.Reports.JtReports = new Model.Reports.JtReports();
                    model.Reports.JtReports.Display = false;
                    model.Reports.KzReports = new Model.Reports.KzReports();
                    model.Reports.KzReports.Display = false;
                    model.Reports.JbReports = new Model.Reports.JbReports();
                    model.Reports.JbReports.Display = false;
                    //soa 后期状态只改变图标状态
                    model.ZwzqInterFace = false;
                    model._YxglzqInterFace = false;
                    break;
                // Codes 7 and 8 change nothing, so the model is returned exactly as constructed.
                case "7":

                    break;
                case "8":

                    break;
                //看不懂的版本
                default:
                    model._ZwzqInterFace = false;
                    model._GjyxInterFace = false;
                    model._DhjfInterFace = false;
                    model._YxglzqInterFace = false;
                    break;
            }

            return model;

        }

        /// <summary>
        /// 验证权限
        /// </summary>
        /// <param name="authority"></param>
        public static bool VerifyAuthority(string authority)
        {
            // Returns true at once when the stored user holds the code. Otherwise it shows the
            // verification window modally over the main window and returns its IsSuccess. It must
            // run on the WPF UI thread because it creates and shows a window.
            if (!VerifyRolePerm(authority))
            {
                Common.VerifyWindow.VerifyWindow verify = new VerifyWindow.VerifyWindow(authority);
                verify.Owner = System.Windows.Application.Current.MainWindow;
                verify.ShowDialog();
                if (!verify.IsSuccess)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Always builds the verification window but shows it only when the stored user lacks the
        /// code. Returns null when the dialog does not succeed, otherwise the window's Huser; if no
        /// dialog was shown, that is whatever the window holds after construction.
        /// </summary>
        public static Model.HUser VerifyAuthoritySGGJ(string authority)
        {
            Common.VerifyWindow.VerifyWindow verify = new VerifyWindow.VerifyWindow(authority);
            verify.Owner = System.Windows.Application.Current.MainWindow;
            if (!VerifyRolePerm(authority))
            {
                verify.ShowDialog();
                if (!verify.IsSuccess)
                {
                    return null;
                }
            }
            return verify.Huser;
        }
        /// <summary>
        /// 转换HUser
        /// </summary>
        /// <param name="hUser"></param>
        /// <returns></returns>
        public static Model.HUser ConverthUser(Model.HotelService.THUser hUser)
        {
            // Same conversion as the UserService overload, but from HotelService types and without
            // clearing the hotel code for link users.
            List<Model.HotelService.THRolePerm> rolePerms = new List<Model.HotelService.THRolePerm>();
            foreach (Model.HotelService.THRolePerm temp in hUser._rolePerms)
            {
                rolePerms.Add(ResolveHashTable.ConvertModel(temp, new Model.HotelService.THRolePerm()) as Model.HotelService.THRolePerm);
            }
            List<Model.HotelService.THHotel> hotels = new List<Model.HotelService.THHotel>();
            foreach (Model.HotelService.THHotel temp in hUser._hHotels)
            {
                hotels.Add(ResolveHashTable.ConvertModel(temp, new Model.HotelService.THHotel()) as Model.HotelService.THHotel);
            }
            List<Model.HotelService.THLink> links = new List<Model.HotelService.THLink>();
            foreach (Model.HotelService.THLink temp in hUser._hLinks)
            {
                links.Add(ResolveHashTable.ConvertModel(temp, new Model.HotelService.THLink()) as Model.HotelService.THLink);
            }

            return new Model.HUser()
            {
                _hotel_code = hUser._hotel_code,
                _id = hUser._id,
                _link_code = hUser._link_code,
                _user_id = hUser._user_id,
                _birthday = hUser._birthday,
                _create_time = hUser._create_time,
                _dept_code = hUser._dept_code,
                _empl_no = hUser._empl_no,
                _fingerprint = hUser._fingerprint,
                _forbidden = hUser._forbidden,
                _ip = hUser._ip,
                _loginTime = hUser._loginTime,
                _mobile = hUser._mobile,
                _name = hUser._name,
                _isLink = int.Parse(hUser._isLink.ToString()),
                _password = hUser._password,
                _position_id = hUser._position_id,
                _qq = hUser._qq,
                _remark = hUser._remark,
                _rolePerms = rolePerms.ToArray(),
                _hHotels = hotels.ToArray(),
                _hLinks = links.ToArray(),
                _result = hUser._result,
                _sex = hUser._sex,
                _sessionInvalidTime = hUser._sessionInvalidTime,
                _weixin = hUser._weixin,
                _allow_manual_price = hUser._allow_manual_price,
                _discount_lower_limit = hUser._discount_lower_limit
            };
        }
    }
}
