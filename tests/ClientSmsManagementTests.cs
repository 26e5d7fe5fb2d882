using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Event;
using Model.HotelService;
using Model.ServiceConnect;
using Model.SmsService;
using SmsManagement.ViewModel;
using Xunit;
using THHotel = Model.HotelService.THHotel;
using TUGuest = Model.UserService.TUGuest;
using TUMember = Model.UserService.TUMember;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The SMS module (SmsManagement): each job's server calls as its view model makes them, and the checks its view models
    /// make before calling.
    /// </summary>
    [Collection("CustomShowMessage")]
    public class ClientSmsManagementTests
    {
        [Fact]
        public void WordingWithoutNameIsRefusedBeforeSaving()
        {
            string shown = null;
            var previous = CustomShowMessage.ShowMessage;
            CustomShowMessage.ShowMessage = (s, e) => shown = e.Message;
            try
            {
                var vm = new AddTemplateVm();
                vm.TsTempletcontent._content = "尊敬的会员";

                Assert.False(vm.Save());
                Assert.Equal(Constants.TEMNAMENOTNULL, shown);
            }
            finally
            {
                CustomShowMessage.ShowMessage = previous;
            }
        }

        /// <summary>SmaMainPageViewModel: Refsher reads the signature, the save command writes it back.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void HotelSignatureIsSavedAndReadBack()
        {
            var user = SignIn();
            THHotel hotel = SmsConnect.SeachHotelSign(new THHotel());
            Assert.NotNull(hotel);
            Assert.Equal(user._hotel_code, hotel._hotel_code);

            string sign = "【测试" + new Random().Next(1000, 9999) + "】";
            hotel._sms_sign = sign;
            Assert.True(SmsConnect.UpdateHotelSign(hotel));

            Assert.Equal(sign, SmsConnect.SeachHotelSign(new THHotel())._sms_sign);
        }

        /// <summary>SmsSearchViewModel.Fifter: the state filter (0 waiting, 1 sent, 2 failed) holds for every row.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void QueueSearchKeepsToTheChosenState()
        {
            SignIn();
            var page = SmsConnect.SearchSQueue(new TSQueue { _status = 1 }, new Model.SmsService.PageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
            Assert.All(page.List, q => Assert.Equal(1, q._status));
        }

        /// <summary>AddTemplateVm.Save, TemplateManagementVm.Fifter and Delete: a wording of the recharge event.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void WordingIsSavedListedAndDeleted()
        {
            SignIn();
            string name = "充值通知" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Assert.True(SmsConnect.UpdateSTempletContent(new TSTempletcontent { _templetname = name, _templetid = 2, _content = "您已充值" }));

            var saved = SmsConnect.SearchSTempletContent(new TSTempletcontent { _templetid = 2 }).SingleOrDefault(c => c._templetname == name);
            Assert.NotNull(saved);
            Assert.Equal("您已充值", saved._content);

            Assert.True(SmsConnect.DeleteSTempletContent(saved));
            Assert.DoesNotContain(SmsConnect.SearchSTempletContent(new TSTempletcontent { _templetid = 2 }), c => c._templetname == name);
        }

        /// <summary>EditTemplateVm.Save stores the event's wording and hour; SmsBussinessVm.Open and Close switch it.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void BusinessSmsIsSetUpAndSwitchedOnAndOff()
        {
            var user = SignIn();
            Assert.True(SmsConnect.UpdateSTempletContent(new TSTempletcontent { _templetname = "生日祝福", _templetid = 5, _content = "生日快乐" }));
            var content = SmsConnect.SearchSTempletContent(new TSTempletcontent { _templetid = 5 }).First();

            var templet = new TSTemplet { _templet_code = 5, _hotel_code = user._hotel_code, _sendtime = 10, _contentId = content._id, _issend = 0 };
            var existing = SmsConnect.SearchSTemplet(new TSTemplet { _templet_code = 5, _hotel_code = user._hotel_code });
            Assert.True(existing.Any() ? SmsConnect.UpdateSTemplet(existing[0]) : SmsConnect.SaveSTemplet(templet));

            var stored = SmsConnect.SearchSTemplet(new TSTemplet { _templet_code = 5, _hotel_code = user._hotel_code }).Single();
            stored._issend = 1;
            Assert.True(SmsConnect.UpdateSTemplet(stored));
            Assert.Equal(1, SmsConnect.SearchSTemplet(new TSTemplet { _templet_code = 5, _hotel_code = user._hotel_code }).Single()._is_send);

            stored._issend = 0;
            Assert.True(SmsConnect.UpdateSTemplet(stored));
            Assert.Equal(0, SmsConnect.SearchSTemplet(new TSTemplet { _templet_code = 5, _hotel_code = user._hotel_code }).Single()._is_send);
        }

        /// <summary>EditTemplateVm.Init on a template sent at 9 o'clock: the hour shown is the list's "09".</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void TemplateSentBeforeTenShowsItsHour()
        {
            SignIn();
            var vm = new EditTemplateVm { TsTemplet = new TSTemplet { _templet_code = 2, _sendtime = 9 } };
            vm.Init();

            Assert.Equal("09", vm.SelectHour);
            Assert.Contains(vm.SelectHour, vm.HourList);
        }

        /// <summary>
        /// TemplateManagementVm.Delete with 会员充值 chosen: a wording that two templates use is kept; an unused one is deleted
        /// and leaves the list shown.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void WordingInUseIsKeptAndAnUnusedOneLeavesTheList()
        {
            SignIn();
            string shown = null;
            CustomShowMessage.ShowMessage = (s, e) => shown = e.Message;
            string used = Unique("充值用"), unused = Unique("充值闲");
            foreach (string name in new[] { used, unused })
                Assert.True(SmsConnect.UpdateSTempletContent(new TSTempletcontent { _templetname = name, _templetid = 2, _content = "您已充值" }));
            var vm = new TemplateManagementVm { SelectTsTemplet = "会员充值" };
            var usedContent = vm.TsTempletcontentObc.Single(c => c.TsTempletcontent._templetname == used).TsTempletcontent;
            string hotel = Unique("HT");
            MELREVIO.Tests.ServerCall.Sql("insert into t_s_templet (contentid, hotel_code, is_send, sendtime, templet_code) values (@p0, @p1, 0, 25, 2), (@p0, @p1, 0, 25, 2)", usedContent._id, hotel);
            try
            {
                vm.Delete(usedContent);
                Assert.Equal(Constants.SMSDelete, shown);
                Assert.Contains(SmsConnect.SearchSTempletContent(new TSTempletcontent { _templetid = 2 }), c => c._templetname == used);

                vm.Delete(vm.TsTempletcontentObc.Single(c => c.TsTempletcontent._templetname == unused).TsTempletcontent);
                Assert.Equal(Constants.SUCCESS, shown);
                Assert.DoesNotContain(vm.TsTempletcontentObc, c => c.TsTempletcontent._templetname == unused);
            }
            finally
            {
                MELREVIO.Tests.ServerCall.Sql("delete from t_s_templet where hotel_code = @p0", hotel);
                MELREVIO.Tests.ServerCall.Sql("delete from t_s_templetcontent where templetname in (@p0, @p1)", used, unused);
            }
        }

        /// <summary>Signs in as the login window does, so that Common.User holds the operator and the hotel the view models read.</summary>
        private static void SignInAsAdmin()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
        }

        /// <summary>SmaMainPageViewModel.Refsher: the account of the signed-in hotel with its balance, and the hotel's signature.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void SmsHomeShowsTheAccountBalanceAndTheSignature()
        {
            SignInAsAdmin();
            var vm = new SmaMainPageViewModel();
            vm.Refsher();

            Assert.Equal(Constants.SMSYES, vm.TsInfo._id);
            Assert.True(int.Parse(vm.TsInfo._msgAmount) > 0);
            Assert.Equal(User.GetHotel()._hotel_code, vm.HotelSign._hotel_code);
        }

        /// <summary>
        /// SelectComTemplateToHotelVM adds a published marketing template to the hotel's own; the mass-SMS window's
        /// picker (SelectSmsTempletVm) offers it, and MassSmsVm sends it to two members.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MarketingTemplateIsChosenAndSentToTwoMembers()
        {
            SignInAsAdmin();
            string shown = null;
            CustomShowMessage.ShowMessage = (s, e) => shown = e.Message;

            var common = new SelectComTemplateToHotelVM();
            common.SelectedFirst = common.FirstType.First(t => t.name == "营销推广");
            common.ExecSelectFirstComm();
            common.SearchData(Constants.PageIndex, Constants.Pagesize);
            Assert.NotEmpty(common.SelectTemplateList);
            Assert.All(common.SelectTemplateList, t => Assert.Equal(common.SelectedFirst.typeCode, t.firstType));
            // 添加到本店 refused without a template, then done: the window (SelectComTemplateToHotel) closes on what a done add sends.
            var sent = new List<string>();
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(sent, sent.Add, true);
            common.SelectTemplate = new ComTemplate();
            common.AddToHoelComm.Execute();
            Assert.Equal(new[] { "请选择要添加的模板!" }, new[] { shown }.Concat(sent));
            common.SelectTemplate = common.SelectTemplateList.First();
            common.AddToHoelComm.Execute();
            Assert.Equal(Constants.SUCCESS, shown);
            Assert.True(Handles("SelectComTemplateToHotel", sent.Single()));

            var picker = new SelectSmsTempletVm();
            var mine = picker.SelectTemplateList.Last(t => t.commonCode == common.SelectTemplate.templateCode);
            Assert.Equal(common.SelectTemplate.content, mine.content);

            // Two members with mobile numbers, picked as recipients (MassSmsVm.GetMemberCount adds them from its member list).
            var cards = new[] { Unique("S1"), Unique("S2") };
            for (int i = 0; i < cards.Length; i++)
            {
                string tel = "13" + i + cards[i].Substring(cards[i].Length - 8);
                Assert.True(UserConnect.SaveUMemberAndUGuest(new TUMember { _card_no = cards[i], _name = "群发", _tel = tel, _hotel_code = User.GetHotel()._hotel_code, _member_state = 1 },
                                                             new TUGuest { _name = "群发", _mobile = tel, _cert_type = "01", _cert_no = "1101011990" + i + cards[i].Substring(cards[i].Length - 7) }) > -1);
            }
            var mass = new MassSmsVm();
            mass.AllMemberList = UserConnect.SearchUMember(new TUMember { _member_state = 1 }).Where(m => cards.Contains(m._card_no)).ToList();
            mass.CountMember = mass.AllMemberList.Count;
            Assert.Equal(2, mass.CountMember);
            mass.SelectMyTemplate = mine;
            mass.SmsContent = "【" + User.GetHotel()._name + "】" + mine.content;
            mass.SendSmsComm.Execute();
            Assert.Equal("发送短信成功！", shown);
            // The 群发短信 tab (MassSmsView) acts on what a done send asks: it comes back empty, so 发送 cannot repeat it.
            Assert.True(Handles("MassSmsView", sent.Last()));
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(sent);
        }

        /// <summary>Whether a view's code-behind acts on a message (its msg compared with the text); WPF views do not load here.</summary>
        private static bool Handles(string view, string message)
        {
            var dir = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!System.IO.Directory.Exists(System.IO.Path.Combine(dir.FullName, "Client", "SmsManagement")))
                dir = dir.Parent;
            return System.IO.File.ReadAllText(System.IO.Path.Combine(dir.FullName, "Client", "SmsManagement", "View", view + ".xaml.cs")).Contains("msg == \"" + message + "\"");
        }

        /// <summary>
        /// TemplateManageView opens on "全部" (TemplateManageVM): two published templates added to the hotel's own
        /// (SelectComTemplateToHotelVM), one of them then submitted for review (CheckTemplate); the list on "全部" holds
        /// what the lists of all states hold together.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void TemplatesOfEveryStateAreListedUnderAll()
        {
            SignInAsAdmin();
            string shown = null;
            CustomShowMessage.ShowMessage = (s, e) => shown = e.Message;
            var common = new SelectComTemplateToHotelVM();
            common.SearchData(Constants.PageIndex, Constants.Pagesize);
            foreach (var template in common.SelectTemplateList.Take(2).ToList())
            {
                common.SelectTemplate = template;
                common.AddToHoelComm.Execute();
                Assert.Equal(Constants.SUCCESS, shown);
            }
            var mine = new SelectSmsTempletVm().SelectTemplateList.Last(t => t.commonCode == common.SelectTemplate.templateCode);
            new TemplateManageVM().CheckTemplate.Execute(int.Parse(mine.id));
            Assert.Equal(Constants.SUCCESS, shown);

            var manage = new TemplateManageVM();
            Assert.Equal("全部", manage.SelectedState.State);
            int all = manage.Page.PageUtil._totalCount;
            var byState = manage.StateList.Skip(1).Select(state =>
            {
                manage.SelectedState = state;
                manage.SearchData(Constants.PageIndex, Constants.Pagesize);
                return manage.Page.PageUtil._totalCount;
            }).ToList();
            Assert.True(byState[1] > 0 && byState[2] > 0, "审核中 and 已审核");
            Assert.Equal(byState.Sum(), all);
        }

        /// <summary>
        /// 短信查询 (SmsSearchView) and 模板管理 (TemplateManageView) past their first page: each pager's page 2 lists what follows
        /// the first 20, the oldest of a phone's 21 queued messages (SmsSearchViewModel.SearchPage) and the 21st of the hotel's
        /// own templates holding a word (TemplateManageVM.SearchData).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void QueueAndTemplatesAreListedPastTheFirstPage()
        {
            SignInAsAdmin();
            string tel = Unique("139"), word = Unique("翻页模板"), hotel = global::Common.User.GetHotel()._qlyhotelcode;
            try
            {
                for (int i = 0; i < 21; i++)
                {
                    MELREVIO.Tests.ServerCall.Sql("insert into t_s_queue (content, createtime, hotel_code, status, tel, templateid) values (@p0, now(), @p1, 2, @p2, 1)",
                        word + i.ToString("D2"), global::Common.User.GetHotel()._hotel_code, tel);
                    Assert.Equal("Success", UserConnect.AddOrEditTemplate(new Model.UserService.MyTemplate { hotelCode = hotel, content = word + i.ToString("D2"), auditingStatus = 1 }));
                }

                var queue = new SmsSearchViewModel { Tel = tel };
                queue.SearchPage(2, Constants.Pagesize);
                Assert.Equal(21, queue.Page.PageUtil._totalCount);
                Assert.Equal(word + "00", Assert.Single(queue.SQueueObc).TsQueue._content);

                var manage = new TemplateManageVM { KeyString = word };
                manage.SearchData(2, Constants.Pagesize);
                Assert.Equal(21, manage.Page.PageUtil._totalCount);
                Assert.Equal(word + "20", Assert.Single(manage.SelectTemplateList).content);
            }
            finally
            {
                MELREVIO.Tests.ServerCall.Sql("delete from t_s_queue where tel = @p0", tel);
                foreach (var template in UserConnect.SearchMyTemplate(new Model.UserService.MyTemplate { hotelCode = hotel, content = word }, new Model.UserService.PageUtil { _pageIndex = 1, _pagesize = 100 }).List ?? new System.Collections.ObjectModel.ObservableCollection<Model.UserService.MyTemplate>())
                {
                    UserConnect.DeleteMyTemplate(template.id);
                }
            }
        }

        [Fact]
        [Trait("Category", "Server")]
        public void MassSmsWithoutRecipientsIsRefused()
        {
            SignInAsAdmin();
            string shown = null;
            CustomShowMessage.ShowMessage = (s, e) => shown = e.Message;

            new MassSmsVm().SendSmsComm.Execute();

            Assert.Equal("发送对象不能为空！", shown);
        }

        /// <summary>MassSmsVm.CloseCommand on a picked member whose account is no longer among the recipients: the entry goes.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MassSmsDropsAPickedMemberNotAmongTheRecipients()
        {
            SignInAsAdmin();
            var mass = new MassSmsVm();
            mass.CustomerList.Add(new MarketingCustomerModel { CustomerType = "2", CustomerCode = Unique("A") });

            mass.CloseCommand.Execute(mass.CustomerList[0].CustomerCode);

            Assert.Empty(mass.CustomerList);
        }
    }
}
