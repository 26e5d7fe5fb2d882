/*
 * Builds the state for a screen of outside-system connection settings for the current user's hotel
 * and exposes it as bindable properties. The constructor fills seven settings objects in turn:
 * guest-room control, iPad, ITV, navigation, police, mobile lock and Xiezhu. Each block clears the
 * object's type list, puts the placeholder first and then the supported type names, selects the
 * placeholder, asks HotelConnect for the saved configuration by hotel code, and copies its fields
 * over only when one is found. The police block differs: its type names come from the service, and
 * its configuration is fetched by a separately saved type name. Every property setter stores the
 * value and raises a change notification under the property's own name.
 */
using Common;
using Common.Command;
using Common.ViewModelBase;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Model.GuestControlSystem;
using Model.HotelService;
using Model.ItvSystem;
using Model.IpadSystem;
using Model.LockMSystem;
using Model.NavigationSystem;
using Model.PoliceSystem;
using Model.ServiceConnect;
using Model.XiezhuSystem;
using System.Windows;


namespace Backstage.ViewModel
{
    /// <summary>
    /// Loads the saved settings for each outside system of the current user's hotel. Every block
    /// first offers the placeholder "请选择对接类型" and replaces it only when a saved configuration
    /// exists.
    /// </summary>
    public class ThirdConfigViewModel : BaseViewModel
    {

        /// <summary>
        /// Backing field for Policesetting; the constructor assigns through the property, so bound
        /// views get a change notification when it is replaced.
        /// </summary>
        Model.PoliceSystem.PoliceSetting _policesetting;
        private ItvSystemSeting _ItvSystemSeting;

        private NavigationSeting _NavigationSeting;

        private GuestControlSeting _GuestControlSeting;
        private IpadSystemSeting _IpadSystemSeting;
        /// <summary>
        /// These three flags are only changed through their properties; the constructor never sets
        /// them, so they start as false.
        /// </summary>
        private bool ipadRegister;
        private bool guestControl;
        private bool itvSystem;
        /// <summary>
        /// Backing field for Policetype; nothing here assigns it, so it holds the enum's default
        /// value until a binding or caller sets it.
        /// </summary>
        private Model.HotelService.ApiPoliceType policetype;

        private LockMobileSeting _LockMobileSeting;

        private XiezhuSetting _xiezhuSetting;

