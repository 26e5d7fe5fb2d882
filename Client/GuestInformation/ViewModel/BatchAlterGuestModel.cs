/*
 * Lets staff revise the guests of one order in a batch and save only the guests whose data
 * changed. Init loads the order's guests into SelectedGuestList, picks the guest in the given room
 * as SelectedGuest, takes a copy into AlterGuestList and starts a timer that polls an ID card
 * reader. Each successful card read, or each saved edit from the detail dialog, writes into
 * SelectedGuest. ExecSave compares the two lists field by field through CompareType, sends the
 * changed guests to the service, refreshes their rooms' states and asks the view to close. The
 * timer must be stopped through StopTimerBeforeClosed before the dialog opens and before closing,
 * and it is rebuilt by GenerateTimer afterwards.
 */
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.Common;
using Model.InterfaceEntity;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Timers;


namespace GuestInformation.ViewModel
{
    public class BatchAlterGuestModel : Common.ViewModelBase.BaseViewModel
    {
        #region 变量
        /// <summary>
        /// Polls the card reader; replaced by a new instance each time GenerateTimer runs.
        /// </summary>
        private System.Timers.Timer _idReaderTimer;
        /// <summary>
        /// Room state passed to Init; its _room_no picks which guest is selected first.
        /// </summary>
        private RoomMaxStateModel _roomMaxState;
        private TuGuestByRoom _guestRoom;
        private TuGuestRoomInfo _selectedGuest;//当前选择的行
        private ObservableCollection<TuGuestRoomInfo> _selectedGuestList;
        private ObservableCollection<TuGuestRoomInfo> _alterGuestList;//修改的客人列表
        /// <summary>
        /// Re-entry flag for idTimer_Elapsed: 1 while a read is in progress, so a tick that fires
        /// during a slow read does nothing.
        /// </summary>
        private int inTimer = 0;
        #endregion




        #region 构造函数
        public BatchAlterGuestModel(string relano, RoomMaxStateModel roomstate)
        {
            Init(relano, roomstate);
        }

        public void Init(string relano, RoomMaxStateModel roomstate)
        {
            // relano identifies the order; every guest of that order is loaded, not only the one
            // in the chosen room.
            var selectedGuestList = UserConnect.GetGuestInfoByRoom(relano);//查出当前订单的所有客人
            var items = new ObservableCollection<TuGuestRoomInfo>();
            _roomMaxState = roomstate;
            foreach (var item in selectedGuestList)
            {
                var tg = new TuGuestRoomInfo { TuGuestRoom = item };
                var list = tg.SexList;
                // SexModel is left null when no entry in SexList has the guest's _sex id.
                tg.SexModel = list.Where(cc => cc.Id == item._tuguest._sex).FirstOrDefault();
                items.Add(tg);
            }

            SelectedGuestList = items;
            //设置初始选择值
            SelectedGuest = SelectedGuestList.Where(cc => cc.TuGuestRoom._roomnum == roomstate._room_no).First();
             
            //备份一份
            AlterGuestList = SelectedGuestList.Copy();
            GenerateTimer();
        }

        public void AddSelectedToList()
        {
        }
        #endregion

        #region 命令
        /// <summary>
        /// 修改客人信息
        /// </summary>
        public DelegateCommand<object> AlterGuestInfo
        {
            get
            {
                // A new command object is built on every read; CanExecAlter returns true, so it is
                // always enabled.
                return new DelegateCommand<object>(ExecAlter, CanExecAlter);
            }
        }
        /// <summary>
        /// 保存客人信息
        /// </summary>
        public DelegateCommand<object> SaveGuestInfoRoom
        {
            get
            {
                return new DelegateCommand<object>(ExecSave, CanExecAlter);
            }
        }


