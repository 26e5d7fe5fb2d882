/*
 * Edits settings for seven kinds of third-party link, one per DeviceType index: guest control,
 * ITV, Ipad, navigation, police, lock-mobile and Xiezhu. Changing the selector adds a TabItem
 * headed with the chosen type name, holding a settings page seeded from values stored in the
 * shared view model. Save_click reads each kind's selected page back, copies its fields into a
 * HotelService model object, adds the current user's hotel code and sends it through HotelConnect.
 * A type name works end to end only when the same string is a tab header, a Selected*Content
 * switch case and an enum name a Set* method compares.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Backstage.View.ItvSystem;
using Backstage.View.GuestSystem;
using Backstage.View.IpadSystem;
using Backstage.View.NaviGationSystem;
using Backstage.View.PoliceSetting;
using Backstage.View.LockMobileSystem;
using Backstage.View.XiezhuSystem;
using Common.Event;
using Common;
using Model.HotelService;

namespace Backstage.View
{
    /// <summary>
    /// ThirdCofig.xaml 的交互逻辑
    /// </summary>
    public partial class ThirdCofig : UserControl
    {
        /// <summary>
        /// Shared view model, also the DataContext. Its Select*Type strings choose which page is
        /// built and which branch each Set* method takes; its stored Address, Port and similar
        /// values only seed newly built pages, while saving reads the pages' own view models.
        /// </summary>
        public Backstage.ViewModel.ThirdConfigViewModel _vm;
        public ThirdCofig()
        {
            InitializeComponent();

            _vm = new ViewModel.ThirdConfigViewModel();
            this.DataContext = _vm;
        }

        public void FacilitySet(object sender, RoutedEventArgs e)
        {
        }

        

        /// <summary>
        /// Builds a page for the current type of the chosen kind, adds it as a new tab and selects
        /// it. Each call adds a new tab even when a tab with the same header is already present;
        /// SelectChange is the form that looks for one first.
        /// </summary>
        public void Changed(object sender, SelectionChangedEventArgs e)
        {
            // DeviceType.SelectedIndex picks the kind: 0 guest, 1 ITV, 2 Ipad, 3 navigation, 4
            // police, 5 lock-mobile, 6 Xiezhu. SelectChange uses the same numbering, so reordering
            // the selector's items sends every kind's page to another tab control.
            if (DeviceType.SelectedIndex == 0)
            {
                int index = 0;
                bool IsAdded = false;
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.GuestControlSeting.SelectGuestType;
                    // The helper returns null for a type name it has no case for, such as the
                    // placeholder prompt, so the tab is added with that header and empty content.
                    customtabitem.Content = SelectedGuestTabContent(_vm.GuestControlSeting.SelectGuestType);
                    Guesttab.Items.Add(customtabitem);
                    // IndexOf gives the new item's position, normally the last; selecting it makes
                    // this page the SelectedContent that Save_click reads for this kind.
                    index = this.Guesttab.Items.IndexOf(customtabitem);
                    Guesttab.SelectedIndex = index;
                }
            }
            else if (DeviceType.SelectedIndex == 1)
            {
                int index = 0;
                bool IsAdded = false;
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.ItvSystemSeting.SelectTvType;
                    customtabitem.Content = SelectedTabContent(_vm.ItvSystemSeting.SelectTvType);
                    itvtab.Items.Add(customtabitem);
                    index = this.itvtab.Items.IndexOf(customtabitem);
                    itvtab.SelectedIndex = index;
                }
            }
            else if (DeviceType.SelectedIndex == 2)
            {
                int index = 0;
                bool IsAdded = false;
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.IpadSystemSeting.SelectIpadType;
                    customtabitem.Content = SelectedIpadTabContent(_vm.IpadSystemSeting.SelectIpadType);
                    Ipadtab.Items.Add(customtabitem);
                    index = this.Ipadtab.Items.IndexOf(customtabitem);
                    Ipadtab.SelectedIndex = index;
                }
            }
            else if (DeviceType.SelectedIndex == 3)
            {
                int index = 0;
                bool IsAdded = false;
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.NavigationSeting.SelectNavigationType;
                    customtabitem.Content = SelectedNavigationContent(_vm.NavigationSeting.SelectNavigationType);
                    Navigation.Items.Add(customtabitem);
                    index = this.Navigation.Items.IndexOf(customtabitem);
                    Navigation.SelectedIndex = index;
                }
            }
            // From index 4 on the checks are plain if rather than else if; SelectedIndex holds one
            // value, so still at most one branch runs.
            if (DeviceType.SelectedIndex == 4)
            {
                int index = 0;
                bool IsAdded = false;
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.Policesetting.SelectPoliceType;
                    // The police page is built directly rather than through a helper, so any type
                    // name, the placeholder included, gets a PoliceConfig, given the type name and
                    // the current user's hotel code.
                    customtabitem.Content = new PoliceConfig(_vm.Policesetting.SelectPoliceType, User.GetUser()._hotel_code);
                    GongAn.Items.Add(customtabitem);
                    index = this.GongAn.Items.IndexOf(customtabitem);
                    GongAn.SelectedIndex = index;
                }

            }
            if (DeviceType.SelectedIndex == 5)
            {
                int index = 0;
                bool IsAdded = false;
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.LockMobileSeting.SelectLmType;
                    customtabitem.Content = SelectedLockMTabContent(_vm.LockMobileSeting.SelectLmType);
                    LockMtab.Items.Add(customtabitem);
                    index = this.LockMtab.Items.IndexOf(customtabitem);
                    LockMtab.SelectedIndex = index;
                }

            }
            if (DeviceType.SelectedIndex == 6)
            {
                int index = 0;
                bool IsAdded = false;
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.XiezhuSetting.SelectXiezhuType;
                    customtabitem.Content = SelectedXiezhuTabContent(_vm.XiezhuSetting.SelectXiezhuType);
                    Xztab.Items.Add(customtabitem);
                    index = this.Xztab.Items.IndexOf(customtabitem);
                    Xztab.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Runs the seven setters in a fixed order, each sending its own request when its kind has
        /// a usable page. Their return values are ignored, so the success message appears whenever
        /// all of them return, even if none sent anything; an exception in one, such as a failed
        /// hard cast of SelectedContent, stops the later setters and the message.
        /// </summary>
        public void Save_click(object sender, RoutedEventArgs e)
        {
            SetItvSystem();
            SetGuestSystem();
            SetIpadSystem();
            SetNavigationSystem();
            SetPolicetSystem();
            SetLockMSystem();
            SetXiezhuSystem();
            // The message goes out through the CustomShowMessage.ShowMessage delegate with a null
            // sender; the text travels in args.Message.
            CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
            EventHandlerArgs args = new EventHandlerArgs();
            args.Message = "保存成功！";
            handler(null, args);//显示消息框
        }
        /// <summary>
        /// Sends the Ipad setting unless the placeholder prompt is still chosen. For yumu the
        /// address and port come from the selected Ipad page, and a missing page returns without
        /// sending; any other type name is sent with only its name, IsOpen and the hotel code.
        /// </summary>
        private void SetIpadSystem()
        {
            Model.HotelService.IpadSystem IpadSystem = new Model.HotelService.IpadSystem();
            IpadSystem.TypeName = _vm.IpadSystemSeting.SelectIpadType;
            // The view model's isReboot flag is what every Set* method sends as IsOpen.
            IpadSystem.IsOpen = _vm.IpadSystemSeting.isReboot;
            if (IpadSystem.TypeName != "请选择对接类型")
            {
                if (IpadSystem.TypeName == Model.IpadSystem.IpadSystemTypeEnum.yumu.ToString())
                {
                    // Hard cast: a page of another class in the selected tab throws
                    // InvalidCastException, while no selected tab or an empty tab gives null and
                    // takes the return below.
                    IpadSystemByYuMu IpadSystemByYuMu = (IpadSystemByYuMu)Ipadtab.SelectedContent;
                    if (IpadSystemByYuMu != null)
                    {
                        IpadSystem.Address = IpadSystemByYuMu._vm.url;
                        IpadSystem.Port = IpadSystemByYuMu._vm.Port;
                    }
                    else return;
                }
                // The hotel code is read from the current user at save time, not taken from the
                // page.
                IpadSystem.HotelCode = Common.User.GetUser()._hotel_code;
                Model.ServiceConnect.HotelConnect.ThirdIpadSystemType(IpadSystem);
            }
        }

        /// <summary>
        /// Same pattern as SetIpadSystem for navigation: only Ovk reads url and Port from the
        /// selected page and returns without sending when it is missing; other non-placeholder
        /// names are sent with bare fields.
        /// </summary>
        private void SetNavigationSystem()
        {
            Model.HotelService.NaviGationSystem NavigationSystem = new Model.HotelService.NaviGationSystem();
            NavigationSystem.TypeName = _vm.NavigationSeting.SelectNavigationType;
            NavigationSystem.IsOpen = _vm.NavigationSeting.isReboot;
            if (NavigationSystem.TypeName != "请选择对接类型")
            {
                if (NavigationSystem.TypeName == Model.NavigationSystem.NavigaionSystem.Ovk.ToString())
                {
                    NaviGationSystemByOvk NavigationByOvk = (NaviGationSystemByOvk)Navigation.SelectedContent;
                    if (NavigationByOvk != null)
                    {
                        NavigationSystem.Address = NavigationByOvk._vm.url;
                        NavigationSystem.Port = NavigationByOvk._vm.Port;
                    }
                    else return;

                }
                NavigationSystem.HotelCode = Common.User.GetUser()._hotel_code;
                Model.ServiceConnect.HotelConnect.ThirdNaviGationSystemType(NavigationSystem);
            }
        }
        /// <summary>
        /// Sends the ITV setting and reports whether a PJ or SG page was read. Trace: PJ with a
        /// page copies url, Port, ChainID and GroupID, sends and returns true; PJ or SG with no
        /// page returns true without sending; any other non-placeholder name is sent bare and
        /// returns false; the placeholder sends nothing and returns false.
        /// </summary>
        private bool SetItvSystem()
        {
            Model.HotelService.ItvSystem ItvSystem = new Model.HotelService.ItvSystem();
            ItvSystem.TypeName = _vm.ItvSystemSeting.SelectTvType;
            ItvSystem.IsOpen = _vm.ItvSystemSeting.isReboot;
            bool IsItvSystem = false;
            if (ItvSystem.TypeName != "请选择对接类型")
            {
                if (ItvSystem.TypeName == Model.ItvSystem.ItvSystmTypeEnum.PJ.ToString())
                {
                    // PJ is the only ITV page that also carries ChainID and GroupID; the SG branch
                    // below copies only url and Port.
                    ItvSystemByPingJie ItvSystemByPingJie = (ItvSystemByPingJie)itvtab.SelectedContent;
                    if (ItvSystemByPingJie != null)
                    {
                        ItvSystem.Address = ItvSystemByPingJie._vm.url;
                        ItvSystem.Port = ItvSystemByPingJie._vm.Port;
                        ItvSystem.ChainID = ItvSystemByPingJie._vm.ChainID;
                        ItvSystem.GroupID = ItvSystemByPingJie._vm.GroupID;
                        IsItvSystem = true;
                    }
                    else
                        return true;
                }
                else if (ItvSystem.TypeName == Model.ItvSystem.ItvSystmTypeEnum.SG.ToString())
                {
                    ItvSystemByShiGuang ItvSystemByShiGuang = (ItvSystemByShiGuang)itvtab.SelectedContent;
                    if (ItvSystemByShiGuang != null)
                    {
                        ItvSystem.Address = ItvSystemByShiGuang._vm.url;
                        ItvSystem.Port = ItvSystemByShiGuang._vm.Port;
                        IsItvSystem = true;
                    }
                    else return true;
                }
                ItvSystem.HotelCode = Common.User.GetUser()._hotel_code;
                Model.ServiceConnect.HotelConnect.ThirditvSystemType(ItvSystem);
            }
            return IsItvSystem;
        }

        /// <summary>
        /// Sends the guest-control setting and returns true only when one of the six known type
        /// names found its page and filled the fields. A non-placeholder name matching no branch is
        /// still sent with only its name, IsOpen and hotel code, and returns false.
        /// </summary>
        private bool SetGuestSystem()
        {
            Model.HotelService.GuestSystem GuestSystem = new Model.HotelService.GuestSystem();
            GuestSystem.TypeName = _vm.GuestControlSeting.SelectGuestType;
            GuestSystem.IsOpen = _vm.GuestControlSeting.isReboot;
            bool IsGuestSystem = false;
            if (GuestSystem.TypeName != "请选择对接类型")
            {
                if (GuestSystem.TypeName == Model.GuestControlSystem.GuestControlSystemTypeEnum.fj.ToString())
                {
                    // A missing or mismatched page skips this kind without sending.
                    GuestControlSystemFeiErDe GuestControlSystemFeiErDe = Guesttab.SelectedContent as GuestControlSystemFeiErDe;
                    if (GuestControlSystemFeiErDe == null) return IsGuestSystem;
                    GuestSystem.Address = GuestControlSystemFeiErDe._vm.url;
                    IsGuestSystem = true;    
                }
                if (GuestSystem.TypeName == Model.GuestControlSystem.GuestControlSystemTypeEnum.ld.ToString())
                {
                    GuestControlSystemByLidu c = Guesttab.SelectedContent as GuestControlSystemByLidu;
                    if (c == null) return IsGuestSystem;
                    GuestSystem.Address = c._vm.url;
                    // Parameter slots are positional per type: ld sends DataBase, Userid, Port and
                    // Password as Parameter1 to Parameter4; sy and Tianxiangyuan send Port as
                    // Parameter3; zyx and SG send LocalAddress as Parameter1 and Port as
                    // Parameter3; fj sends only the address.
                    GuestSystem.Parameter1 = c._vm.DataBase;
                    GuestSystem.Parameter2 = c._vm.Userid;
                    GuestSystem.Parameter3 = c._vm.Port;
                    GuestSystem.Parameter4 = c._vm.Password;
                    IsGuestSystem = true;   
                }
                if (GuestSystem.TypeName == Model.GuestControlSystem.GuestControlSystemTypeEnum.sy.ToString())
                {
                    GuestControlSystemByShengYuan c = Guesttab.SelectedContent as GuestControlSystemByShengYuan;
                    if (c == null) return IsGuestSystem;
                    GuestSystem.Address = c._vm.url;
                    GuestSystem.Parameter3 = c._vm.Port;
                    IsGuestSystem = true;  
                }

                if (GuestSystem.TypeName == Model.GuestControlSystem.GuestControlSystemTypeEnum.zyx.ToString())
                {
                    GuestControlSystemByZhongYiXing c = Guesttab.SelectedContent as GuestControlSystemByZhongYiXing;
                    if (c == null) return IsGuestSystem;
                    GuestSystem.Address = c._vm.url;
                    GuestSystem.Parameter3 = c._vm.Port;
                    GuestSystem.Parameter1 = c._vm.LocalAddress;
                    IsGuestSystem = true;  
                }
                if (GuestSystem.TypeName == Model.GuestControlSystem.GuestControlSystemTypeEnum.Tianxiangyuan.ToString())
                {
                    GuestControlSystemByTianXiangYuan c = Guesttab.SelectedContent as GuestControlSystemByTianXiangYuan;
                    if (c == null) return IsGuestSystem;
                    GuestSystem.Address = c._vm.url;
                    GuestSystem.Parameter3 = c._vm.Port;
                    IsGuestSystem = true;  
                }
                if (GuestSystem.TypeName == Model.GuestControlSystem.GuestControlSystemTypeEnum.SG.ToString())
                {
                    GuestControlSystemByShiGuang c = Guesttab.SelectedContent as GuestControlSystemByShiGuang;
                    if (c == null) return IsGuestSystem;
                    GuestSystem.Address = c._vm.url;
                    GuestSystem.Parameter1 = c._vm.LocalAddress;
                    GuestSystem.Parameter3 = c._vm.Port;
                    IsGuestSystem = true;  
                }
                // Reached for every non-placeholder name that did not return early, including
                // names with no branch.
                GuestSystem.HotelCode = Common.User.GetUser()._hotel_code;
                Model.ServiceConnect.HotelConnect.ThirdGuestSystemType(GuestSystem);
            }
            return IsGuestSystem;
        }

        /// <summary>
        /// Always returns false. The selected page is used for every non-placeholder type; nothing
        /// is sent when no page is selected.
        /// </summary>
        private bool SetPolicetSystem()
        {
            ApiPoliceType p = new ApiPoliceType();
            p.TypeName = _vm.Policesetting.SelectPoliceType;
            p.IsOpen = _vm.Policesetting.isReboot;
            bool sent=false;
            if (p.TypeName != "请选择对接类型")
            {
                // Every non-placeholder type reads the selected police page through a hard cast; a
                // page of another class throws InvalidCastException.
                PoliceConfig policeconfig =(PoliceConfig)GongAn.SelectedContent;
                if (policeconfig == null) return sent;
                // Each field gets a fresh wrapper object filled with the one value read from the
                // page's Configs.
                p.Ipaddress = new Model.HotelService.Ipaddress();
                p.Ipaddress.ipaddress = policeconfig._vm.Configs.Ipaddress.ipaddress;
                p.Port = new Model.HotelService.Port();
                p.Port.port = policeconfig._vm.Configs.Port.port;
                p.HotelId = new Model.HotelService.HotelId();
                p.HotelId.hotelId = policeconfig._vm.Configs.HotelId.hotelId;
                p.Pamram1= new Model.HotelService.Pamram1();
                p.Pamram1.pamram1 = policeconfig._vm.Configs.Pamram1.pamram1;
                p.Pamram2 = new Model.HotelService.Pamram2();
                p.Pamram2.pamram2 = policeconfig._vm.Configs.Pamram2.pamram2;
                p.Pamram3 = new Model.HotelService.Pamram3();
                p.Pamram3.pamram3 = policeconfig._vm.Configs.Pamram3.pamram3;
                p.Pamram4 = new Model.HotelService.Pamram4();
                p.Pamram4.pamram4 = policeconfig._vm.Configs.Pamram4.pamram4;
                p.Pamram5 = new Model.HotelService.Pamram5();
                p.Pamram5.pamram5 = policeconfig._vm.Configs.Pamram5.pamram5;
                p.Pamram6 = new Model.HotelService.Pamram6();
                p.Pamram6.pamram6 = policeconfig._vm.Configs.Pamram6.pamram6;
                p.Pamram7 = new Model.HotelService.Pamram7();
                p.Pamram7.pamram7 = policeconfig._vm.Configs.Pamram7.pamram7;
                string HotelCode = Common.User.GetUser()._hotel_code;
                // Unlike the other kinds, the type name and hotel code go to Setconfig as separate
                // arguments beside p, and p carries no HotelCode of its own.
                Model.ServiceConnect.HotelConnect.Setconfig(p.TypeName,HotelCode, p);
            }
            return sent;
        }

        /// <summary>
        /// Sends the lock-mobile setting only for BD with a page present, and returns true only
        /// then; unlike the Ipad, navigation and ITV setters, any other type name sends nothing.
        /// </summary>
        private bool SetLockMSystem()
        {
            Model.HotelService.LockMobileSystem p = new Model.HotelService.LockMobileSystem();
            p.TypeName = _vm.LockMobileSeting.SelectLmType;
            p.IsOpen = _vm.LockMobileSeting.isReboot;
            bool sent = false;
            if (p.TypeName != "请选择对接类型")
            {
                if (p.TypeName == Model.LockMSystem.LockMobileEnum.BD.ToString())
                {
                    LockMobileByBiDa l = (LockMobileByBiDa)LockMtab.SelectedContent;
                    if (l != null)
                    {
                        p.Address = l._vm.url;
                        // HotelId and Tokenkey come from the page, while HotelCode is still the
                        // current user's.
                        p.HotelId = l._vm.HotelId;
                        p.Tokenkey = l._vm.TokenKey;
                        p.HotelCode = Common.User.GetUser()._hotel_code;
                        Model.ServiceConnect.HotelConnect.SetLockMSystem(p);
                        sent = true;
                    }
                }
            }
            return sent;
        }


        /// <summary>
        /// Same shape as SetLockMSystem for XieZhu: only that type with a page present is sent,
        /// returning true. That page exposes its view model as _xzcvm rather than _vm.
        /// </summary>
        private bool SetXiezhuSystem()
        {
            bool sent = false;
            Model.HotelService.XiezhuSystem p = new Model.HotelService.XiezhuSystem();
            p.TypeName = _vm.XiezhuSetting.SelectXiezhuType;
            p.IsOpen = _vm.XiezhuSetting.isReboot;
            if (p.TypeName != "请选择对接类型")
            {
                if (p.TypeName == Model.XiezhuSystem.XiezhuEnum.XieZhu.ToString())
                {
                    XiezhuConfig x = (XiezhuConfig)Xztab.SelectedContent;
                    if (x != null)
                    {
                        p.Url = x._xzcvm.Url;
                        p.Username = x._xzcvm.Username;
                        p.Password = x._xzcvm.Password;
                        p.HotelCode = Common.User.GetUser()._hotel_code;
                        Model.ServiceConnect.HotelConnect.SetXiezhuSystem(p);
                        sent = true;
                    }
                }
            }
            return sent;
        }

        public void Cancel_click(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// Builds the ITV page for a type name, seeded with the stored Address, Port, ChainID and
        /// GroupID so a new tab opens on the saved values; a name with no case, including the
        /// placeholder prompt, gives null.
        /// </summary>
        private object SelectedTabContent(string customertype)
        {
            object content = null;
            switch (customertype)
            {
                // Pages are keyed by the enum names that SetItvSystem compares.
                case "PJ":
                    content = new ItvSystemByPingJie(_vm.ItvSystemSeting.Address, _vm.ItvSystemSeting.Port, _vm.ItvSystemSeting.ChainID, _vm.ItvSystemSeting.GroupID);
                    break;
                case "SG":
                    content = new ItvSystemByShiGuang(_vm.ItvSystemSeting.Address, _vm.ItvSystemSeting.Port);
                    break;
                default:
                    break;
            }

            return content;
        }
        /// <summary>
        /// Guest-control counterpart with the same six names that SetGuestSystem compares. Every
        /// page gets the stored Address and Port; ld also gets DataBase, Userid and Password, and
        /// zyx and SG get DataBase as their third value. Other names give null.
        /// </summary>
        private object SelectedGuestTabContent(string customertype)
        {
            object content = null;
            switch (customertype)
            {
                case "Tianxiangyuan":
                    content = new GuestControlSystemByTianXiangYuan(_vm.GuestControlSeting.Address, _vm.GuestControlSeting.Port);
                    break;
                case "ld":
                    content = new GuestControlSystemByLidu(_vm.GuestControlSeting.Address, _vm.GuestControlSeting.DataBase, _vm.GuestControlSeting.Userid, _vm.GuestControlSeting.Password, _vm.GuestControlSeting.Port);
                    break;
                case "sy":
                    content = new GuestControlSystemByShengYuan(_vm.GuestControlSeting.Address, _vm.GuestControlSeting.Port);
                    break;
                case "fj":
                    content = new GuestControlSystemFeiErDe(_vm.GuestControlSeting.Address,_vm.GuestControlSeting.Port);
                    break;
                case "zyx":
                    content = new GuestControlSystemByZhongYiXing(_vm.GuestControlSeting.Address, _vm.GuestControlSeting.Port, _vm.GuestControlSeting.DataBase);
                    break;
                case "SG":
                    content = new GuestControlSystemByShiGuang(_vm.GuestControlSeting.Address, _vm.GuestControlSeting.Port, _vm.GuestControlSeting.DataBase);
                    break;
                default:
                    break;
            }

            return content;
        }

        /// <summary>
        /// Only yumu has an Ipad page, seeded with the stored Address and Port; other names give
        /// null.
        /// </summary>
        private object SelectedIpadTabContent(string customertype)
        {
            object content = null;
            switch (customertype)
            {
                case "yumu":
                    content = new IpadSystemByYuMu(_vm.IpadSystemSeting.Address, _vm.IpadSystemSeting.Port); break;
                default:
                    break;
            }

            return content;
        }

        /// <summary>
        /// Only Ovk has a navigation page, seeded with the stored Address and Port; other names
        /// give null.
        /// </summary>
        private object SelectedNavigationContent(string customertype)
        {
            object content = null;
            switch (customertype)
            {
                case "Ovk":
                    content = new NaviGationSystemByOvk(_vm.NavigationSeting.Address, _vm.NavigationSeting.Port); break;
                default:
                    break;
            }

            return content;
        }

        /// <summary>
        /// Only BD has a lock-mobile page, seeded with the stored Address, HotelId and TokenKey;
        /// other names give null.
        /// </summary>
        private object SelectedLockMTabContent(string customertype)
        {
            object content = null;
            switch (customertype)
            {
                case "BD":
                    content = new LockMobileByBiDa(_vm.LockMobileSeting.Address,_vm.LockMobileSeting.HotelId,_vm.LockMobileSeting.TokenKey);
                    break;
                default:
                    break;
            }
            return content;
        }


        /// <summary>
        /// Only XieZhu has a page, seeded with the stored Url, Username and Password; other names
        /// give null.
        /// </summary>
        private object SelectedXiezhuTabContent(string customertype)
        {
            object content = null;
            switch (customertype)
            {
                case "XieZhu":
                    content = new XiezhuConfig(_vm.XiezhuSetting.Url, _vm.XiezhuSetting.Username, _vm.XiezhuSetting.Password);
                    break;
                default:
                    break;
            }
            return content;
        }

        /// <summary>
        /// Same dispatch as Changed, but first looks through the kind's tabs for a header equal to
        /// the current type name and adds a tab only when none matches. A found tab's index is
        /// recorded, but SelectedIndex is set only in the add path, so the selection, and therefore
        /// the page Save_click reads, stays on whichever tab was already selected.
        /// </summary>
        private void SelectChange(object sender, SelectionChangedEventArgs e)
        {
            if (DeviceType.SelectedIndex == 0)
            {
                int index = 0;
                bool IsAdded = false;
                foreach (TabItem item in Guesttab.Items)
                {
                    // Header holds the type string stored when the tab was added, so this compares
                    // type names; if several tabs match, the last one's index is kept.
                    if (item.Header.ToString() == _vm.GuestControlSeting.SelectGuestType)
                    {
                        IsAdded = true;
                        index = Guesttab.Items.IndexOf(item);
                    }
                }
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.GuestControlSeting.SelectGuestType;
                    customtabitem.Content = SelectedGuestTabContent(_vm.GuestControlSeting.SelectGuestType);
                    Guesttab.Items.Add(customtabitem);
                    index = this.Guesttab.Items.IndexOf(customtabitem);
                    Guesttab.SelectedIndex = index;
                }
            }
            else if (DeviceType.SelectedIndex == 1)
            {
                int index = 0;
                bool IsAdded = false;
                foreach (TabItem item in itvtab.Items)
                {
                    if (item.Header.ToString() == _vm.ItvSystemSeting.SelectTvType)
                    {
                        IsAdded = true;
                        index = itvtab.Items.IndexOf(item);
                    }
                }
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.ItvSystemSeting.SelectTvType;
                    customtabitem.Content = SelectedTabContent(_vm.ItvSystemSeting.SelectTvType);
                    itvtab.Items.Add(customtabitem);
                    index = this.itvtab.Items.IndexOf(customtabitem);
                    itvtab.SelectedIndex = index;
                }
            }
            else if (DeviceType.SelectedIndex == 2)
            {
                int index = 0;
                bool IsAdded = false;
                foreach (TabItem item in Ipadtab.Items)
                {
                    if (item.Header.ToString() == _vm.IpadSystemSeting.SelectIpadType)
                    {
                        IsAdded = true;
                        index = Ipadtab.Items.IndexOf(item);
                    }
                }
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.IpadSystemSeting.SelectIpadType;
                    customtabitem.Content = SelectedIpadTabContent(_vm.IpadSystemSeting.SelectIpadType);
                    Ipadtab.Items.Add(customtabitem);
                    index = this.Ipadtab.Items.IndexOf(customtabitem);
                    Ipadtab.SelectedIndex = index;
                }
            }
            else if (DeviceType.SelectedIndex == 3)
            {
                int index = 0;
                bool IsAdded = false;
                foreach (TabItem item in Navigation.Items)
                {
                    if (item.Header.ToString() == _vm.NavigationSeting.SelectNavigationType)
                    {
                        IsAdded = true;
                        index = Navigation.Items.IndexOf(item);
                    }
                }
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.NavigationSeting.SelectNavigationType;
                    customtabitem.Content = SelectedNavigationContent(_vm.NavigationSeting.SelectNavigationType);
                    Navigation.Items.Add(customtabitem);
                    index = this.Navigation.Items.IndexOf(customtabitem);
                    Navigation.SelectedIndex = index;
                }
            }

            else if (DeviceType.SelectedIndex == 4)
            {
                int index = 0;
                bool IsAdded = false;
                foreach (TabItem item in GongAn.Items)
                {
                    if (item.Header.ToString() == _vm.Policesetting.SelectPoliceType)
                    {
                        IsAdded = true;
                        index = GongAn.Items.IndexOf(item);
                    }
                }
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.Policesetting.SelectPoliceType;
                    // As in Changed, the police page is built for any type name and gets the hotel
                    // code current when the tab is added.
                    customtabitem.Content = new PoliceConfig(_vm.Policesetting.SelectPoliceType, Common.User.GetUser()._hotel_code);
                    GongAn.Items.Add(customtabitem);
                    index = this.GongAn.Items.IndexOf(customtabitem);
                    GongAn.SelectedIndex = index;
                }
            }
            else if (DeviceType.SelectedIndex == 5)
            {
                int index = 0;
                bool IsAdded = false;
                foreach (TabItem item in LockMtab.Items)
                {
                    if (item.Header.ToString() == _vm.LockMobileSeting.SelectLmType)
                    {
                        IsAdded = true;
                        index = LockMtab.Items.IndexOf(item);
                    }
                }
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.LockMobileSeting.SelectLmType;
                    customtabitem.Content = SelectedLockMTabContent(_vm.LockMobileSeting.SelectLmType);
                    LockMtab.Items.Add(customtabitem);
                    index = this.LockMtab.Items.IndexOf(customtabitem);
                    LockMtab.SelectedIndex = index;
                }
            }
            else if (DeviceType.SelectedIndex == 6)
            {
                int index = 0;
                bool IsAdded = false;
                foreach (TabItem item in Xztab.Items)
                {
                    if (item.Header.ToString() == _vm.XiezhuSetting.SelectXiezhuType)
                    {
                        IsAdded = true;
                        index = Xztab.Items.IndexOf(item);
                    }
                }
                if (!IsAdded)
                {
                    TabItem customtabitem = new TabItem();
                    customtabitem.Header = _vm.XiezhuSetting.SelectXiezhuType;
                    customtabitem.Content = SelectedXiezhuTabContent(_vm.XiezhuSetting.SelectXiezhuType);
                    Xztab.Items.Add(customtabitem);
                    index = this.Xztab.Items.IndexOf(customtabitem);
                    Xztab.SelectedIndex = index;
                }
            }
        }

    }
}
