/*
 * Code-behind for the member add/edit dialog. Init must run first: it creates the view model,
 * fills the sex, member-type and salesman lists and the date defaults on the passed
 * MemberAndGuest, and locks fields. Button_Click then either adds a member, optionally writing a
 * card through the configured reader, or updates one, logging a promotion when the card type text
 * changed. The password box is read and written here because its value does not travel through
 * DataContext. _isRef records whether the last save succeeded, and F1 or a click on the helpBtn
 * image opens the help topic.
 */
namespace MemberManagement.ChildWindow
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using Common;
    using Common.Event;

    using MemberManagement.ViewModel;

    using Model.HotelService;
    using Model.MemberService;
    using Model.ServiceConnect;
    using Model.UserModels;
    using Model.UserService;
    using TUMember = Model.UserService.TUMember;
    using THUser = Model.HotelService.THUser;

    using Telerik.Windows.Controls;
    using System.Windows.Forms;
    using Keyboard = System.Windows.Input.Keyboard;
    using Key = System.Windows.Input.Key;

    #endregion

    /// <summary>
    ///     会员编辑界面
    /// </summary>
    public partial class AddAndEidtMember
    {
        /// <summary>
        /// Created fresh in each Init call and set as DataContext; every handler below calls into
        /// it, so they assume Init has already run.
        /// </summary>
        private AddAndEidtMemberVm _addAndEidtMemberVm;

        /// <summary>
        /// Set in Init; it picks the AddMember or UpdateMember path in Button_Click and decides
        /// whether the card number and password stay editable.
        /// </summary>
        private bool _isAdd;

        private string _isGuestConvert;

        /// <summary>
        /// Set to 0 when the saved member's _isissue is null, otherwise 1; a card is written only
        /// while it is 0.
        /// </summary>
        private int isissue;


        /// <summary>
        ///     窗口是否关闭
        /// </summary>
        public bool _isRef= false;

        /// <summary>
        ///     读卡的DLL 名称
        /// </summary>
        private readonly string dllName = LocalConfigProperties.GetLocalSettingMemberReaderType();

        /// <summary>
        ///     构造函数
        /// </summary>
        public AddAndEidtMember()
        {
            InitializeComponent();
            // Clicks anywhere on the window go through a hit test, so a click on the helpBtn image
            // opens help.
            this.MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            this.KeyDown += new System.Windows.Input.KeyEventHandler(this.Window_KeyDown);
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Checks the live keyboard state rather than e.Key, so any key press while F1 is held
            // also opens help.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }

        private void RadWindow_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var mousePoint = e.GetPosition(sender as System.Windows.UIElement);

            // Finds the visual under the click point; only an Image named helpBtn triggers help.
            System.Windows.Media.VisualTreeHelper.HitTest(
                this,
                null,
                func =>
                {
                    if (func.VisualHit is System.Windows.Controls.Image)
                    {
                        var img = func.VisualHit as System.Windows.Controls.Image;
                        if (img.Name == "helpBtn")
                        {
                            HelpAction();
                        }
                    }

                    // Stop ends the test at the first (topmost) visual, so an image covered by
                    // another element does not count.
                    return System.Windows.Media.HitTestResultBehavior.Stop;
                },
                new System.Windows.Media.PointHitTestParameters(mousePoint));
        }

        private void HelpAction()
        {
            var cur = AppDomain.CurrentDomain.BaseDirectory;
            // Opens the compiled help file from the application folder at the member-edit topic
            // anchor.
            Help.ShowHelp(null, cur + "金天鹅帮助手册.chm", HelpNavigator.Topic, "会员.html#7.6.1.1");
        }

        /// <summary>
        ///     初始化界面VM
        /// </summary>
        /// <param name="memberAndGuest">
        /// 数据模型
        /// </param>
        /// <param name="isAdd">
        /// 是否增加
        /// </param>
        /// <param name="isGuestConvert">
        /// 是否将消费会员转换
        /// </param>
        public void Init(MemberAndGuest memberAndGuest, bool isAdd, string isGuestConvert)
        {
            this._isAdd = isAdd;
            this._isGuestConvert = isGuestConvert;
            this._addAndEidtMemberVm = new AddAndEidtMemberVm();
            this.DataContext = this._addAndEidtMemberVm;
            // Ids 1 and 2 are what TuGuest._sex is matched against; the list is rebuilt on every
            // Init.
            var sexList = new List<SexModel>
                              {
                                  new SexModel { Id = 1, Sex = Constants.XBN }, 
                                  new SexModel { Id = 2, Sex = Constants.XBV }
                              };
            memberAndGuest.SexList = sexList;
            // A guest with no sex value or a negative one falls back to the first entry (Id 1); a
            // value with no matching Id leaves SexModel null from Find.
            if (memberAndGuest.TuGuest._sex >= 0 && memberAndGuest.TuGuest._sex != null)
            {
                memberAndGuest.SexModel = memberAndGuest.SexList.Find(x => x.Id == memberAndGuest.TuGuest._sex);
            }
            else
            {
                memberAndGuest.SexModel = sexList[0];
            }

            // An empty filter object loads every member type.
            memberAndGuest.MemberTypeObc = UserConnect.SearchUMemberType(new TUMemberType());
            if (memberAndGuest.MemberTypeObc.Any())
            {
                // Only the first type whose _system_default is "0" is removed from MemberTypeObc;
                // any others with the same flag stay.
                var memberTypeModel = memberAndGuest.MemberTypeObc.FirstOrDefault(x => x._system_default == "0");

                if (memberTypeModel != null)
                {
                    memberAndGuest.MemberTypeObc.Remove(memberTypeModel);
                }

                // A member without a type gets the first remaining type; an existing one is
                // matched by _type_code, giving null if no type matches.
                if (string.IsNullOrWhiteSpace(memberAndGuest.TuMember._member_type))
                {
                    memberAndGuest.TuMemberType = memberAndGuest.MemberTypeObc[0];
                }
                else
                {
                    memberAndGuest.TuMemberType =
                        memberAndGuest.MemberTypeObc.FirstOrDefault(x => x._type_code == memberAndGuest.TuMember._member_type);
                }
            }

            // Loads the salesmen of the logged-in user's hotel; the member's current salesman is
            // preselected by _user_id only when one is recorded.
            memberAndGuest.ThUserObc = Model.WareHouseConnect.SearchHUser(
                new THUser { _salesman = 1, _hotel_code = User.GetUser()._hotel_code });
            if (memberAndGuest.ThUserObc.Any()
                && !string.IsNullOrWhiteSpace(memberAndGuest.TuMember._salesman))
            {
                memberAndGuest.ThUser =
                    memberAndGuest.ThUserObc.FirstOrDefault(x => x._user_id == memberAndGuest.TuMember._salesman);
            }

            // A missing grant date takes the time from HotelConnect.GetDateTime, while a missing
            // expiry is 20 years after the local clock, so the two come from different clocks.
            if (!memberAndGuest.TuMember._grant_date.HasValue)
            {
                memberAndGuest.TuMember._grant_date = HotelConnect.GetDateTime();
            }

            if (!memberAndGuest.TuMember._invalid_date.HasValue)
            {
                memberAndGuest.TuMember._invalid_date = DateTime.Now.AddYears(20);
            }

            // Assigned after all list and default changes, so the view model receives the
            // completed object.
            this._addAndEidtMemberVm.MemberAndGuest = memberAndGuest;
            // PasswordBox.Password cannot be bound, so the stored password is copied in by hand.
            this.PwdBoxTb.Password = memberAndGuest.TuMember._password;

            // Points, stored-value and balance fields are display-only in this dialog, both when
            // adding and when editing.
            this.LjjfTb.IsEnabled = false;
            this.YdjfBoxTb.IsEnabled = false;
            this.KyjfBoxTb.IsEnabled = false;
            this.LjczTb.IsEnabled = false;
            this.ljzsBoxTb.IsEnabled = false;
            this.czzsTb.IsEnabled = false;
            this.KljxfTb.IsEnabled = false;
            this.KxlhTb.IsEnabled = false;
            this.YeTb.IsEnabled = false;
            this.KyyeTb.IsEnabled = false;
            this.DjjeTb.IsEnabled = false;
            if (!isAdd)
            {
                // When editing, the card number and password cannot be changed here; the card
                // number is later used to look the member up again.
                this.PwdBoxTb.IsEnabled = false;
                this.CardIdTb.IsEnabled = false;
            }
        }

        /// <summary>
        ///     保存事件
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //是否增加操作
            if (this._isAdd)
            {
                // The password is passed explicitly because it lives in the PasswordBox, not the
                // view model.
                var delegeteResult = this._addAndEidtMemberVm.AddMember(this.PwdBoxTb.Password);
                //保存是否成功
                if (delegeteResult)
                {
                    // Reloads the just-saved member by the card number typed in the dialog to read
                    // its issue flag.
                    var tumember =
                      UserConnect.SearchUMember(new TUMember { _card_no = this.CardIdTb.Text }).First();
                    isissue = tumember._isissue ==null ? 0 : 1;
                    this._isRef = true;
                    //验证是否制卡
                    if (this.ljfkcb.IsChecked == true && isissue ==0)
                    {
                        if (!string.IsNullOrEmpty(this.dllName))
                        {
                            var result = this._addAndEidtMemberVm.MakeMemberCard(this.CardIdTb.Text,isissue);
                            if (result)
                            {
                                // The issue flag is set and saved only after MakeMemberCard
                                // reports success.
                                tumember._isissue = 1 ;
                                UserConnect.UpdateUMember(tumember);
                            }
                        }
                    }
                    else
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                    }

                    this.Close();
                    return;
                }

                // A failed add keeps the dialog open so the operator can correct the input.
                this._isRef = false;
                return;
            }

            {
                // Edit path: the stored record is found by card number, which is locked when
                // editing, and its saved type name is compared with the type text shown.
                var maxIid =
                    UserConnect.SearchUMember(new TUMember { _card_no = this.CardIdTb.Text }).First();
                var typecode = maxIid._member_type;
                var typename =
                    UserConnect.SearchUMemberType(new TUMemberType { _type_code = typecode }).First()._type_name;
                // Example: if the stored type name differs from the CardTypeTb text, a log entry
                // with the old and new names, card number, time and operator name is saved before
                // UpdateMember runs, whatever its result.
                if (typename != this.CardTypeTb.Text)
                {
                    MemberConnect.SaveMPromotionlog(new TMPromotionLog()
                    {
                        _memberId = maxIid._id,
                        _hotel_code = maxIid._hotel_code,
                        _oldCardType = typename,
                        _cardNumber = maxIid._card_no,
                        _newCardType = this.CardTypeTb.Text,
                        _promotionTime = System.DateTime.Now,
                        _operator = User.GetUser()._name
                    });
                    var delegeteResult = this._addAndEidtMemberVm.UpdateMember(this.PwdBoxTb.Password);
                    if (delegeteResult)
                    {
                        this._isRef = true;
                        this.Close();
                    }
                    else
                    {
                        this._isRef = false;
                    }
                }
                else
                {
                    // Unchanged type: update only, no log entry.
                    var delegeteResult = this._addAndEidtMemberVm.UpdateMember(this.PwdBoxTb.Password);
                    if (delegeteResult)
                    {
                        this._isRef = true;
                        this.Close();
                    }
                    else
                    {
                        this._isRef = false;
                    }
                }
                

                
            }
           
        }

        /// <summary>
        ///     取消事件
        /// </summary>
        private void ButtonCanel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Cancel always reports no save.
            this._isRef = false;
            this.Close();
        }

        /// <summary>
        ///     密码框发生改变时执行
        /// </summary>
        private void PwdBoxTb_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Re-validated on every change, so IsOk always reflects the current password text.
            this._addAndEidtMemberVm.IsOk = this._addAndEidtMemberVm.ValidatePsd(this.PwdBoxTb.Password);
        }

        /// <summary>
        ///     读取会员信息
        /// </summary>
        private void RadButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Card reading is skipped when no reader type is configured locally.
            if (!string.IsNullOrEmpty(this.dllName))
            {
                this._addAndEidtMemberVm.ReadMemberCard();
            }
        }

        private void RadWindow_PreviewClosed(object sender, WindowPreviewClosedEventArgs e)
        {
            // Runs on every close path, including Close() after a save, so the view model's timer
            // is stopped before the window goes away.
            this._addAndEidtMemberVm.StopTimerBeforeClosed();
        }

        private  void PhoneTb_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Rejects any typed text containing a character other than a digit, '.' or '-'; for
            // example "5" passes and "a" is blocked.
            var reg = new Regex("[^0-9.-]+");
            e.Handled = reg.IsMatch(e.Text);
        }

    }
}