        /// <summary>
        /// 获取修改的客人信息
        /// </summary>
        /// <returns></returns>
        private List<TuGuestByRoom> GetAlterGuestInfo()
        {
            // Guests are paired by _orderno rather than by list position. For each
            // SelectedGuestList entry the AlterGuestList entry with the same _orderno is found,
            // and the SelectedGuestList entry is returned when their _tuguest objects differ.
            // First throws if no entry has that _orderno.
            var notalterlist = new List<TuGuestByRoom>();
            var oldlist = new List<TuGuestByRoom>();
            var alterlist = new List<TuGuestByRoom>();

            notalterlist = AlterGuestList.Select(cc => cc.TuGuestRoom).ToList();
            oldlist = SelectedGuestList.Select(cc => cc.TuGuestRoom).ToList();
            for (int i = 0; i < oldlist.Count; i++)
            {
                var olditem = new TuGuestByRoom();
                olditem = oldlist[i];
                var newItem = new TuGuestByRoom();
                newItem = notalterlist.Where(cc => cc._orderno == olditem._orderno).First();
                if (!CompareType<TUGuest>(olditem._tuguest, newItem._tuguest))
                {
                    alterlist.Add(oldlist[i]);
                }
            }
            return alterlist;
        }

        private bool CompareByteArray(byte[] b1, byte[] b2)
        {
            // Null and null count as equal and null against an array as different; otherwise the
            // lengths must match and every byte must match, so {1,2} against {1,3} stops at index
            // 1 and returns false.
            bool b = true;
            if (b1 == null || b2 == null)
            {
                return b1 == null && b2 == null;
            }
            if (b1.Length != b2.Length)
            {
                b = false;
            }
            else
            {
                for (int i = 0; i < b1.Length; i++)
                {
                    if (b1[i] != b2[i])
                    {
                        b = false;
                        break;
                    }
                }
            }

            return b;
        }


        private bool CompareType<T>(T oneT, T twoT)
        {
            // Reflection-based deep comparison. It returns false when the runtime types differ,
            // when a type has no public properties besides ExtensionData, or when the two property
            // counts differ.
            bool b = true;
            Type one = oneT.GetType();
            Type two = twoT.GetType();
            if (!one.Equals(two))
            {
                return false;
            }

            var oneProps = one.GetProperties();
            var twoProps = two.GetProperties();

            // ExtensionData is excluded so that only the entity's own fields decide equality.
            oneProps = oneProps.Where(cc => cc.Name != "ExtensionData").ToArray();
            twoProps = twoProps.Where(cc => cc.Name != "ExtensionData").ToArray();


            if (oneProps.Length <= 0 || twoProps.Length <= 0)
            {
                return false;
            }

            if (!oneProps.Length.Equals(twoProps.Length))
            {
                return false;
            }
            // Properties are paired by index, and a pair whose names differ counts as a
            // difference.
            for (int j = 0; j < oneProps.Length; j++)
            {
                var oneItem = oneProps[j].Name;
                var twoItem = twoProps[j].Name;
                var value1 = oneProps[j].GetValue(oneT, null);
                var value2 = twoProps[j].GetValue(twoT, null);
                // The _photo byte array is compared element by element, because arrays only
                // compare equal by reference.
                if (oneItem.Equals("_photo") && twoItem.Equals("_photo"))
                {
                    b = CompareByteArray((byte[])value1, (byte[])value2);
                    if (!b)
                    {
                        break;
                    }
                    continue;
                }
                // Value types and strings are compared with Equals, with null matching only null,
                // and a match continues to the next property. Any other property falls through to
                // the recursive call below.
                if (oneProps[j].PropertyType.IsValueType || oneProps[j].PropertyType.Name.StartsWith("String"))
                {
                    if (twoProps[j].PropertyType.IsValueType || twoProps[j].PropertyType.Name.StartsWith("String"))
                    {
                        if (oneItem.Equals(twoItem))
                        {
                            if (value1 == null)
                            {
                                if (value2 == null)
                                {
                                    continue;
                                }
                                else
                                {
                                    b = false;
                                    break;
                                }
                            }
                            else
                            {
                                if (value2 == null)
                                {
                                    b = false;
                                    break;
                                }
                                else
                                {
                                    if (value1.Equals(value2))
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        b = false;
                                        break;
                                    }

                                }
                            }
                        }
                        else
                        {
                            b = false;
                            break;
                        }
                    }
                }
                bool res = CompareType<object>(value1, value2);

                if (!res)
                {
                    b = res;
                    break;
                }
            }
            return b;
        }

