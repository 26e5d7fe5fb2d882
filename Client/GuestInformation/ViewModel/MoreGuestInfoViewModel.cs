/*
 * Guest edit view model. Init or InitGuestByRoom sets the guest and starts a System.Timers.Timer
 * that polls the card reader. Each tick copies a read card's fields onto EditTuGuest and reassigns
 * it, so bindings and the sex and nation pickers refresh. Saving first runs Verify, which requires
 * a name and writes the picked sex and nation back onto the guest. Whoever hosts this view model
 * has to call StopTimerBeforeClosed when done, or polling goes on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Windows;
using Common;
using Common.Event;
using Common.ViewModelBase;
using log4net;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;

namespace GuestInformation.ViewModel
{
    /// <summary>
    /// Adds or edits one guest archive. While the dialog is open an ID-card reader is polled and a card read
    /// fills the guest's certificate, name, sex, birthday, address, photo and nation.
    /// </summary>
    public class MoreGuestInfoViewModel : BaseViewModel
    {
        private TUGuest _editTuGuest;
        /// <summary>
        /// The room the guest belongs to, if any; its _order_no goes with updates.
        /// </summary>
        private RoomMaxStateModel _roomState;
        private ObservableCollection<TUGuest> _tuGuestCollection;
        private bool _isOpenVm;
        private SexModel _sexModel;
        private NationInfo _selectedNation;
        /// <summary>
        /// True when the guest is handed back to the caller instead of saved here; it decides which
        /// of the two save buttons shows.
        /// </summary>
        private bool _handBack;
        private Timer _idReaderTimer;
        /// <summary>
        /// Non-zero while a tick is reading the card; later ticks return at once until it is
        /// cleared.
        /// </summary>
        private int _inTimer;

        public TUGuest EditTuGuest
        {
            get { return _editTuGuest ?? (_editTuGuest = new TUGuest()); }
            set
            {
                _editTuGuest = value;
                RaisePropertyChanged("EditTuGuest");
                if (_editTuGuest != null)
                {
                    // The pickers follow the guest's codes. An unknown or unset code falls back to
                    // the first entry, so a new guest shows the first sex and the first nation.
                    SexModel = SexList.FirstOrDefault(x => x.Id == _editTuGuest._sex) ?? SexList[0];
                    SelectedNation = NationList.FirstOrDefault(x => x.NationId == _editTuGuest._nation) ?? NationList[0];
                }
            }
        }

        /// <summary>Guests whose spelling matches the search box (the suggestion list).</summary>
        public ObservableCollection<TUGuest> TuGuestCollection
        {
            get { return _tuGuestCollection ?? (_tuGuestCollection = new ObservableCollection<TUGuest>()); }
            set { _tuGuestCollection = value; RaisePropertyChanged("TuGuestCollection"); }
        }

        /// <summary>Whether the suggestion popup is open.</summary>
        public bool IsOpenVm
        {
            get { return _isOpenVm; }
            set { _isOpenVm = value; RaisePropertyChanged("IsOpenVm"); }
        }

        public List<SexModel> SexList { get; } = new List<SexModel>
        {
            new SexModel { Id = 1, Sex = Constants.XBN },
            new SexModel { Id = 2, Sex = Constants.XBV }
        };

        public SexModel SexModel
        {
            get { return _sexModel; }
            set { _sexModel = value; RaisePropertyChanged("SexModel"); }
        }

        public ObservableCollection<NationInfo> NationList { get; } = CommonFun.InitNation();

        public NationInfo SelectedNation
        {
            get { return _selectedNation; }
            set { _selectedNation = value; RaisePropertyChanged("SelectedNation"); }
        }

        /// <summary>The save-to-archive button; the room's guest dialog hands its changes back instead (SaveNewVisibility).</summary>
        public Visibility SaveVisibility
        {
            get { return _handBack ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Visibility SaveNewVisibility
        {
            get { return _handBack ? Visibility.Visible : Visibility.Collapsed; }
        }

        public void Init(TUGuest tuGuest, RoomMaxStateModel roomState, bool isEdit, string type)
        {
            _roomState = roomState;
            EditTuGuest = tuGuest ?? new TUGuest();
            // Only a new guest with no certificate type gets "0", the same type a card read sets;
            // an edited guest keeps its own.
            if (!isEdit && EditTuGuest._cert_type == null)
                EditTuGuest._cert_type = "0";
            GenerateTimer();
        }

        /// <summary>A guest of a room, edited in place and handed back to the caller.</summary>
        public void InitGuestByRoom(TUGuest tuGuest, RoomMaxStateModel roomState, Visibility saveVisibility)
        {
            _roomState = roomState;
            EditTuGuest = tuGuest ?? new TUGuest();
            // Any visibility other than Visible means the guest is handed back, not saved here.
            _handBack = saveVisibility != Visibility.Visible;
            RaisePropertyChanged("SaveVisibility");
            RaisePropertyChanged("SaveNewVisibility");
            GenerateTimer();
        }

        /// <summary>
        /// Re-raises EditTuGuest when a change event arrives, so bindings on the guest's fields
        /// update.
        /// </summary>
        public void EditTuGuest_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("EditTuGuest");
        }

        private bool Verify()
        {
            if (string.IsNullOrWhiteSpace(EditTuGuest._name))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.GUESTNAMENOTNULL });
                return false;
            }
            // Verify writes the picker choices onto the guest, so a save sends what the pickers
            // show rather than the guest's earlier codes.
            if (SexModel != null)
                EditTuGuest._sex = SexModel.Id;
            if (SelectedNation != null)
                EditTuGuest._nation = SelectedNation.NationId;
            return true;
        }

        public bool AddGuestInfo()
        {
            if (!Verify())
                return false;
            bool result = UserConnect.SaveUGuest(EditTuGuest);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = result ? Constants.SUCCESS : Constants.ERROR0 });
            return result;
        }

        public bool UpdateGuestInfo()
        {
            if (!Verify())
                return false;
            // Without a room, no order number is sent.
            bool result = UserConnect.UpdateUGuest(EditTuGuest, _roomState == null ? null : _roomState._order_no, true);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = result ? Constants.SUCCESS : Constants.ERROR0 });
            return result;
        }

        private void GenerateTimer()
        {
            // Any earlier timer is stopped first, so calling Init twice leaves one poller, not
            // two.
            StopTimerBeforeClosed();
            _idReaderTimer = new Timer();
            string seconds = LocalConfigProperties.GetLocalSettingTime().Trim();
            // The local setting is in seconds: "5" gives 5000 ms, and an empty setting gives 3000
            // ms.
            _idReaderTimer.Interval = string.IsNullOrEmpty(seconds) ? 3000 : int.Parse(seconds) * 1000;
            _idReaderTimer.Elapsed += IdTimer_Elapsed;
            _idReaderTimer.Start();
        }

        private void IdTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed can fire again while a slow read is still running; the flag makes such ticks
            // skip rather than read the card twice.
            if (_inTimer != 0)
                return;
            _inTimer = 1;
            try
            {
                // Without the reader's file, polling stops for good; only a new Init or
                // InitGuestByRoom starts it again.
                if (!Common.InterfaceFile.ID.IdInterface.FileExists())
                {
                    StopTimerBeforeClosed();
                    return;
                }
                string result = null;
                TUGuest card = Common.InterfaceFile.ID.IdInterface.ReadCard(ref result);
                // A tick with no card, or with a card that has no certificate number, leaves the
                // guest untouched.
                if (card != null && card._cert_no != null)
                {
                    EditTuGuest._cert_no = card._cert_no;
                    EditTuGuest._cert_type = "0";
                    EditTuGuest._name = card._name;
                    // Card sex 1 stays 1; any other value becomes 2.
                    EditTuGuest._sex = card._sex == 1 ? 1 : 2;
                    EditTuGuest._birthday = card._birthday;
                    EditTuGuest._address = card._address;
                    EditTuGuest._photo = card._photo;
                    EditTuGuest._nation = card._nation;
                    // Reassigning the same object raises EditTuGuest and re-syncs SexModel and
                    // SelectedNation to the card's values.
                    EditTuGuest = EditTuGuest;
                }
            }
            catch (Exception ex)
            {
                // Read errors are only logged; the timer keeps running and the next tick tries
                // again.
                LogManager.GetLogger(typeof(MoreGuestInfoViewModel)).Error(ex.Message);
            }
            finally
            {
                // Cleared in finally, so an exception or early return never leaves later ticks
                // blocked.
                _inTimer = 0;
            }
        }

        /// <summary>
        /// Stops and disposes the poller. With none running it does nothing, so it may be called
        /// more than once.
        /// </summary>
        public void StopTimerBeforeClosed()
        {
            if (_idReaderTimer != null)
            {
                _idReaderTimer.Stop();
                _idReaderTimer.Dispose();
                _idReaderTimer = null;
            }
        }
    }
}
