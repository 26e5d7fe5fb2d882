using System.ServiceModel;
using Model.ServiceConnect;

namespace Model.HotelService
{
    /// <summary>The operations of the server's IRoleService that Backstage calls (adding a role).</summary>
    [ServiceContract(Name = "IRoleService", Namespace = "http://tempuri.org/")]
    public interface IBackstageRoleService
    {
        [OperationContract]
        string UpdateorAddHRole(Model.HotelService.THRole obj);
    }

    /// <summary>The operations of the server's IPermissionService that Backstage calls (every right there is).</summary>
    [ServiceContract(Name = "IPermissionService", Namespace = "http://tempuri.org/")]
    public interface IBackstagePermissionService
    {
        [OperationContract]
        System.Collections.Generic.List<Model.HotelService.THPermission> SearchHPermission(Model.HotelService.THPermission hPermission);
    }

    /// <summary>A right.</summary>
    [System.Runtime.Serialization.DataContract(Name = "THPermission", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THPermission
    {
        [System.Runtime.Serialization.DataMember]
        public string _hotel_code { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int? _id { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string _perm_code { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string _perm_name { get; set; }
    }

    public partial class HRolePerm
    {
        /// <summary>Whether the role has (or is to have) the right: the tick in the role window.</summary>
        public bool IsSelected { get; set; }
    }

    /// <summary>The operations of the server's IHotelService that Backstage calls beyond the generated contract.</summary>
    [ServiceContract(Name = "IHotelService", Namespace = "http://tempuri.org/")]
    public interface IBackstageHotelService
    {
        [OperationContract]
        Model.HotelService.GuestSystem GetGuestIsReboot(Model.HotelService.GuestSystem apt);
    }
}

namespace Model.ServiceConnect
{
    public static partial class HotelConnect
    {
        /// <summary>The guest-room control link's settings (the screen asks for them through GetItvIsReboot with a GuestSystem).</summary>
        public static Model.HotelService.GuestSystem GetGuestIsReboot(Model.HotelService.GuestSystem apt)
        {
            return ServiceInvoker.Call<Model.HotelService.IBackstageHotelService, Model.HotelService.GuestSystem>("HotelService", c => c.GetGuestIsReboot(apt));
        }
    }
}

namespace Model
{
    public static partial class WareHouseConnect
    {
        /// <summary>Adds a role (ERROR2 when its name is taken) or updates one with an id.</summary>
        public static string UpdateorAddHRole(Model.HotelService.THRole obj)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IBackstageRoleService, string>("HotelService", c => c.UpdateorAddHRole(Conv.To<Model.HotelService.THRole>(obj))));
        }

        /// <summary>Gives a role a right (ERROR2 when it has it already).</summary>
        public static string UpdateorAddHRolePerm(Model.HotelService.THRolePerm obj)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IRolePermService, string>("HotelService", c => c.UpdateorAddHRolePerm(Conv.To<Model.HotelService.THRolePerm>(obj))));
        }

        /// <summary>Takes rights from a role (the rows matching the example).</summary>
        public static string DeleteHRolePerm(Model.HotelService.THRolePerm hRolePerm)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IRolePermService, string>("HotelService", c => c.DeleteHRolePerm(Conv.To<Model.HotelService.THRolePerm>(hRolePerm))));
        }

        /// <summary>Every right there is.</summary>
        public static System.Collections.Generic.List<Model.HotelService.THPermission> SearchHPermission(Model.HotelService.THPermission hPermission)
        {
            return ServiceInvoker.Call<Model.HotelService.IBackstagePermissionService, System.Collections.Generic.List<Model.HotelService.THPermission>>("HotelService", c => c.SearchHPermission(hPermission));
        }

        /// <summary>Deletes an operator with its roles and hotels; ERROR2 when the operator has accounts.</summary>
        public static string DeleteHUser(Model.HotelService.THUser hUser)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IUserService, string>("HotelService", c => c.DeleteHUser(Conv.To<Model.HotelService.THUser>(hUser))));
        }
    }
}

namespace Model.HotelService
{
    public partial class Ipaddress
    {
        public string ipaddress { get { return _ipaddress; } set { _ipaddress = value; } }

        /// <summary>The field's label; empty when the police system does not use the field.</summary>
        public string display { get { return _display; } set { _display = value; } }
    }

    public partial class HotelId
    {
        public string hotelId { get { return _hotel_id; } set { _hotel_id = value; } }

        /// <summary>The field's label; empty when the police system does not use the field.</summary>
        public string display { get { return _display; } set { _display = value; } }
    }

    public partial class Port
    {
        public string port { get { return _port; } set { _port = value; } }

        /// <summary>The field's label; empty when the police system does not use the field.</summary>
        public string display { get { return _display; } set { _display = value; } }
    }

    public partial class Pamram1
    {
        public string pamram1 { get { return _pamram1; } set { _pamram1 = value; } }

        /// <summary>The field's label; empty when the police system does not use the field.</summary>
        public string display { get { return _display; } set { _display = value; } }
    }

    public partial class Pamram2
    {
        public string pamram2 { get { return _pamram2; } set { _pamram2 = value; } }

        /// <summary>The field's label; empty when the police system does not use the field.</summary>
        public string display { get { return _display; } set { _display = value; } }
    }

    public partial class Pamram3
    {
        public string pamram3 { get { return _pamram3; } set { _pamram3 = value; } }

        /// <summary>The field's label; empty when the police system does not use the field.</summary>
        public string display { get { return _display; } set { _display = value; } }
    }

    public partial class Pamram4
    {
        public string pamram4 { get { return _pamram4; } set { _pamram4 = value; } }

