/*
 * Loads the interface configuration for a police docking type and hotel, and decides which of its
 * fields the view shows. The constructor fetches an ApiPoliceType through HotelConnect.Getconfig.
 * For each field with a non-empty display label, it turns that field's Visibility flag to Visible.
 * There are ten flags: IP address, port, hotel id and seven numbered parameters. All start
 * Collapsed and are set only during construction. Later changes to Configs leave them as they are.
 */
using Common.Command;
using Common.ViewModelBase;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Model.HotelService;
using Model.PoliceSystem;
using Model.ServiceConnect;
using System.Windows;


namespace Backstage.ViewModel
{
 public   class PoliceConfigViewModel : BaseViewModel
    {
     private  Model.HotelService.ApiPoliceType _configs;


     /// <summary>
     /// Each flag starts Collapsed, so a field shows only when the loaded config gives it a
     /// non-empty display label.
     /// </summary>
     System.Windows.Visibility ipvist = System.Windows.Visibility.Collapsed;
     System.Windows.Visibility portvist = System.Windows.Visibility.Collapsed;
     System.Windows.Visibility hotelvist = System.Windows.Visibility.Collapsed;
     System.Windows.Visibility p1vist = System.Windows.Visibility.Collapsed;
     System.Windows.Visibility p2vist = System.Windows.Visibility.Collapsed;
     System.Windows.Visibility p3vist = System.Windows.Visibility.Collapsed;
     System.Windows.Visibility p4vist = System.Windows.Visibility.Collapsed;
     System.Windows.Visibility p5vist = System.Windows.Visibility.Collapsed;
     System.Windows.Visibility p7vist = System.Windows.Visibility.Collapsed;
     System.Windows.Visibility p6vist = System.Windows.Visibility.Collapsed;


        public PoliceConfigViewModel(string policetype,string hotelcode)
        {
            // When policetype equals this literal, nothing is fetched: Configs stays null and
            // every flag stays Collapsed.
            if (policetype != "请选择对接类型")
            {
                Configs = Model.ServiceConnect.HotelConnect.Getconfig(policetype, hotelcode);
                // All label checks sit inside this null check. A config whose Ipaddress is null
                // therefore leaves every field hidden, even a port with a non-empty label.
                if (Configs.Ipaddress != null)
                {
                    if (!string.IsNullOrEmpty(Configs.Ipaddress.display))
                    {
                        Ipvist = Visibility.Visible;
                    }
                    // The remaining checks are independent of each other: each only turns its own
                    // flag Visible, and none sets a flag back to Collapsed.
                    if (!string.IsNullOrEmpty(Configs.HotelId.display))
                    {
                        Hotelvist = Visibility.Visible;
                    }
                   

                    if (!string.IsNullOrEmpty(Configs.Port.display))
                    {
                        Portvist = Visibility.Visible;
                    }
                    if (!string.IsNullOrEmpty(Configs.Pamram1.display))
                    {
                        P1vist = Visibility.Visible;
                    }
                    if (!string.IsNullOrEmpty(Configs.Pamram2.display))
                    {
                        P2vist = Visibility.Visible;
                    }
                    if (!string.IsNullOrEmpty(Configs.Pamram3.display))
                    {
                        P3vist = Visibility.Visible;
                    }
                    if (!string.IsNullOrEmpty(Configs.Pamram4.display))
                    {
                        P4vist = Visibility.Visible;
                    }
                    if (!string.IsNullOrEmpty(Configs.Pamram5.display))
                    {
                        P5vist = Visibility.Visible;
                    }
                    if (!string.IsNullOrEmpty(Configs.Pamram6.display))
                    {
                        P6vist = Visibility.Visible;
                    }
                    if (!string.IsNullOrEmpty(Configs.Pamram7.display))
                    {
                        P7vist = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Assigning Configs after construction raises a change event but does not recompute the
        /// visibility flags.
        /// </summary>
        public Model.HotelService.ApiPoliceType Configs
        {
            get { return _configs; }

            set
            {
                _configs = value;
                RaisePropertyChanged("Configs");
            }
        }

        public Visibility Ipvist
        {
            get { return ipvist; }

            set
            {
                ipvist = value;
                RaisePropertyChanged("Ipvist");
            }
        }
        public Visibility Portvist
        {
            get { return portvist; }

            set
            {
                portvist = value;
                RaisePropertyChanged("Portvist");
            }
        }
        public Visibility Hotelvist
        {
            get { return hotelvist; }

            set
            {
                hotelvist = value;
                RaisePropertyChanged("Hotelvist");
            }
        }
        public Visibility P1vist
        {
            get { return p1vist; }

            set
            {
                p1vist = value;
                RaisePropertyChanged("P1vist");
            }
        }
        public Visibility P2vist
        {
            get { return p2vist; }

            set
            {
                p2vist = value;
                RaisePropertyChanged("P2vist");
            }
        }
        public Visibility P3vist
        {
            get { return p3vist; }

            set
            {
                p3vist = value;
                RaisePropertyChanged("P3vist");
            }
        }
        public Visibility P4vist
        {
            get { return p4vist; }

            set
            {
                p4vist = value;
                RaisePropertyChanged("P4vist");
            }
        }

        public Visibility P5vist
        {
            get { return p5vist; }

            set
            {
                p5vist = value;
                RaisePropertyChanged("P5vist");
            }
        }

        public Visibility P7vist
        {
            get { return p7vist; }

            set
            {
                p7vist = value;
                RaisePropertyChanged("P7vist");
            }
        }
        public Visibility P6vist
        {
            get { return p6vist; }

            set
            {
                p6vist = value;
                RaisePropertyChanged("P6vist");
            }
        }

    }
}
