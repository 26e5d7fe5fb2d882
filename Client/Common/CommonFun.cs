/*
 * Supplies shared lookups for the client: the hotel logo and QR images, the ethnic group list, a
 * file-lock check, the authorization flag, team templates and the hotel's users. Most lookups
 * follow one pattern: return the CacheHelper value when its key is present, otherwise fetch it
 * through a service connector using the logged-in user's or hotel's code and store it with a third
 * argument of 480. The logo and QR lookups store an image even when the hotel has none. The
 * template and user lookups store only non-empty results, so an empty result is fetched again on
 * the next call.
 */
using System;
using System.Linq;
using Model;
using Model.Common;
using Model.UserModels;
using System.IO;
using System.Windows.Media.Imaging;
using Model.ServiceConnect;
using Model.HotelService;
using System.Collections.ObjectModel;
using Model.UserService;

namespace Common
{
    public class CommonFun
    {
        /// <summary>
        /// 获取酒店 LOGO
        /// </summary>
        public static BitmapImage GetHotelLogo()
        {
            BitmapImage bitmapImage = new BitmapImage();
            // Every caller shares the cached logo, so a changed hotel logo shows up only once this
            // cache entry is gone.
            if (!CacheHelper.IsContains(casheEnum.HotelLogo))
            {
                string hotelCode = User.GetUser()._hotel_code;
                // The search is filtered by the current user's hotel code, and the first match
                // supplies the logo bytes; a null byte array leaves the empty BitmapImage created
                // above.
                byte[] hotelLogo = HotelConnect.SearchHHotel(new THHotel { _hotel_code = hotelCode }).FirstOrDefault()._hotel_logo;
                if (hotelLogo != null)
                {
                    bitmapImage = Byte2BitmapImage(hotelLogo);
                }
                // The image is cached whether or not logo bytes existed, so a hotel without a logo
                // is not queried again while the entry remains.
                CacheHelper.Add(casheEnum.HotelLogo, bitmapImage, 480);
            }
            else
            {
                bitmapImage = CacheHelper.Get<BitmapImage>(casheEnum.HotelLogo);
            }
            return bitmapImage;


        }
        /// <summary>
        /// 获取酒店二维码
        /// </summary>
        public static BitmapImage GetHotelQR()
        {
            BitmapImage bitmapImage = new BitmapImage();
            if (!CacheHelper.IsContains(casheEnum.HotelQR))
            {
                string hotelCode = User.GetUser()._hotel_code;
                // This follows the same flow as GetHotelLogo, but it reads _barcode_logo from the
                // first matching hotel and caches under HotelQR.
                byte[] hotelLogo = HotelConnect.SearchHHotel(new THHotel { _hotel_code = hotelCode }).FirstOrDefault()._barcode_logo;
                if (hotelLogo != null)
                {
                    bitmapImage = Byte2BitmapImage(hotelLogo);
                }
                CacheHelper.Add(casheEnum.HotelQR, bitmapImage, 480);
            }
            else
            {
                bitmapImage = CacheHelper.Get<BitmapImage>(casheEnum.HotelQR);
            }
            return bitmapImage;
        }
        private static BitmapImage Byte2BitmapImage(byte[] iamgeByte)
        {
            BitmapImage bitmapImage = new BitmapImage();
            // The stream becomes the image's StreamSource and is not closed here; StreamSource
            // only takes effect when it is set between BeginInit and EndInit.
            var stream = new System.IO.MemoryStream(iamgeByte);
            stream.Seek(0, SeekOrigin.Begin);
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = stream;
            bitmapImage.EndInit();
            return bitmapImage;
        }

