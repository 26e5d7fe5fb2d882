/*
 * Backs the dialog that adds or subtracts points for one member. The caller passes the
 * MemberAndGuest, the bound flags pick the direction and Points holds the amount. Confirm
 * validates the amount, saves it through UserConnect and, on success, sends "Close" to
 * AddOrMinusPoints recipients through the MVVM Light messenger. Cancel sends the same message
 * without saving.
 */
using Common.Command;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using MemberManagement.ChildWindow;
using Model.ServiceConnect;
using Model.UserModels;
using System;
using System.Windows.Input;

namespace MemberManagement.ViewModel
{
    public class AddOrMinusPointsVM : BaseViewModel
    {

        private RelayCommand _ConfirmCommand;
        private RelayCommand _CancleCommand;

        MemberAndGuest _memAndGuest;
        /// <summary>
        /// Add is the default direction. The two flags are separate fields, and only IsCheckedAdd
        /// is sent to the server.
        /// </summary>
        bool isCheckedAdd = true;
        bool isCheckedMinus;
        int points;
        public AddOrMinusPointsVM(MemberAndGuest memberAndGuest)
        {
            MemAndGuest = memberAndGuest;

        }
        public ICommand ConfirmCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                return _ConfirmCommand ?? (_ConfirmCommand = new RelayCommand(param =>
                {
                    _ConfirmCom();
                }));
            }

        }
        private void _ConfirmCom()
        {
            // Zero and negative amounts are rejected in either direction.
            if (Points<=0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "增减积分数必须大于0" });
                return;
            }
            // A subtraction may not exceed _remain_point; for example, with 50 remaining,
            // subtracting 80 is refused while adding 80 is allowed.
            if (Points>MemAndGuest.TuMember._remain_point&&IsCheckedMinus)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "减少积分数不允许大于剩余积分数" });
                return;
            }
            // IsCheckedAdd is passed as the direction flag, and the dialog closes only when the
            // save returns true.
            bool bl = SaveAddOrMinusPoints(MemAndGuest, Points,IsCheckedAdd);
            if (bl)
            {
                Messenger.Default.Send<string, AddOrMinusPoints>("Close");
                
            }
        }



        private bool SaveAddOrMinusPoints(MemberAndGuest memberAndGuest,int point,bool flag)
        {
            bool result = false;
            try
            {
                // Exceptions are shown to the user and leave result false, so a failed save keeps
                // the dialog open.
                result=UserConnect.SaveAddOrMinusPoints(memberAndGuest.TuMember, point, flag);
            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
            }
            return result;

        }



        public ICommand CancleCommand
        {
            get
            {
                return _CancleCommand ?? (_CancleCommand = new RelayCommand(param =>
                {
                    _CancleCom();
                }));
            }

        }
        private void _CancleCom()
        {
            Messenger.Default.Send<string, AddOrMinusPoints>("Close");
        }
        /// <summary>
        /// If the constructor received null, an empty pair is created on first read.
        /// </summary>
        public MemberAndGuest MemAndGuest
        {
            get
            {
                if (_memAndGuest == null)
                {
                    _memAndGuest = new MemberAndGuest();
                }

                return _memAndGuest;
            }
            set
            {
                _memAndGuest = value;
                RaisePropertyChanged("MemAndGuest");
            }
        }
        public bool IsCheckedAdd
        {
            get
            {
                return isCheckedAdd;
            }
            set
            {
                isCheckedAdd = value;
                RaisePropertyChanged("IsCheckedAdd");
            }
        }

        public bool IsCheckedMinus
        {
            get
            {
                return isCheckedMinus;
            }
            set
            {
                isCheckedMinus = value;
                RaisePropertyChanged("IsCheckedMinus");
            }
        }


        public int Points
        {
            get
            {
                return points;
            }
            set
            {
                points = value;
                RaisePropertyChanged("Points");
            }
        }
    }
}
