using Common.ViewModelBase;

namespace Backstage.ViewModel
{
    /// <summary>
    /// The values of one supplier page of the third-party configuration; ThirdCofig reads them back when it saves.
    /// </summary>
    public class ThirdSystemPageVM : BaseViewModel
    {
        public string url { get; set; }

        public string Port { get; set; }

        public string ChainID { get; set; }

        public string GroupID { get; set; }

        public string DataBase { get; set; }

        public string Userid { get; set; }

        public string Password { get; set; }

        public string LocalAddress { get; set; }

        public string HotelId { get; set; }

        public string TokenKey { get; set; }
    }
}