        private void ExecSave(object o)
        {
            var saveList = new List<TuGuestByRoom>();
            saveList = GetAlterGuestInfo();//获取已修改的客人信息
            var hasRoomState = new List<string>();
            // Only the changed guests are sent. On failure an error is shown and the window stays
            // open with the edits kept.
            bool b = UserConnect.SaveGuestByBatch(saveList.ToArray());
            if (!b)//插入失败
            {
                Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = Common.Constants.ERROR0 });
                return;
            }
            else
            {
                // Room states are refreshed only for the rooms of guests that were saved.
                hasRoomState = saveList.Select(cc => cc._roomcode).ToList();
                Common.MessageEx.RefreshRoomStateEx(hasRoomState);
                Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = Common.Constants.SUCCESS });
                // The timer is stopped before the close message is sent, so no card read lands
                // after the window is gone.
                StopTimerBeforeClosed();
                Messenger.Default.Send<string, View.BatchAlterGuestInfo>("CloseBatchAlterGuestInfo");
            }
        }

        private void ExecAlter(object o)
        {
            // Card polling pauses while the detail dialog is open, so a read cannot overwrite the
            // guest being edited there.
            StopTimerBeforeClosed();
            // The dialog receives an empty RoomMaxStateModel, not the room state given to Init.
            var win = new View.MoreGuestInfo(SelectedGuest.TuGuestRoom._tuguest, new Model.RoomMaxStateModel());
            win.Owner = Application.Current.MainWindow;
            win.ShowDialog();
            MoreGuestInfoViewModel data = win.DataContext as MoreGuestInfoViewModel;
            // Sex and nation are taken from the dialog's selections, and SexModel is re-matched so
            // the row shows the new value.
            if (win.issave)
            {
                SelectedGuest.TuGuestRoom._tuguest = data.EditTuGuest;
                SelectedGuest.TuGuestRoom._tuguest._sex = (short)data.SexModel.Id;
                SelectedGuest.SexModel = SelectedGuest.SexList.Where(cc => cc.Id == data.SexModel.Id).FirstOrDefault();//设置性别
                SelectedGuest.TuGuestRoom._tuguest._nation = data.SelectedNation.NationId;
            }
            // A fresh timer replaces the one disposed above.
            GenerateTimer();
        }

        private bool CanExecAlter(object o)
        {
            return true;
        }

        /// <summary>
        /// 选择性别
        /// </summary>
        public void ExecSelectedSex()
        {
            // Called from the view when the sex selection changes; it copies the chosen id into
            // the guest entity.
            if (SelectedGuest.TuGuestRoom._tuguest != null)
            {
                SelectedGuest.TuGuestRoom._tuguest._sex = (short)SelectedGuest.SexModel.Id;
            }
        }
        #endregion

        #region 属性
        public TuGuestByRoom GuestRoom
        {
            get { return _guestRoom ?? (_guestRoom = new TuGuestByRoom()); }
            set
            {
                _guestRoom = value;
                RaisePropertyChanged("GuestRoom");
            }
        }

        /// <summary>
        /// 当前行
        /// </summary>
        public TuGuestRoomInfo SelectedGuest
        {
            // Lazily creates an empty row, so a read before Init still returns an object.
            get { return _selectedGuest ?? (_selectedGuest = new TuGuestRoomInfo()); }
            set
            {
                _selectedGuest = value;
                RaisePropertyChanged("SelectedGuest");
            }
        }
        /// <summary>
        /// 下订单客人信息
        /// </summary>
        public ObservableCollection<TuGuestRoomInfo> SelectedGuestList
        {
            get { return _selectedGuestList; }
            set
            {
                _selectedGuestList = value;
                RaisePropertyChanged("SelectedGuestList");
            }
        }
        /// <summary>
        /// 修改的客人列表
        /// </summary>
        public ObservableCollection<TuGuestRoomInfo> AlterGuestList
        {
            get { return _alterGuestList ?? (_alterGuestList = new ObservableCollection<TuGuestRoomInfo>()); }
            set
            {
                _alterGuestList = value;
                RaisePropertyChanged("AlterGuestList");
            }
        }
        #endregion

        #region 私有方法  读身份证 自动读取信息
        /// <summary>
        /// 开启计数器
        /// </summary>
        private void GenerateTimer()
        {
            // The interval is the configured number of seconds times 1000; for example "5" gives
            // 5000 ms, and an empty setting gives 3000 ms.
            _idReaderTimer = new Timer();
            //读卡间隔时间
            int time = string.IsNullOrEmpty(Common.LocalConfigProperties.GetLocalSettingTime().Trim()) ? 3000 : (int.Parse(Common.LocalConfigProperties.GetLocalSettingTime().Trim()) * 1000);
            _idReaderTimer.Interval = time;
            _idReaderTimer.Elapsed += new ElapsedEventHandler(idTimer_Elapsed);
            _idReaderTimer.Start();

        }

        /// <summary>
        /// Runs on a timer thread, not on the UI thread.
        /// </summary>
        private void idTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (inTimer == 0)
                {
                    inTimer = 1;

                    string mistr = null;
                    //检查路径
                    var existMsg = Common.InterfaceFile.ID.IdInterface.FileExists();
                    if (!existMsg)
                    {
                        // The message and the timer stop run on the UI dispatcher, and polling
                        // ends until GenerateTimer runs again.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = Common.Constants.IDFileNotExists });
                            StopTimerBeforeClosed();
                            return;
                        }));
                    }
                    else
                    {
                        var msg = Common.InterfaceFile.ID.IdInterface.ReadCard(ref mistr);
                        // A read counts as a card only when a certificate number came back;
                        // otherwise this tick changes nothing.
                        if (msg._cert_no != null)
                        {
                            SelectedGuest.TuGuestRoom._tuguest._cert_no = msg._cert_no;
                            SelectedGuest.TuGuestRoom._tuguest._cert_type = "0";
                            SelectedGuest.TuGuestRoom._tuguest._name = msg._name;
                            // Any reader sex other than 1 is stored as 2.
                            SelectedGuest.TuGuestRoom._tuguest._sex = msg._sex == 1 ? msg._sex : (short)2;
                            SelectedGuest.TuGuestRoom._tuguest._birthday = msg._birthday;
                            SelectedGuest.TuGuestRoom._tuguest._address = msg._address;
                            SelectedGuest.TuGuestRoom._tuguest._photo = msg._photo;
                            SelectedGuest.TuGuestRoom._tuguest._nation = msg._nation;
                      
                            SelectedGuest.SexModel = SelectedGuest.SexList.Where(cc => cc.Id == SelectedGuest.TuGuestRoom._tuguest._sex).FirstOrDefault();//设置性别

                            // Asks the view to move to another row, so the next card fills the
                            // next guest.
                            Messenger.Default.Send<string, View.BatchAlterGuestInfo>("AutoChangeRow");
                        }
                    }
                    inTimer = 0;
                }
            }
            catch (Exception ex)
            {
                // The flag is reset here too, so one failed read does not block later ticks; the
                // error is only logged.
                inTimer = 0;
                ILog ilog = LogManager.GetLogger(typeof(MoreGuestInfoViewModel));
                ilog.Error(ex.Message);
            }
           
        }

        public void StopTimerBeforeClosed()
        {
            // Only a running timer is stopped and disposed, so repeated calls are harmless.
            if (_idReaderTimer != null && _idReaderTimer.Enabled)
            {
                _idReaderTimer.Stop();
                _idReaderTimer.Enabled = false;
                _idReaderTimer.Dispose();
            }
        }
        #endregion
    }
}