        /// <summary>
        /// Runs every service call synchronously while the view model is created, one block after
        /// another. Each block reads User.GetUser()._hotel_code again rather than sharing one
        /// value, and no block depends on another's result.
        /// </summary>
        public ThirdConfigViewModel()
        {
                                // Guest-room control: the choices are the placeholder followed by
                                // each supported system name, in enum order.
                                GuestControlSeting = new GuestControlSeting();
                                // Clearing first makes the list hold exactly the entries added
                                // below, whatever the new object may already contain.
                                GuestControlSeting.GuestTypeList.Clear();
                                GuestControlSeting.GuestTypeList.Add("请选择对接类型");
                                GuestControlSeting.GuestTypeList.Add(GuestControlSystemTypeEnum.BingHu.ToString());
                                GuestControlSeting.GuestTypeList.Add(GuestControlSystemTypeEnum.DianKe.ToString());
                                GuestControlSeting.GuestTypeList.Add(GuestControlSystemTypeEnum.JiYuan.ToString());
                                GuestControlSeting.GuestTypeList.Add(GuestControlSystemTypeEnum.WeiGuang.ToString());
                                GuestControlSeting.GuestTypeList.Add(GuestControlSystemTypeEnum.ZhongKe.ToString());
                                GuestControlSeting.GuestTypeList.Add(GuestControlSystemTypeEnum.YiDu.ToString());
                                // The selection is set to the same string as the first list entry,
                                // so a hotel with nothing saved shows the placeholder as chosen.
                                GuestControlSeting.SelectGuestType = "请选择对接类型";
                                // A non-null TypeName marks a saved configuration; without one,
                                // the placeholder selection and empty fields stay as they are.
                                GuestSystem guestsys = HotelConnect.GetItvIsReboot(new GuestSystem { HotelCode = User.GetUser()._hotel_code });
                                // The returned object is read without a null check, so the service
                                // has to return an object even when the hotel has no saved
                                // configuration; only its TypeName tells the two cases apart.
                                if(guestsys.TypeName!=null)
                                {
                                    // The saved IsOpen flag drives the form's isReboot field; the
                                    // same mapping is used by every block below.
                                    GuestControlSeting.isReboot = guestsys.IsOpen;
                                    GuestControlSeting.SelectGuestType = guestsys.TypeName;
                                    GuestControlSeting.Address = guestsys.Address;
                                    // The stored parameter slots map to form fields as follows: 1
                                    // is database, 2 is user id, 3 is port and 4 is password.
                                    GuestControlSeting.Password = guestsys.Parameter4;
                                    GuestControlSeting.DataBase = guestsys.Parameter1;
                                    GuestControlSeting.Userid = guestsys.Parameter2;
                                    GuestControlSeting.Port = guestsys.Parameter3;
                                }
              
                                // The iPad block has one supported type, Ss, so its list holds two
                                // entries: the placeholder and that name.
                                IpadSystemSeting = new IpadSystemSeting();
                                IpadSystemSeting.IpadTypeList.Clear();
                                IpadSystemSeting.IpadTypeList.Add("请选择对接类型");
                                IpadSystemSeting.IpadTypeList.Add(IpadSystemTypeEnum.Ss.ToString());
                                IpadSystemSeting.SelectIpadType = "请选择对接类型";
                                // Unlike guest-room control, the iPad configuration has its own
                                // Port property and uses no numbered parameter slots.
                                IpadSystem ipadsys = HotelConnect.GetIpadIsReboot(new IpadSystem { HotelCode = User.GetUser()._hotel_code });
                                   if(ipadsys.TypeName!=null)
                                {
                                    IpadSystemSeting.isReboot = ipadsys.IsOpen;
                                    IpadSystemSeting.SelectIpadType = ipadsys.TypeName;
                                    IpadSystemSeting.Address = ipadsys.Address;
                                    IpadSystemSeting.Port = ipadsys.Port;

                                }

                                ItvSystemSeting = new ItvSystemSeting();
                                ItvSystemSeting.TvTypeList.Clear();
                                ItvSystemSeting.TvTypeList.Add("请选择对接类型");
                                // The selection is set before the TV type names are added, so the
                                // placeholder stays first in the list regardless of that order.
                                ItvSystemSeting.SelectTvType = "请选择对接类型";
                                ItvSystemSeting.TvTypeList.Add(ItvSystmTypeEnum.Weg.ToString());
                                   ItvSystemSeting.TvTypeList.Add(ItvSystmTypeEnum.Itvfhb.ToString());
                                  
                                // Uses the same method name as the guest-room fetch, but it is
                                // given an ItvSystem and its result is stored as one, so it yields
                                // the TV configuration rather than the guest-control one.
                                ItvSystem tvsys = HotelConnect.GetItvIsReboot(new ItvSystem { HotelCode = User.GetUser()._hotel_code });
                                   if(tvsys.TypeName!=null)
                                {
                                    ItvSystemSeting.isReboot = tvsys.IsOpen;
                                    ItvSystemSeting.SelectTvType = tvsys.TypeName;
                                    ItvSystemSeting.Address = tvsys.Address;
                                    ItvSystemSeting.Port = tvsys.Port;
                                    // ChainID and GroupID appear only in the TV block; they are
                                    // copied as returned.
                                    ItvSystemSeting.ChainID = tvsys.ChainID;
                                    ItvSystemSeting.GroupID = tvsys.GroupID;
                                }
                                   // The navigation block offers the placeholder and the single
                                   // type wangez, and its saved values are read and copied the
                                   // same way.
                                   NavigationSeting = new NavigationSeting();
                                   NavigationSeting.NavigationTypeList.Clear();
                                   NavigationSeting.NavigationTypeList.Add("请选择对接类型");
                                   NavigationSeting.NavigationTypeList.Add(NavigaionSystem.wangez.ToString());
                                   NavigationSeting.SelectNavigationType = "请选择对接类型";
                                   // Hotel code is the only lookup key; a saved TypeName switches
                                   // the selection from the placeholder to the stored name.
                                   NaviGationSystem navigationsys = HotelConnect.GetNaviGationIsReboot(new NaviGationSystem { HotelCode = User.GetUser()._hotel_code });
                                   if (navigationsys.TypeName != null)
                                   {
                                       NavigationSeting.isReboot = navigationsys.IsOpen;
                                       NavigationSeting.SelectNavigationType = navigationsys.TypeName;
                                       NavigationSeting.Address = navigationsys.Address;
                                       NavigationSeting.Port = navigationsys.Port;

                                   }
                                        Policesetting= new PoliceSetting();
                                        Policesetting.PoliceTypeList.Clear();
                                        // Police type names are not fixed here; whatever sequence
                                        // the service returns is appended after the placeholder in
                                        // the order it is enumerated.
                                        var list = HotelConnect.GetGongAnTypes();

                                        Policesetting.PoliceTypeList.Add("请选择对接类型");
                                        // If the service returns no names, the list holds only the
                                        // placeholder, and with no saved type the selection stays
                                        // on it.
                                        foreach (var item in list)
                                        {
                                            Policesetting.PoliceTypeList.Add(item);
                                        }
                                        // This always assigns the placeholder, because a newly
                                        // created setting's selection is expected to be blank at
                                        // this point.
                                        if(string.IsNullOrWhiteSpace(Policesetting.SelectPoliceType))
                                    Policesetting.SelectPoliceType = "请选择对接类型";

                                        // The hotel's saved police type name, if any, overrides
                                        // the placeholder and decides whether its configuration is
                                        // fetched.
                                        var typename = Model.ServiceConnect.HotelConnect.GetHaveconfigName(User.GetUser()._hotel_code);
                                        // Both null and empty count as nothing saved. For example,
                                        // an empty name leaves the selection on the placeholder,
                                        // so the check below skips the configuration fetch.
                                        if(!string.IsNullOrEmpty(typename))
                                        {
                                                Policesetting.SelectPoliceType = typename;
                                        }
                                        // The test compares against the placeholder text itself,
                                        // so the fetch runs exactly when a saved type name
                                        // replaced it. For example, a saved name "A" leads to
                                        // Getconfig("A", hotel code).
                                        if (Policesetting.SelectPoliceType != "请选择对接类型")
                                        {
                                         
                                            // Each nested descriptor is dereferenced directly, so
                                            // a returned configuration must contain all ten
                                            // fields.
                                            var poline = Model.ServiceConnect.HotelConnect.Getconfig(Policesetting.SelectPoliceType, User.GetUser()._hotel_code);
                                            // IsOpen is read from the top-level configuration,
                                            // while each of the fields below sits one level down
                                            // in its own object.
                                            Policesetting.isReboot = poline.IsOpen;
                                            // The type name is copied back from the returned
                                            // configuration, so the selection shows the name that
                                            // was actually fetched.
                                            Policesetting.SelectPoliceType = poline.TypeName;
                                            // Address and port come from the nested ipaddress and
                                            // port members; for each of these fields, the nested
                                            // member has the same name as its holder but
                                            // lowercase.
                                            Policesetting.Address = poline.Ipaddress.ipaddress;
                                            Policesetting.Port = poline.Port.port;
                                            Policesetting.Hotelid = poline.HotelId.hotelId;
                                            // The seven numbered parameters are copied one to one,
                                            // Pamram1 to Pamram1 through Pamram7 to Pamram7, with
                                            // no conversion.
                                            Policesetting.Pamram1 = poline.Pamram1.pamram1;
                                            Policesetting.Pamram2 = poline.Pamram2.pamram2;
                                            Policesetting.Pamram3 = poline.Pamram3.pamram3;
                                            Policesetting.Pamram4 = poline.Pamram4.pamram4;
                                            Policesetting.Pamram5 = poline.Pamram5.pamram5;
                                            Policesetting.Pamram6 = poline.Pamram6.pamram6;
                                            Policesetting.Pamram7 = poline.Pamram7.pamram7;
                                        }


                                        // The mobile lock block offers the placeholder and the
                                        // single type BD.
                                        LockMobileSeting = new LockMobileSeting();
                                        LockMobileSeting.LmTypeList.Clear();
                                        LockMobileSeting.LmTypeList.Add("请选择对接类型");
                                        LockMobileSeting.LmTypeList.Add(LockMobileEnum.BD.ToString());
                                        LockMobileSeting.SelectLmType = "请选择对接类型";

                                        // Fetched by hotel code through GetLockMSystem; only a
                                        // non-null TypeName causes the saved values to be copied.
                                        LockMobileSystem lockSys = HotelConnect.GetLockMSystem(new LockMobileSystem{HotelCode = User.GetUser()._hotel_code});
                                        if (lockSys.TypeName !=null)
                                        {
                                            LockMobileSeting.isReboot = lockSys.IsOpen;
                                            LockMobileSeting.SelectLmType = lockSys.TypeName;
                                            LockMobileSeting.Address = lockSys.Address;
                                            // HotelId is the lock system's own hotel identifier,
                                            // kept separate from the hotel code used for the
                                            // lookup.
                                            LockMobileSeting.HotelId = lockSys.HotelId;
                                            // The lock token key is copied from a differently
                                            // cased property, Tokenkey.
                                            LockMobileSeting.TokenKey = lockSys.Tokenkey;
                                        }

                                        // The Xiezhu block offers the placeholder and the single
                                        // type XieZhu.
                                        XiezhuSetting = new XiezhuSetting();
                                        XiezhuSetting.XiezhuTypeList.Clear();
                                        XiezhuSetting.XiezhuTypeList.Add("请选择对接类型");
                                        XiezhuSetting.XiezhuTypeList.Add(XiezhuEnum.XieZhu.ToString());
                                        XiezhuSetting.SelectXiezhuType = "请选择对接类型";

                                        // The partner service block follows the same pattern and
                                        // stores its address, user name and password as plain
                                        // strings.
                                        XiezhuSystem xiezhuSys = HotelConnect.GetXiezhuSystem(new XiezhuSystem() { HotelCode = User.GetUser()._hotel_code });
                                        if (xiezhuSys.TypeName != null)
                                        {
                                            XiezhuSetting.isReboot = xiezhuSys.IsOpen;
                                            XiezhuSetting.SelectXiezhuType = xiezhuSys.TypeName;
                                            // The connection is identified by a Url here rather
                                            // than by address and port as in the other blocks.
                                            XiezhuSetting.Url = xiezhuSys.Url;
                                            XiezhuSetting.Username = xiezhuSys.Username;
                                            XiezhuSetting.Password = xiezhuSys.Password;
                                        }
        }


