/*
 * Code-behind for the member list screen. The constructor creates a MainMemberViewModel, sets it
 * as DataContext and may load the first page. Each row button reads its member from the button's
 * DataContext, re-fetches that member through UserConnect, usually checks its state and then opens
 * a modal dialog. When a dialog reports a change through _isRef, the handler either copies fields
 * from a fresh query into the bound row or reloads a page through Refresh. Every reload uses one
 * gate: in the linked hotel build, a user with a hotel code reloads only when hySearchType is "0";
 * in every other case the reload runs.
 */
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Control;
using Common.Event;
using Common.ShowWindow;
using MemberManagement.ChildWindow;
using MemberManagement.ViewModel;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Telerik.Windows.Controls;

namespace MemberManagement.View
{
    public partial class MainMember
    {
        /// <summary>
        /// View model created in the constructor and used directly by the import, point-adjustment
        /// and point-exchange handlers. It is the same object as DataContext unless DataContext is
        /// later replaced.
        /// </summary>
        private MainMemberViewModel _vm;
        /// <summary>
        /// Most handlers re-read this from DataContext before using it. The pager and key handlers
        /// fill it only when it is still null, so it stays null until one of those handlers runs.
        /// </summary>
        private MainMemberViewModel _mainMemberViewModel;
        /// <summary>
        /// This field initializer runs before the constructor body, so the system constant is
        /// queried once per screen instance. Its first value drives the reload gate: in the linked
        /// build, for a user with a hotel code, only "0" lets list reloads run.
        /// </summary>
        private string hySearchType = HotelConnect.LS_SearchHSysConstant(new THSysConstant{_code = Constants.HYEXACTCX}).FirstOrDefault()._first_value;

        /// <summary>
        /// The nested branches set visibility, the IsLink flag and whether the first load happens.
        /// Example: linked build, user with a hotel code and hySearchType "1" gives Visible and
        /// IsLink false but no Refresh call. Linked build with an empty hotel code gives Collapsed,
        /// IsLink true and a load at Constants.PageIndex. The non-linked build always gives
        /// Visible, IsLink false and a load.
        /// </summary>
        public MainMember()
        {
            InitializeComponent();
            _vm = new MainMemberViewModel();
            DataContext = _vm;
            // Visibility is first set to Collapsed and IsLink to true, then overridden once a
            // hotel code is present. A linked-build user without a hotel code therefore keeps the
            // collapsed state.
            if (HotelConnect.IsLinkHotelVesion())
            {
                _vm.IsVisibility = System.Windows.Visibility.Collapsed;
                _vm.IsLink = true;
                if (!string.IsNullOrEmpty(User.GetUser()._hotel_code))
                {
                    _vm.IsVisibility = System.Windows.Visibility.Visible;
                    _vm.IsLink = false;
                    if (hySearchType == "0")
                    {
                        _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                    }
                }
                else
                {
                    _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                }
            }
            else
            {
                _vm.IsVisibility = System.Windows.Visibility.Visible;
                _vm.IsLink = false;
                _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
            }

            // Buttons are disabled here only when the user's _isLink is 0 in the linked build; in
            // every other case both stay enabled. The add and toolbar recharge handlers still
            // check the same permission codes through VerifyAuthority when clicked.
            if (((User.GetUser()._isLink == 0)) && HotelConnect.IsLinkHotelVesion())
            {
                if (!User.VerifyRolePerm(Constants.TSQX0002))
                {
                    AddButton.IsEnabled = false;
                }
                if (!User.VerifyRolePerm(Constants.TSQX0017))
                {
                    RechargeButton.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// 积分兑现
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IntegralButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Points cash-out for the clicked row. The member is re-fetched by id with
            // SearchUMember so the state check uses the stored record rather than the grid row's
            // copy.
            var button = sender as RadButton;
            if (button == null)
            {
                return;
            }
            var row = button.DataContext as MemberAndGuest;
            if (row == null)
            {
                return;
            }

            var referTuMember = UserConnect.SearchUMember(new TUMember{_id = row.TuMember._id});
            if (!referTuMember.Any())
            {
                return;
            }

            // The test rejects null and every value other than 1. For example, a stored state of 2
            // or 3 shows ISVAILD and no dialog opens.
            if (referTuMember[0]._member_state == null || referTuMember[0]._member_state != 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs {Message = Constants.ISVAILD});
                return;
            }

            // The dialog receives the grid row itself, not the re-fetched record.
            var integrexChange = new IntegrexChange(row);
            integrexChange.ShowDialog();
            // _isRef is read only after ShowDialog returns. When it is set, only _remain_point is
            // copied back into the bound row, so the grid shows the new balance without a page
            // reload.
            if (integrexChange._isRef)
            {
                // The query is keyed by hotel code, archives number and id, all taken from the
                // bound row.
                var memberAndGuest = UserConnect.QueryUMemberAndGuest(new TUMember {_hotel_code = row.TuMember._hotel_code, _archives_no = row.TuMember._archives_no, _id = row.TuMember._id});

                if (!memberAndGuest.Any())
                {
                    return;
                }
                row.TuMember._remain_point = memberAndGuest[0].TuMember._remain_point;
            }
        }

        /// <summary>
        /// 编辑会员
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonEidt_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Authority is checked first, so a click without TSQX0002 makes no service call and
            // opens nothing.
            if (!User.VerifyAuthority(Constants.TSQX0002))
            {
                return;
            }
            var button = sender as RadButton;
            if (button == null)
            {
                return;
            }
            var row = button.DataContext as MemberAndGuest;
            if (row == null)
            {
                return;
            }
            var addAndEidtMember = new AddAndEidtMember();
            // The dialog is initialised with the freshly queried record, not the grid row. The
            // arguments false and "0" are passed as given; the add handler passes true in the same
            // position.
            var selectMemberList = UserConnect.QueryUMemberAndGuest(new TUMember { _hotel_code = row.TuMember._hotel_code, _archives_no = row.TuMember._archives_no, _id = row.TuMember._id});
            if (!selectMemberList.Any())
            {
                return;
            }

            // Same state rule as the other row actions: a null or non-1 state on the re-queried
            // record shows ISVAILD and stops before the dialog opens.
            if (selectMemberList[0].TuMember._member_state == null || selectMemberList[0].TuMember._member_state != 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ISVAILD });
                return;
            }

