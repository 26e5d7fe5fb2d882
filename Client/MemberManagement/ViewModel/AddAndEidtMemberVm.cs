/*
 * Backs the add/edit member form. It holds one MemberAndGuest pair and recomputes IsOk when the
 * card number, guest name or certificate number changes. It saves the pair to the server through
 * UserConnect. When the local settings name an ID reader type, a timer polls that reader every
 * five seconds and loads a newly read guest into the form, sending messages back through the UI
 * dispatcher. Member cards are read and written through McardInterface, and a check-in log entry
 * is saved after a card is written. AddMember and UpdateMember both run CheckData first, which
 * validates the form and also fills derived member and guest fields before saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Common.ViewModelBase;
using Model.UserModels;
using System.ComponentModel;
using Model.HotelService;
using System.Timers;
using Common.InterfaceFile.Mcard;
using log4net;
using Common.InterfaceFile.ID;
using Model.UserService;
using Common;
using Common.Event;
using Model.ServiceConnect;
using PrintDocument;
using Common.Utils;

namespace MemberManagement.ViewModel
{
    public class AddAndEidtMemberVm : BaseViewModel
    {

        //公用变量
        private bool _isOk;
        //读客户卡用变量
        private Timer ReaderTimer;
        /// <summary>
        /// Holds the latest ID reader result; it is overwritten on every tick, even when it is not
        /// loaded into the form.
        /// </summary>
        public TUGuest tempGuest;
        //验证用变量
        private List<string> ValidatedProperties = new List<string> { "_card_no", "_name", "_cert_no", "_password" };
        /// <summary>
        /// Shared slot for both GetValidationError overloads; each call resets it to null before
        /// filling it, so its value only matters within that call.
        /// </summary>
        private string error;
        /// <summary>
        /// Set to true by the two-argument GetValidationError once a non-blank password is seen,
        /// and never cleared in this class. Until then the one-argument overload reports the
        /// password as missing, so IsValid and IsOk stay false.
        /// </summary>
        private bool _isPwd;

        /// <summary>
        /// 汉字拼音转换组件
        /// </summary>
        private readonly GetPingyin _getPingyin = new GetPingyin();


        private MemberAndGuest _memberAndGuest;
        /// <summary>
        /// Created on first read if nothing was assigned. Only the setter attaches the TuGuest and
        /// TuMember change handlers, so IsOk is recomputed on edits only for a pair assigned
        /// through this property.
        /// </summary>
        public MemberAndGuest MemberAndGuest
        {
            get
            {
                if (_memberAndGuest == null)
                {
                    _memberAndGuest = new MemberAndGuest();
                }

                return _memberAndGuest;
            }
            set
            {
                _memberAndGuest = value;
                RaisePropertyChanged("MemberAndGuest");
                // Subscribing after the assignment ties the handlers to the newly assigned pair
                // rather than to the previous one.
                MemberAndGuest.TuGuest.PropertyChanged += TuGuest_PropertyChanged;
                MemberAndGuest.TuMember.PropertyChanged += TuMember_PropertyChanged;
            }

        }

        /// <summary>
        /// Holds the last IsValid result; it is refreshed only from the two PropertyChanged
        /// handlers, not computed when read.
        /// </summary>
        public bool IsOk
        {
            get
            {
                return _isOk;
            }
            set
            {
                _isOk = value;
                RaisePropertyChanged("IsOk");
            }
        }

        /// <summary>
        /// 读所有控件是否验证通过
        /// </summary>
        public bool IsValid
        {
            // Returns false as soon as any listed property yields an error. The form is valid only
            // when card number, guest name and certificate number are non-blank and _isPwd has
            // been set.
            get
            {
                foreach (var property in ValidatedProperties)
                {
                    if (GetValidationError(property) != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// 会员功能的构造函数
        /// </summary>
        public AddAndEidtMemberVm()
        {
            // The ID reader timer is created only when the local settings name a reader type; with
            // a blank setting nothing is polled and StopTimerBeforeClosed does nothing.
            string dllName = LocalConfigProperties.GetLocalSettingIdReaderType();
            if (!string.IsNullOrWhiteSpace(dllName))
            {
                GenerateTimer();
            }
        }
        /// <summary>
        /// The value from ReadCard is stored in TuMember._card_no before the status text is
        /// checked, so it stays in place even when the read fails.
        /// </summary>
        public void ReadMemberCard()
        {
            string result = null;
            var isFileExists = McardInterface.FileExists();
            if (!isFileExists)
            {
                // Messages are shown through the dispatcher so the method can run off the UI
                // thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.MemberFileNotExists });
                }));
                return;
            }

            MemberAndGuest.TuMember._card_no = McardInterface.ReadCard(out result);
            // Any status text other than "Success" is shown to the user as the error message
            // itself.
            if (!result.Equals("Success"))
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = result });
                }));

                return;
            }
        }

        /// <summary>
        /// Writes cardno to a member card. An isissue of 0 logs a newly made card and any other
        /// value logs a reissued card, each with its own business type code under the Y7 group.
        /// Returns true only after the write reports "Success" and the log is saved.
        /// </summary>
        public bool MakeMemberCard(string cardno, int isissue)
        {
            string result = null;
            var isFileExists = McardInterface.FileExists();
            if (!isFileExists)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.MemberFileNotExists });
                }));
                return false;
            }

            McardInterface.MakeCard(ref result, cardno);
            if (!result.Equals("Success"))
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = result });
                }));
                return false;
            }
            else
            {
                // The log records the current user's IP and name, plus a detail text with the card
                // number and current time; it is saved only after a successful write.
                TUCheckInLog thucherklog = new TUCheckInLog();
                if (isissue == 0)
                {
                    thucherklog._ip = User.GetUser()._ip;
                    thucherklog._name = User.GetUser()._name;
                    thucherklog._business_type = "Y7-0";
                    thucherklog._business_detail = "会员日志(制会员卡成功:/卡号:" + cardno + "/操作时间：" + DateTime.Now + ")";
                    thucherklog._bigbusiness_type = "Y7";
                    thucherklog._create_time = DateTime.Now;
                    UserConnect.SaveUCheckInLog(thucherklog);
                }
                else
                {
                    thucherklog._ip = User.GetUser()._ip;
                    thucherklog._name = User.GetUser()._name;
                    thucherklog._business_type = "Y7-1";
                    thucherklog._business_detail = "会员日志(补会员卡成功:/卡号:" + cardno + "/操作时间：" + DateTime.Now + ")";
                    thucherklog._bigbusiness_type = "Y7";
                    thucherklog._create_time = DateTime.Now;
                    UserConnect.SaveUCheckInLog(thucherklog);
                }
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                return true;
            }
        }

        #region 定时器控制：读客人有效身份证

        /// <summary>
        /// 生成定时器
        /// </summary>
        private void GenerateTimer()
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
            // OnTimedEvent sends its messages through the dispatcher. The 5000 ms interval polls
            // the reader every five seconds until the timer is stopped.
            ReaderTimer = new Timer();
            ReaderTimer.Interval = 5000;
            ReaderTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            ReaderTimer.Start();
        }

        /// <summary>
        /// 定时器执行事件控制
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            try
            {
                string result = null;
                // If the ID reader's file is missing, the message is shown once and the timer is
                // stopped, so the check does not repeat every five seconds.
                var isFileExists = IdInterface.FileExists();
                if (!isFileExists)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.IDFileNotExists });
                    }));
                    StopTimerBeforeClosed();
                    return;
                }
                tempGuest = IdInterface.ReadCard(ref result);
                //验证重复读取
                if (tempGuest._cert_no != null && tempGuest._name != MemberAndGuest.TuGuest._name && tempGuest._cert_no != MemberAndGuest.TuGuest._cert_no)
                {
                    MemberAndGuest.TuGuest = tempGuest;

                    // A read sex of 0 is changed to 2 before the SexList entry with the matching
                    // Id is selected.
                    if (tempGuest._sex == 0)
                    {
                        tempGuest._sex = 2;
                    }
                    MemberAndGuest.SexModel = this.MemberAndGuest.SexList.Find(x => x.Id == MemberAndGuest.TuGuest._sex);
                }
            }
            catch (Exception ex)
            {
                // Any exception in a tick, including a failed read, is logged with its message
                // only and swallowed, so the timer keeps running.
                log4net.ILog log = log4net.LogManager.GetLogger(typeof(AddAndEidtMemberVm));
                log.Error(ex.Message);
            }
        }


        /// <summary>
        /// 窗体关闭前，停止定时器
        /// </summary>
        public void StopTimerBeforeClosed()
        {
            // Does nothing when no timer was created or it is already stopped. A disposed timer is
            // not restarted; only the constructor creates one.
            if (ReaderTimer != null && ReaderTimer.Enabled)
            {
                ReaderTimer.Stop();
                ReaderTimer.Enabled = false;
                ReaderTimer.Dispose();
            }
        }

        #endregion

        #region 公用事件方法

        /// <summary>
        /// 会员卡输入触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TuMember_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only card number changes recompute IsOk; other member fields are ignored.
            if (e.PropertyName.Equals("_card_no"))
            {
                this.IsOk = this.IsValid;
            }
        }

        /// <summary>
        /// 客户信息输入触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TuGuest_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Name and certificate number are the guest fields IsValid checks, so only they
            // trigger a recompute.
            if (e.PropertyName.Equals("_name") || e.PropertyName.Equals("_cert_no"))
            {
                this.IsOk = this.IsValid;
            }
        }
        #endregion

        #region 会员卡操作

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public bool AddMember(string pwd)
        {
            // CheckData runs first because it both rejects blank required fields and fills sex,
            // member type, salesman and name spelling; nothing is sent to the server if it fails.
            try
            {
                if (!CheckData(pwd))
                {
                    return false;
                }
                MemberAndGuest.TuMember._password = pwd;
                //会员名称取自客户姓名
                MemberAndGuest.TuMember._name = MemberAndGuest.TuGuest._name;
                // Guest mobile is taken from the member phone so both records carry the same
                // number; UpdateMember does the same.
                MemberAndGuest.TuGuest._mobile = MemberAndGuest.TuMember._tel;
                MemberAndGuest.TuMember.creater = User.GetUser()._user_id;
                long ln = UserConnect.SaveUMemberAndUGuest(MemberAndGuest.TuMember, MemberAndGuest.TuGuest);
                // The save returns the new record id, and any value of -1 or below counts as
                // failure. For example, 0 counts as success and is printed with data id "0".
                if (ln > -1)
                {
                    // The VIP registration print data is requested by card number and hotel code,
                    // then given the saved id as its only DataID entry.
                    var print = new PrintDataServiceClient();
                    var request = print.GetVIPRegistrationDataSource(MemberAndGuest.TuMember._card_no, User.GetUser()._hotel_code);
                    request.DataID = new List<string>() { ln.ToString() }.ToArray();
                    CommonPrintNew.Print(request);
                    return true;
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from printing after the save, is shown as a message
                // and reported as false.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
                return false;
            }
        }


        /// <summary>
        /// 更新会员信息
        /// </summary>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public bool UpdateMember(string pwd)
        {
            try
            {
                // Unlike AddMember, the update does not store pwd or copy the guest name to the
                // member; pwd only has to be non-blank for CheckData to pass.
                if (!CheckData(pwd))
                {
                    return false;
                }
                MemberAndGuest.TuGuest._mobile = MemberAndGuest.TuMember._tel;
                string result = UserConnect.UpdateUMemberAndUGuest(MemberAndGuest.TuMember, MemberAndGuest.TuGuest);
                // The server returns a status string; only a value equal to Constants.SUCCESS
                // counts as success, and anything else is shown as the error.
                if (result.Equals(Constants.SUCCESS))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                    return true;
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = result });
                    return false;
                }
            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
                return false;
            }
        }
        #endregion

        #region 验证相关

        /// <summary>
        /// 保存校验
        /// </summary>
        private bool CheckData(string pwd)
        {
           
            // Checks run in the order guest name, certificate number, card number, password, then
            // member type. They stop at the first failure and show one message.
            if (string.IsNullOrWhiteSpace(MemberAndGuest.TuGuest._name))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.GUESTNAMENOTNULL });
                return false;
            }
            if (string.IsNullOrWhiteSpace(MemberAndGuest.TuGuest._cert_no))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.GUESTCERTIDNOTNULL });
                return false;
            }
            if (string.IsNullOrWhiteSpace(MemberAndGuest.TuMember._card_no))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.CARDNONOTNULL });
                return false;
            }
            if (string.IsNullOrWhiteSpace(pwd))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.PWDNOTNULL });
                return false;
            }
            // A negative sex Id stores 0; otherwise the Id is converted to a short, and an Id
            // outside the short range throws, which both callers catch and show.
            if (MemberAndGuest.SexModel.Id < 0)
            {
                MemberAndGuest.TuGuest._sex = 0;
            }
            else
            {
                MemberAndGuest.TuGuest._sex = Convert.ToInt16(MemberAndGuest.SexModel.Id);
            }

            // Sex has already been written above, so a failed member type check still leaves
            // TuGuest._sex updated.
            if (!string.IsNullOrWhiteSpace(MemberAndGuest.TuMemberType._type_code))
            {
                MemberAndGuest.TuMember._member_type = MemberAndGuest.TuMemberType._type_code;
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.MEMBERTYPENOTNULL });

                return false;
            }

            // A missing salesman is stored as an empty string rather than left as it was.
            if (!string.IsNullOrWhiteSpace(MemberAndGuest.ThUser._user_id))
            {
                MemberAndGuest.TuMember._salesman = MemberAndGuest.ThUser._user_id;
            }
            else
            {
                MemberAndGuest.TuMember._salesman = "";
            }
            // The spelling is regenerated from the guest name on every save, so it follows name
            // edits.
            MemberAndGuest.TuGuest._spell = _getPingyin.Convert(MemberAndGuest.TuGuest._name, false);
            return true;
        }
        /// <summary>
        /// 验证字符串
        /// </summary>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public bool ValidatePsd(string pwd)
        {
            // Uses the overload that sets _isPwd. That happens on the first property checked, so
            // one call with a non-blank pwd enables the password check in IsValid even when this
            // returns false. IsOk is not refreshed here.
            foreach (var property in ValidatedProperties)
            {
                if (GetValidationError(property, pwd) != null)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 验证不为空
        /// </summary>
        private string GetValidationError(string propertyName)
        {
            // This overload has no password text, so the _password case relies only on _isPwd.
            error = null;
            switch (propertyName)
            {
                case "_card_no":
                    error = Validate(MemberAndGuest.TuMember._card_no);
                    break;

                case "_cert_no":
                    error = Validate(MemberAndGuest.TuGuest._cert_no);
                    break;

                case "_name":
                    error = Validate(MemberAndGuest.TuGuest._name);
                    break;
                case "_password":
                    if (!_isPwd)
                    {
                        error = "字段不能为空";
                    }
                    break;
            }
            return error;
        }
        /// <summary>
        /// 验证不为空和密码
        /// </summary>
        private string GetValidationError(string propertyName, string pwd)
        {
            // The _password case adds no error here; the password is checked after the switch and
            // can only turn _isPwd on, never off.
            error = null;
            switch (propertyName)
            {
                case "_card_no":
                    error = Validate(MemberAndGuest.TuMember._card_no);
                    break;
                case "_password":
                    break;
                case "_cert_no":
                    error = Validate(MemberAndGuest.TuGuest._cert_no);
                    break;

                case "_name":
                    error = Validate(MemberAndGuest.TuGuest._name);
                    break;
            }
            // Validate returns null for non-blank text, so "abc" sets _isPwd while "   " leaves it
            // unchanged.
            if (string.IsNullOrEmpty(Validate(pwd)))
            {
                _isPwd = true;
            }
            return error;
        }
        #region Helper

        /// <summary>
        /// Returns the empty-field message for null, empty or whitespace-only text, and null
        /// otherwise.
        /// </summary>
        private string Validate(string pro)
        {
            if (IsStringMissing(pro))
            {
                return "字段不能为空";
            }
            return null;
        }
        /// <summary>
        /// 整数校验
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private string ValidateNum(string num)
        {
            // Treats "0" and empty text as missing.
            if (num.Equals("0") || string.IsNullOrEmpty(num))
            {
                return "字段不能为空";
            }
            return null;
        }
        private static bool IsStringMissing(string value)
        {
            // Trimming makes whitespace-only text count as missing; for example "   " trims to
            // empty.
            return string.IsNullOrEmpty(value) || value.Trim() == string.Empty;
        }
        #endregion
        #endregion
    }
}