        /// <summary>The field's label; empty when the police system does not use the field.</summary>
        public string display { get { return _display; } set { _display = value; } }
    }

    public partial class Pamram5
    {
        public string pamram5 { get { return _pamram5; } set { _pamram5 = value; } }

        /// <summary>The field's label; empty when the police system does not use the field.</summary>
        public string display { get { return _display; } set { _display = value; } }
    }

    public partial class Pamram6
    {
        public string pamram6 { get { return _pamram6; } set { _pamram6 = value; } }

        /// <summary>The field's label; empty when the police system does not use the field.</summary>
        public string display { get { return _display; } set { _display = value; } }
    }

    public partial class Pamram7
    {
        public string pamram7 { get { return _pamram7; } set { _pamram7 = value; } }

        /// <summary>The field's label; empty when the police system does not use the field.</summary>
        public string display { get { return _display; } set { _display = value; } }
    }
}

namespace Model.ItvSystem
{
    /// <summary>The ITV link settings shown on the third-party configuration screen.</summary>
    public partial class ItvSystemSeting
    {
        private System.Collections.ObjectModel.ObservableCollection<string> _tvTypeList = new System.Collections.ObjectModel.ObservableCollection<string>();

        /// <summary>The placeholder followed by the supported systems.</summary>
        public System.Collections.ObjectModel.ObservableCollection<string> TvTypeList { get { return _tvTypeList; } set { _tvTypeList = value; } }

        public string SelectTvType { get; set; }

        /// <summary>Whether the link is switched on (the system's IsOpen).</summary>
        public string isReboot { get; set; }

        public string Address { get; set; }

        public string Port { get; set; }

        public string ChainID { get; set; }

        public string GroupID { get; set; }
    }
}

namespace Model.NavigationSystem
{
    /// <summary>The navigation link settings shown on the third-party configuration screen.</summary>
    public partial class NavigationSeting
    {
        private System.Collections.ObjectModel.ObservableCollection<string> _navigationTypeList = new System.Collections.ObjectModel.ObservableCollection<string>();

        /// <summary>The placeholder followed by the supported systems.</summary>
        public System.Collections.ObjectModel.ObservableCollection<string> NavigationTypeList { get { return _navigationTypeList; } set { _navigationTypeList = value; } }

        public string SelectNavigationType { get; set; }

        /// <summary>Whether the link is switched on (the system's IsOpen).</summary>
        public bool isReboot { get; set; }

        public string Address { get; set; }

        public string Port { get; set; }
    }
}

namespace Model.GuestControlSystem
{
    /// <summary>The guest-room control link settings shown on the third-party configuration screen.</summary>
    public partial class GuestControlSeting
    {
        private System.Collections.ObjectModel.ObservableCollection<string> _guestTypeList = new System.Collections.ObjectModel.ObservableCollection<string>();

        /// <summary>The placeholder followed by the supported systems.</summary>
        public System.Collections.ObjectModel.ObservableCollection<string> GuestTypeList { get { return _guestTypeList; } set { _guestTypeList = value; } }

        public string SelectGuestType { get; set; }

        /// <summary>Whether the link is switched on (the system's IsOpen).</summary>
        public string isReboot { get; set; }

        public string Address { get; set; }

        public string Port { get; set; }

        public string DataBase { get; set; }

        public string Userid { get; set; }

        public string Password { get; set; }
    }
}

namespace Model.IpadSystem
{
    /// <summary>The iPad link settings shown on the third-party configuration screen.</summary>
    public partial class IpadSystemSeting
    {
        private System.Collections.ObjectModel.ObservableCollection<string> _ipadTypeList = new System.Collections.ObjectModel.ObservableCollection<string>();

        /// <summary>The placeholder followed by the supported systems.</summary>
        public System.Collections.ObjectModel.ObservableCollection<string> IpadTypeList { get { return _ipadTypeList; } set { _ipadTypeList = value; } }

        public string SelectIpadType { get; set; }

        /// <summary>Whether the link is switched on (the system's IsOpen).</summary>
        public string isReboot { get; set; }

        public string Address { get; set; }

        public string Port { get; set; }
    }
}

namespace Model.LockMSystem
{
    /// <summary>The mobile lock link settings shown on the third-party configuration screen.</summary>
    public partial class LockMobileSeting
    {
        private System.Collections.ObjectModel.ObservableCollection<string> _lmTypeList = new System.Collections.ObjectModel.ObservableCollection<string>();

        /// <summary>The placeholder followed by the supported systems.</summary>
        public System.Collections.ObjectModel.ObservableCollection<string> LmTypeList { get { return _lmTypeList; } set { _lmTypeList = value; } }

        public string SelectLmType { get; set; }

        /// <summary>Whether the link is switched on (the system's IsOpen).</summary>
        public string isReboot { get; set; }

        public string Address { get; set; }

        public string HotelId { get; set; }

        public string TokenKey { get; set; }
    }
}

namespace Model.XiezhuSystem
{
    /// <summary>The Xiezhu link settings shown on the third-party configuration screen.</summary>
    public partial class XiezhuSetting
    {
        private System.Collections.ObjectModel.ObservableCollection<string> _xiezhuTypeList = new System.Collections.ObjectModel.ObservableCollection<string>();

        /// <summary>The placeholder followed by the supported systems.</summary>
        public System.Collections.ObjectModel.ObservableCollection<string> XiezhuTypeList { get { return _xiezhuTypeList; } set { _xiezhuTypeList = value; } }

        public string SelectXiezhuType { get; set; }

        /// <summary>Whether the link is switched on (the system's IsOpen).</summary>
        public string isReboot { get; set; }

        public string Url { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