        /// <summary>
        /// Exposes the police settings to the view; the string passed to RaisePropertyChanged must
        /// match the property name, or bindings to it will not refresh when it is replaced.
        /// </summary>
        public Model.PoliceSystem.PoliceSetting Policesetting
        {
            get { return _policesetting; }

            set
            {
                _policesetting = value;
                RaisePropertyChanged("Policesetting");
            }
        }

        /// <summary>
        /// Holds the TV settings built in the constructor; replacing the object notifies bindings,
        /// but changes to its own fields rely on that object's notifications.
        /// </summary>
        public ItvSystemSeting ItvSystemSeting
        {
            get { return _ItvSystemSeting; }

            set
            {
                _ItvSystemSeting = value;
                RaisePropertyChanged("ItvSystemSeting");
            }
        }

        /// <summary>
        /// Holds the navigation settings built in the constructor, notifying under the name
        /// NavigationSeting.
        /// </summary>
        public NavigationSeting NavigationSeting
        {
            get { return _NavigationSeting; }

            set
            {
                _NavigationSeting = value;
                RaisePropertyChanged("NavigationSeting");
            }
        }

        /// <summary>
        /// Holds the guest-room control settings, including the database, user id, port and
        /// password fields filled from parameter slots.
        /// </summary>
        public GuestControlSeting GuestControlSeting
        {
            get { return _GuestControlSeting; }

            set
            {
                _GuestControlSeting = value;
                RaisePropertyChanged("GuestControlSeting");
            }
        }