        public static ObservableCollection<NationInfo> InitNation()
        {
            // A new collection is built on each call, so one caller can add or remove items
            // without affecting others. The ids are strings from "1" to "58", with "57" for 其他 and
            // "58" for 外国血统中国籍人士.
            ObservableCollection<NationInfo> nations = new ObservableCollection<NationInfo>()
            {
                new NationInfo(){Nation="汉族", NationId="1"},
                new NationInfo(){Nation="蒙古族", NationId="2"},
                new NationInfo(){Nation="回族", NationId="3"},
                new NationInfo(){Nation="藏族", NationId="4"},
                new NationInfo(){Nation="维吾尔族", NationId="5"},
                new NationInfo(){Nation="苗族", NationId="6"},
                new NationInfo(){Nation="彝族", NationId="7"},
                new NationInfo(){Nation="壮族", NationId="8"},
                new NationInfo(){Nation="布依族", NationId="9"},
                new NationInfo(){Nation="朝鲜族", NationId="10"},
                new NationInfo(){Nation="满族", NationId="11"},
                new NationInfo(){Nation="侗族", NationId="12"},
                new NationInfo(){Nation="瑶族", NationId="13"},
                new NationInfo(){Nation="白族", NationId="14"},
                new NationInfo(){Nation="土家族", NationId="15"},
                new NationInfo(){Nation="哈尼族", NationId="16"},
                new NationInfo(){Nation="哈萨克族", NationId="17"},
                new NationInfo(){Nation="傣族", NationId="18"},
                new NationInfo(){Nation="黎族", NationId="19"},
                new NationInfo(){Nation="傈僳族", NationId="20"},
                new NationInfo(){Nation="佤族", NationId="21"},
                new NationInfo(){Nation="畲族", NationId="22"},
                new NationInfo(){Nation="高山族", NationId="23"},
                new NationInfo(){Nation="拉祜族", NationId="24"},
                new NationInfo(){Nation="水族", NationId="25"},
                new NationInfo(){Nation="东乡族", NationId="26"},
                new NationInfo(){Nation="纳西族", NationId="27"},
                new NationInfo(){Nation="景颇族", NationId="28"},
                new NationInfo(){Nation="柯尔克孜族", NationId="29"},
                new NationInfo(){Nation="土族", NationId="30"},
                new NationInfo(){Nation="达翰尔族", NationId="31"},
                new NationInfo(){Nation="仫佬族", NationId="32"},
                new NationInfo(){Nation="羌族", NationId="33"},
                new NationInfo(){Nation="布朗族", NationId="34"},
                new NationInfo(){Nation="撒拉族", NationId="35"},
                new NationInfo(){Nation="毛南族", NationId="36"},
                new NationInfo(){Nation="仡佬族", NationId="37"},
                new NationInfo(){Nation="锡伯族", NationId="38"},
                new NationInfo(){Nation="阿昌族", NationId="39"},
                new NationInfo(){Nation="普米族", NationId="40"},
                new NationInfo(){Nation="塔吉克族", NationId="41"},
                new NationInfo(){Nation="怒族", NationId="42"},
                new NationInfo(){Nation="乌孜别克族", NationId="43"},
                new NationInfo(){Nation="俄罗斯族", NationId="44"},
                new NationInfo(){Nation="鄂温克族", NationId="45"},
                new NationInfo(){Nation="德昂族", NationId="46"},
                new NationInfo(){Nation="保安族", NationId="47"},
                new NationInfo(){Nation="裕固族", NationId="48"},
                new NationInfo(){Nation="京族", NationId="49"},
                new NationInfo(){Nation="塔塔尔族", NationId="50"},
                new NationInfo(){Nation="独龙族", NationId="51"},
                new NationInfo(){Nation="鄂伦春族", NationId="52"},
                new NationInfo(){Nation="赫哲族", NationId="53"},
                new NationInfo(){Nation="门巴族", NationId="54"},
                new NationInfo(){Nation="珞巴族", NationId="55"},
                new NationInfo(){Nation="基诺族", NationId="56"},
                new NationInfo(){Nation="其他", NationId="57"},
                new NationInfo(){Nation="外国血统中国籍人士", NationId="58"}
            };

            return nations;
        }

        /// <summary>
        /// 检查文件是否被打开
        /// </summary>
        /// <param name="fileName">物理地址</param>
        /// <returns></returns>
        public static bool IsFileInUse(string fileName)
        {
            // The result starts as true, so any failure to open the file, including a missing path
            // or denied access, reports the file as in use.
            bool inUse = true;

            FileStream fs = null;
            try
            {
                // FileShare.None asks for exclusive access, so the open fails while any other
                // handle to the file is open; on success, the stream is closed straight away in
                // finally.
                fs = new FileStream(fileName, FileMode.Open,
                    FileAccess.Read, FileShare.None);

                inUse = false;
            }
            catch
            {
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }

            return inUse;//true表示正在使用,false没有使用
        }

        /// <summary>
        /// 取得授权标示
        /// </summary>
        public static int GetAuthorizedConfig()
        {
            int retValue = 0;
            try
            {



                if (!CacheHelper.IsContains(casheEnum.authorized_cache))
                {
                    // The flag is fetched with the hotel's _qlyhotelcode, converted to int and
                    // cached, so later calls skip the service while the entry remains.
                    string qlyHotelCode = User.GetHotel()._qlyhotelcode;

                    retValue = Convert.ToInt32(UserConnect.CheckAliOfflineRegistration(qlyHotelCode));

                    CacheHelper.Add(casheEnum.authorized_cache, retValue, 480);
                }
                else
                {
                    retValue = CacheHelper.Get<int>(casheEnum.authorized_cache);
                }
            }
            catch (Exception)
            {

                // Exceptions are swallowed, and the method returns whatever retValue holds: 0
                // unless the conversion had already succeeded before the failure.
                return retValue;
            }
            return retValue;
        }
        /// <summary>
        ///获取团队管制常用模板
        /// </summary>
        public static ObservableCollection<TUMaleModel> GetTeamMaleTemplate()
        {
            ObservableCollection<TUMaleModel> ListTeamMaleTemplate = new ObservableCollection<TUMaleModel>();

            if (!CacheHelper.IsContains(casheEnum.TUMaleModels))
            {
                ListTeamMaleTemplate = UserConnect.SearchUMaleModel(new TUMaleModel());
                // An empty template list is not cached, so the service is queried again on every
                // call until it returns items.
                if (ListTeamMaleTemplate.Count > 0)
                {
                    CacheHelper.Add(casheEnum.TUMaleModels, ListTeamMaleTemplate, 480);
                }

            }
            else
            {
                ListTeamMaleTemplate =
                    CacheHelper.Get<ObservableCollection<TUMaleModel>>(casheEnum.TUMaleModels);
            }
            return ListTeamMaleTemplate;
        }
        /// <summary>
        /// 获取酒店的用户
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<THUser> GetAllUserByHotel()
        {
            ObservableCollection<THUser> users = new ObservableCollection<THUser>();
            if (!CacheHelper.IsContains(casheEnum.searchUser))
            {
                string hotelCode = User.GetUser()._hotel_code;
                users = WareHouseConnect.SearchHUser(new THUser { _hotel_code = hotelCode });
                // Users are searched through WareHouseConnect by the current hotel code; as with
                // the templates, only a non-empty list is cached.
                if (users.Count > 0)
                {
                    CacheHelper.Add(casheEnum.searchUser, users, 480);
                }
            }
            else
            {
                users = CacheHelper.Get<ObservableCollection<THUser>>(casheEnum.searchUser);
            }
            return users;
        }
    }
}
