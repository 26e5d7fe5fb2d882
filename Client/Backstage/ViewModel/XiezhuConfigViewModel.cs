/*
 * Holds the URL, username and password passed in when the view model is created. Each value is
 * exposed as a property that raises a change event under its own name, so a bound form shows the
 * values and can edit them.
 */
using Common.Command;
using Common.ViewModelBase;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Model.HotelService;
using Model.PoliceSystem;
using Model.ServiceConnect;
using Model.XiezhuSystem;
using System.Windows;

namespace Backstage.ViewModel
{
    public class XiezhuConfigViewModel : BaseViewModel
    {

        string _url;
        string _username;
        string _password;


        /// <summary>
        /// The values go through the property setters, so a change event is raised for each one
        /// even during construction.
        /// </summary>
        public XiezhuConfigViewModel(string url,string username,string password)
        {
            Url = url;
            Username = username;
            Password = password;
        }

        public string Url
        {
            get { return _url; }

            set
            {
                _url = value;
                RaisePropertyChanged("Url");
            }
        }

        public string Username
        {
            get { return _username; }

            set
            {
                _username = value;
                RaisePropertyChanged("Username");
            }
        }

        public string Password
        {
            get { return _password; }

            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }

    }
}