        /// <summary>
        /// Holds the iPad settings built in the constructor.
        /// </summary>
        public IpadSystemSeting IpadSystemSeting
        {
            get { return _IpadSystemSeting; }

            set
            {
                _IpadSystemSeting = value;
                RaisePropertyChanged("IpadSystemSeting");
            }
        }

        /// <summary>
        /// Bindable flag with no use inside this class; its setter always raises a notification,
        /// even when the value does not change.
        /// </summary>
        public bool IpadRegister
        {
            get { return ipadRegister; }

            set
            {
                ipadRegister = value;
                RaisePropertyChanged("IpadRegister");
            }
        }
        /// <summary>
        /// Bindable flag that the constructor leaves false; like the others, it notifies on every
        /// assignment.
        /// </summary>
        public bool GuestControl
        {
            get { return guestControl; }

            set
            {
                guestControl = value;
                RaisePropertyChanged("GuestControl");
            }
        }
        /// <summary>
        /// Bindable flag; it is a plain bool that the constructor leaves unset, and its name is
        /// separate from the ITV configuration object fetched there.
        /// </summary>
        public bool ItvSystem
        {
            get { return itvSystem; }

            set
            {
                itvSystem = value;
                RaisePropertyChanged("ItvSystem");
            }
        }

        /// <summary>
        /// Exposes the police type value from Model.HotelService; the constructor fills the police
        /// settings without reading or setting it.
        /// </summary>
        public ApiPoliceType Policetype
        {
            get { return policetype; }

            set
            {
                policetype = value;
                RaisePropertyChanged("Policetype");
            }
        }

        /// <summary>
        /// Holds the mobile lock settings; the explicit this. prefix on the notification call makes
        /// no difference to its behavior.
        /// </summary>
        public LockMobileSeting LockMobileSeting
        {
            get { return _LockMobileSeting; }

            set
            {
                _LockMobileSeting = value;
                this.RaisePropertyChanged("LockMobileSeting");
            }
        }

        /// <summary>
        /// Holds the Xiezhu settings, whose URL, user name and password were copied in the
        /// constructor when a saved configuration existed.
        /// </summary>
        public XiezhuSetting XiezhuSetting
        {
            get { return _xiezhuSetting; }

            set
            {
                _xiezhuSetting = value;
                RaisePropertyChanged("XiezhuSetting");
            }
        }

    }
}