            addAndEidtMember.Init(selectMemberList[0],false,"0");
            addAndEidtMember.Owner = System.Windows.Application.Current.MainWindow;
            addAndEidtMember.ShowDialog();
            // Without a reported change the list is left as it is.
            if (!addAndEidtMember._isRef)
            {
                return;
            }
            // The view model is re-read from DataContext rather than taken from _vm before
            // reloading.
            _mainMemberViewModel = DataContext as MainMemberViewModel;
            if (_mainMemberViewModel != null)
            {
                if (HotelConnect.IsLinkHotelVesion())
                {
                    if (!string.IsNullOrEmpty(User.GetUser()._hotel_code))
                    {
                        if (hySearchType == "0")
                        {
                            // The reload uses the pager's current page, so the user stays on the
                            // same page after editing. The add and import handlers go back to
                            // Constants.PageIndex instead.
                            _mainMemberViewModel.Refresh(DataPager1.PageIndex, Constants.Pagesize);
                        }
                    }
                    else
                    {
                        _mainMemberViewModel.Refresh(DataPager1.PageIndex, Constants.Pagesize);
                    }
                }
                else
                {
                    _mainMemberViewModel.Refresh(DataPager1.PageIndex, Constants.Pagesize);
                }
            }
        }

        /// <summary>
        /// 会员换卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonChangeCard_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Card change. The member is re-queried by hotel code, archives number and id, and the
            // state check runs on that fresh record.
            var button = sender as RadButton;
            if (button == null)
            {
                return;
            }
            var row = button.DataContext as MemberAndGuest;
            if (row == null)
            {
                return;
            }

            var memberAndGuest = UserConnect.QueryUMemberAndGuest(new TUMember {_hotel_code = row.TuMember._hotel_code, _archives_no = row.TuMember._archives_no, _id = row.TuMember._id});

            if (!memberAndGuest.Any())
            {
                return;
            }
            if (memberAndGuest[0].TuMember._member_state == null || memberAndGuest[0].TuMember._member_state != 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ISVAILD });
                return;
            }

            var currentRow = memberAndGuest[0];
            var changCard = new ChangCard();
            // The dialog is initialised with the re-queried record, while the later update goes to
            // the bound grid row.
            changCard.Init(currentRow);
            changCard.Owner = System.Windows.Application.Current.MainWindow;
            changCard.ShowDialog();
            // After a reported change, a second query with the same three keys supplies the new
            // _card_no. Only that field is copied into the bound row.
            if (changCard._isRef)
            {
                var memberAndGuest1 =
                    UserConnect.QueryUMemberAndGuest(new TUMember
                        {
                            _hotel_code = row.TuMember._hotel_code,
                            _archives_no = row.TuMember._archives_no,
                            _id = row.TuMember._id
                        });
                if (!memberAndGuest1.Any())
                {
                    return;
                }
                row.TuMember._card_no = memberAndGuest1[0].TuMember._card_no;
            }
        }

        /// <summary>
        /// 会员补卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonReissueCard_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Card reissue. The dialog gets the freshly queried record. No authority or
            // member-state check runs before it, and nothing is refreshed or copied back after it
            // closes.
            var button = sender as RadButton;
            if (button == null)
            {
                return;
            }
            var row = button.DataContext as MemberAndGuest;
            if (row == null)
            {
                return;
            }
            var memberAndGuest = UserConnect.QueryUMemberAndGuest(new TUMember { _hotel_code = row.TuMember._hotel_code, _archives_no = row.TuMember._archives_no, _id = row.TuMember._id });
            if (!memberAndGuest.Any())
            {
                return;
            }
            var currentRow = memberAndGuest[0];

            var reissueCard = new ReissueCard();
            reissueCard.Init(currentRow);
            reissueCard.Owner = System.Windows.Application.Current.MainWindow;
            reissueCard.ShowDialog();
        }

        /// <summary>
        /// 会员密码修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonChangePassword_Onclick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Password change requires TSQX0022 and state 1 on the re-queried record. The dialog
            // works on that record, and the grid row is not updated afterwards.
            if (!User.VerifyAuthority(Constants.TSQX0022))
            {
                return;
            }
            var button = sender as RadButton;
            if (button == null)
            {
                return;
            }
            var row = button.DataContext as MemberAndGuest;
            if (row == null)
            {
                return;
            }
            var memberAndGuest = UserConnect.QueryUMemberAndGuest(new TUMember { _hotel_code = row.TuMember._hotel_code, _archives_no = row.TuMember._archives_no, _id = row.TuMember._id });
            if (!memberAndGuest.Any())
            {
                return;
            }
            if (memberAndGuest[0].TuMember._member_state == null || memberAndGuest[0].TuMember._member_state != 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ISVAILD });
                return;
            }

            var currentRow = memberAndGuest[0];
            var changePwdWindow = new ChangPassWord();
            changePwdWindow.Init(currentRow);
            changePwdWindow.Owner = System.Windows.Application.Current.MainWindow;
            changePwdWindow.ShowDialog();
        }

        /// <summary>
        /// 会员注销
        /// </summary>   
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveMemberButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Toggles a member between state 3 and state 1 after TSQX0003 authority and a
            // confirmation box. The state is changed on the record fetched by id, and that record
            // is what UpdateMemberStatus receives.
            if (!User.VerifyAuthority(Constants.TSQX0003))
            {
                return;
            }
            var button = sender as RadButton;
            if (button == null)
            {
                return;
            }
            var rowData = button.DataContext as MemberAndGuest;
            if (rowData == null)
            {
                return;
            }

            var memberList = UserConnect.SearchUMember(new TUMember {_id = rowData.TuMember._id});
            if (!memberList.Any())
            {
                return;
            }
            var row = memberList[0];
            if (row._member_state != 3)
            {
                // The fetched record's state is set before the confirmation box is shown. If the
                // user declines, nothing is sent and the grid row keeps its old state.
                row._member_state = 3;
                bool? resultMessage = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.SETZX);
                // A null result is treated the same as No.
                if (resultMessage == null || !(bool)resultMessage)
                {
                    return;
                }
                // The row's six enable flags are cleared right after confirmation, ahead of the
                // status update, so the row's action buttons turn off. The reactivation branch
                // sets the same six flags back to true.
                rowData.LoseButtonEnBle = false;
                rowData.ExchangeEnable = false;
                rowData.EditEnable = false;
                rowData.CardEnable = false;
                rowData.ChangPwdEnable = false;
                rowData.RechargeEnable = false;
                _mainMemberViewModel = DataContext as MainMemberViewModel;
                if (_mainMemberViewModel == null)
                {
                    return;
                }
                // The grid row's stored state changes only when UpdateMemberStatus returns true.
                if (_mainMemberViewModel.UpdateMemberStatus(row))
                {
                    rowData.TuMember._member_state = 3;

                }
            }
            else
            {
                // A member already in state 3 goes back to 1 after the SETZC confirmation.
                row._member_state = 1;
                bool? resultMessage = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.SETZC);
                if (resultMessage == null || !(bool)resultMessage)
                {
                    return;
                }
                rowData.LoseButtonEnBle = true;
                rowData.ExchangeEnable = true;
                rowData.EditEnable = true;
                rowData.CardEnable = true;
                rowData.ChangPwdEnable = true;
                rowData.RechargeEnable = true;

                _mainMemberViewModel = DataContext as MainMemberViewModel;
                if (_mainMemberViewModel == null)
                {
                    return;
                }
                if (_mainMemberViewModel.UpdateMemberStatus(row))
                {
                    rowData.TuMember._member_state = 1;
                }
            }

            
        }

        /// <summary>
        /// 会员挂失
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoseButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Toggles between state 2 and state 1 with the same confirm-then-update order as the
            // state 3 handler. It has no authority check and leaves the row's enable flags alone.
            var button = sender as RadButton;
            if (button == null)
            {
                return;
            }
            var rowData = button.DataContext as MemberAndGuest;
            if (rowData == null)
            {
                return;
            }

            var memberList = UserConnect.SearchUMember(new TUMember {_id = rowData.TuMember._id});
            if (!memberList.Any())
            {
                return;
            }
            var row = memberList[0];
            // Any state other than 2 takes this branch. For example, a member in state 3 is set to
            // 2 if the user confirms.
            if (row._member_state != 2)
            {
                row._member_state = 2;
                bool? resultMessage = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.SETGS);
                if (resultMessage == null || !(bool)resultMessage)
                {
                    return;
                }
                _mainMemberViewModel = DataContext as MainMemberViewModel;
                if (_mainMemberViewModel == null)
                {
                    return;
                }
                // The bound row is updated only after the view model reports a successful update.
                if (_mainMemberViewModel.UpdateMemberStatus(row))
                {
                    rowData.TuMember._member_state = 2;
                }
            }
            else
            {
                row._member_state = 1;
                bool? resultMessage = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.SETZC);
                if (resultMessage == null || !(bool)resultMessage)
                {
                    return;
                }
                _mainMemberViewModel = DataContext as MainMemberViewModel;
                if (_mainMemberViewModel == null)
                {
                    return;
                }
                if (_mainMemberViewModel.UpdateMemberStatus(row))
                {
                    rowData.TuMember._member_state = 1;
                }
            }

           
        }

        /// <summary>
        /// 选择项卡改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectIndexChanged(object sender, RadSelectionChangedEventArgs e)
        {
            // Each tab index from 0 to 7 asks the view model to load one kind of detail collection
            // for the member bound to the tab control. Any other index loads nothing.
            var memberTabControl = sender as RadTabControl;
            if(memberTabControl==null)
            {
                return;
            }
            // The tab control's DataContext is the member row, so each selection loads data for
            // that member only.
            var row = memberTabControl.DataContext as MemberAndGuest;
            if (row == null)
            {
                return;
            }
            _mainMemberViewModel = DataContext as MainMemberViewModel;
            if (_mainMemberViewModel == null)
            {
                return;
            }
            if (memberTabControl.SelectedIndex == 0)
            {
                _mainMemberViewModel.GetCustObc(row);
            }
            else if (memberTabControl.SelectedIndex == 1)
            {
                _mainMemberViewModel.GetPointLogObc(row);
            }
            else if (memberTabControl.SelectedIndex == 2)
            {
                _mainMemberViewModel.RechargeObc(row);
            }
            else if (memberTabControl.SelectedIndex == 3)
            {
                _mainMemberViewModel.GetPromotionLogObc(row);
            }
            else if (memberTabControl.SelectedIndex == 4)
            {
                _mainMemberViewModel.GetChangeCardLogObc(row);
            }
            else if (memberTabControl.SelectedIndex == 5)
            {
                _mainMemberViewModel.GetPointExchangedLogObc(row);
            }
            else if (memberTabControl.SelectedIndex == 6)
            {
                _mainMemberViewModel.GetCardConsumeDetailObc(row);
            }
            else if (memberTabControl.SelectedIndex == 7)
            {
                _mainMemberViewModel.GetPointExchRoomDetailObc(row);
            }
       
        }

        /// <summary>
        /// 添加新会员
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddButtonBase_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Adding requires TSQX0002 and more than one member type. The type search runs with an
            // empty filter.
            if(!User.VerifyAuthority(Constants.TSQX0002))
            {
                return;
            }
            var memberTypeList = UserConnect.SearchUMemberType(new TUMemberType());

            // A count of 0 or 1 blocks adding. For example, one returned type shows HYTPYENOTNULL
            // and no dialog opens.
            if (memberTypeList.Count <= 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs {Message = Constants.HYTPYENOTNULL});
                return;
            }

            var addAndEidtMember = new AddAndEidtMember();
            // A new, empty MemberAndGuest is passed with true, where the edit handler passes a
            // fetched record and false.
            addAndEidtMember.Init(new MemberAndGuest(),true,"0");
            addAndEidtMember.Owner = System.Windows.Application.Current.MainWindow;
            addAndEidtMember.ShowDialog();
            if (!addAndEidtMember._isRef)
            {
                return;
            }
            // The reload runs only after the dialog reports a change through _isRef.
            _mainMemberViewModel = DataContext as MainMemberViewModel;
            if (_mainMemberViewModel != null)
            {
                if (HotelConnect.IsLinkHotelVesion())
                {
                    if (!string.IsNullOrEmpty(User.GetUser()._hotel_code))
                    {
                        if (hySearchType == "0")
                        {
                            // After an add, the list reloads at Constants.PageIndex rather than
                            // the pager's current page.
                            _mainMemberViewModel.Refresh(Constants.PageIndex, Constants.Pagesize);
                        }
                    }
                    else
                    {
                        _mainMemberViewModel.Refresh(Constants.PageIndex, Constants.Pagesize);
                    }
                }
                else
                {
                    _mainMemberViewModel.Refresh(Constants.PageIndex, Constants.Pagesize);
                }
            }
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RechargeButtonBase_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Toolbar recharge. The dialog starts with an empty MemberAndGuest, so the member is
            // chosen inside it. The target member is then read back from the dialog's
            // MemberRechargeViewModel.
            if (!User.VerifyAuthority(Constants.TSQX0017))
            {
                return;
            }
            var memberAndGuest=new MemberAndGuest();
            var memberRecharge = new MemberRecharge();
            memberRecharge.Init(memberAndGuest);
            memberRecharge.Owner = System.Windows.Application.Current.MainWindow;
            memberRecharge.ShowDialog();
            if (memberRecharge._isRef)
            {
                // If the dialog's DataContext is not a MemberRechargeViewModel, nothing is
                // updated.
                var vm = memberRecharge.DataContext as MemberRechargeViewModel;
                if (vm != null)
                {
                    // The member is re-queried by the hotel code, archives number and id taken
                    // from the dialog's view model, so the totals come from the stored record.
                    var getMemberRef =
                        UserConnect.QueryUMemberAndGuest(new TUMember
                            {
                                _hotel_code = vm.MemberAndGuest.TuMember._hotel_code,
                                _archives_no = vm.MemberAndGuest.TuMember._archives_no,
                                _id = vm.MemberAndGuest.TuMember._id
                            }
                        );
                    if (!getMemberRef.Any())
                    {
                        return;
                    }
                    _mainMemberViewModel = DataContext as MainMemberViewModel;
                    // The new totals go only to a row already in MemberAndGuestObc with the same
                    // _id. A member who is not on the loaded page shows the new values only after
                    // a later reload.
                    if (_mainMemberViewModel != null && _mainMemberViewModel.MemberAndGuestObc != null)
                    {
                        var memberAndGuest1 =
                            _mainMemberViewModel.MemberAndGuestObc.FirstOrDefault(
                                x => x.TuMember._id == getMemberRef[0].TuMember._id);

                        if (memberAndGuest1 == null)
                        {
                            return;
                        }
                        // Five money fields are copied: total recharge, present, total money,
                        // consumed money and overage. Every other field of the row keeps its
                        // previous value.
                        memberAndGuest1.TuMember._total_recharge = getMemberRef[0].TuMember._total_recharge;
                        memberAndGuest1.TuMember._present = getMemberRef[0].TuMember._present;
                        memberAndGuest1.TuMember._total_money = getMemberRef[0].TuMember._total_money;
                        memberAndGuest1.TuMember._consume_money = getMemberRef[0].TuMember._consume_money;
                        memberAndGuest1.TuMember._overage = getMemberRef[0].TuMember._overage;
                    }
                }
            }
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonRecharge_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Row recharge requires TSQX0017 and state 1 on the re-queried record, which is passed
            // to the dialog.
            if (!User.VerifyAuthority(Constants.TSQX0017))
            {
                return;
            }
            var button = sender as RadButton;
            if (button == null)
            {
                return;
            }
            var row = button.DataContext as MemberAndGuest;
            if (row == null)
            {
                return;
            }
            var memberAndGuest = UserConnect.QueryUMemberAndGuest(new TUMember { _hotel_code = row.TuMember._hotel_code, _archives_no = row.TuMember._archives_no, _id = row.TuMember._id });

            if (!memberAndGuest.Any())
            {
                return;
            }
            var currentRow = memberAndGuest[0];
            if (currentRow.TuMember._member_state == null || currentRow.TuMember._member_state != 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ISVAILD });
                return;
            }
            var memberRecharge = new MemberRecharge();
            memberRecharge.Init(currentRow);
            memberRecharge.Owner = System.Windows.Application.Current.MainWindow;
            memberRecharge.ShowDialog();
            // When _isRef is set, the member is re-queried with keys from the dialog's view model,
            // and the same five money fields are copied into the list row with a matching _id.
            if (memberRecharge._isRef)
            {
                var vm = memberRecharge.DataContext as MemberRechargeViewModel;
                if (vm != null)
                {
                        var getMemberRef =
                        UserConnect.QueryUMemberAndGuest(new TUMember
                            {
                                _hotel_code = vm.MemberAndGuest.TuMember._hotel_code,
                                _archives_no = vm.MemberAndGuest.TuMember._archives_no,
                                _id = vm.MemberAndGuest.TuMember._id
                            }
                        );
                    if (!getMemberRef.Any())
                    {
                        return;
                    }
                    _mainMemberViewModel = DataContext as MainMemberViewModel;
                    if (_mainMemberViewModel != null)
                    {
                        var item =
                            _mainMemberViewModel.MemberAndGuestObc.First(
                                x => x.TuMember._id == getMemberRef[0].TuMember._id);

                        if (item == null)
                        {
                            return;
                        }
                        item.TuMember._total_recharge = getMemberRef[0].TuMember._total_recharge;
                        item.TuMember._present = getMemberRef[0].TuMember._present;
                        item.TuMember._total_money = getMemberRef[0].TuMember._total_money;
                        item.TuMember._consume_money = getMemberRef[0].TuMember._consume_money;
                        item.TuMember._overage = getMemberRef[0].TuMember._overage;
                    }
                }
            }
        }

        /// <summary>
        /// 会员积分兑换房券
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnPointExchRoom_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Points-for-room exchange. It needs state 1 on the record fetched by id, and the grid
            // row is passed to the dialog.
            var button = sender as RadButton;
            if (button == null)
            {
                return;
            }
            var row = button.DataContext as MemberAndGuest;
            if (row == null)
            {
                return;
            }

            var referTuMember = UserConnect.SearchUMember(new TUMember { _id = row.TuMember._id });
            if (!referTuMember.Any())
            {
                return;
            }

            if (referTuMember[0]._member_state == null || referTuMember[0]._member_state != 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ISVAILD });
                return;
            }
            var pointExchangRoom = new PointExchangRoom(row);
            pointExchangRoom.ShowDialog();

            // The dialog's result is not read, so the current page is reloaded through _vm after
            // every close, subject to the usual gate.
            if (HotelConnect.IsLinkHotelVesion())
            {
                if (!string.IsNullOrEmpty(User.GetUser()._hotel_code))
                {
                    if (hySearchType == "0")
                    {
                        _vm.Refresh(DataPager1.PageIndex, Constants.Pagesize);
                    }
                }
                else
                {
                    _vm.Refresh(DataPager1.PageIndex, Constants.Pagesize);
                }
            }
            else
            {
                _vm.Refresh(DataPager1.PageIndex, Constants.Pagesize);
            }
        }

        /// <summary>
        /// A page change reloads e.CurrentPageIndex through the same gate. _mainMemberViewModel is
        /// filled from DataContext on first use and then reused.
        /// </summary>
        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            if (_mainMemberViewModel == null)
            {
                _mainMemberViewModel = DataContext as MainMemberViewModel;
            }
            if (_mainMemberViewModel != null)
            {
                if (HotelConnect.IsLinkHotelVesion())
                {
                    if (!string.IsNullOrEmpty(User.GetUser()._hotel_code))
                    {
                        if (hySearchType == "0")
                        {
                            _mainMemberViewModel.Refresh(e.CurrentPageIndex, Constants.Pagesize);
                        }
                    }
                    else
                    {
                        _mainMemberViewModel.Refresh(e.CurrentPageIndex, Constants.Pagesize);
                    }
                }
                else
                {
                    _mainMemberViewModel.Refresh(e.CurrentPageIndex, Constants.Pagesize);
                }
            }
        }

        /// <summary>
        /// Only the Return key starts the view model's search; every other key is ignored.
        /// </summary>
        private void UIElement_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                return;
            }
            
            if (_mainMemberViewModel == null)
            {
                _mainMemberViewModel = DataContext as MainMemberViewModel;
            }
            if (_mainMemberViewModel != null)
            {
                _mainMemberViewModel.ExcuteSearchCommand();
            }
        }

        /// <summary>
        /// Passes _vm to the import dialog. After it closes, the list reloads at
        /// Constants.PageIndex whatever the dialog did, subject to the gate.
        /// </summary>
        private void ImportButtonBase_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_vm != null)
            {
                var memberImport = new MemberImport(_vm);
                memberImport.ShowDialog();
                if (HotelConnect.IsLinkHotelVesion())
                {
                    if (!string.IsNullOrEmpty(User.GetUser()._hotel_code))
                    {
                        if (hySearchType == "0")
                        {
                            _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                        }
                    }
                    else
                    {
                        _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                    }
                }
                else
                {
                    _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                }
            }
        }

        /// <summary>
        /// Point adjustment requires TSQX0057 and state 1 on the record fetched by id. The dialog
        /// gets the grid row.
        /// </summary>
        private void BtnAddOrMinusPoint_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0057))
            {
                return;
            }
            var button = sender as RadButton;
            if (button == null)
            {
                return;
            }
            var row = button.DataContext as MemberAndGuest;
            if (row == null)
            {
                return;
            }
            var referTuMember = UserConnect.SearchUMember(new TUMember { _id = row.TuMember._id });
            if (!referTuMember.Any())
            {
                return;
            }

            if (referTuMember[0]._member_state == null || referTuMember[0]._member_state != 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ISVAILD });
                return;
            }
            var addOrMinusPoints = new AddOrMinusPoints(row);
            addOrMinusPoints.ShowDialog();

            // After the dialog closes, the list reloads at Constants.PageIndex rather than the
            // pager's current page, without reading any result from the dialog.
            if (HotelConnect.IsLinkHotelVesion())
            {
                if (!string.IsNullOrEmpty(User.GetUser()._hotel_code))
                {
                    if (hySearchType == "0")
                    {
                        _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                    }
                }
                else
                {
                    _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                }
            }
            else
            {
                _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
            }
        }
    }
}
