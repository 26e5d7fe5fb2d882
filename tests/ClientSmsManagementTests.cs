using System;
using System.Linq;
using Common;
using Common.Event;
using Model.HotelService;
using Model.ServiceConnect;
using Model.SmsService;
using SmsManagement.ViewModel;
using Xunit;
using THHotel = Model.HotelService.THHotel;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The SMS part (017): each job's server calls as its view model makes them, and the checks its view models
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
    }
}
