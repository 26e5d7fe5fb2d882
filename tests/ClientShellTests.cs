using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Common;
using MELREVIO.Server.DataAccess;
using Model.ServiceConnect;
using Shell;
using Xunit;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The client's start: signing in (against a running server), the session kept across an authority prompt, and the
    /// main menu's screen table. These tests change the client's one session and signed-in user, so they run alone.
    /// </summary>
    [Collection("ClientSignIn")]
    public class ClientShellTests
    {
        private static string Setting(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void SignInKeepsTheOperatorAndHotel()
        {
            var vm = new LoginViewModel { LoginName = Setting("MELREVIO_LOGIN", "admin"), Password = Setting("MELREVIO_PASSWORD", "admin") };

            Assert.Null(vm.SignIn());
            Assert.Equal(vm.LoginName, User.GetUser()._user_id);
            Assert.False(string.IsNullOrEmpty(User.GetHotel()._hotel_code));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void SignInWithAWrongPasswordIsRefused()
        {
            var vm = new LoginViewModel { LoginName = Setting("MELREVIO_LOGIN", "admin"), Password = "not-the-password" };

            Assert.Equal("工号或密码错误", vm.SignIn());
        }

        /// <summary>
        /// The licence check at sign-in (RegisterCodeService.VerifyRegisterCode): the seed hotel, in its trial, signs in
        /// with the trial's last day as a warning; an operator of a hotel whose 30-day trial has ended stays at the login
        /// window with the server's message, and the session made for the attempt is dropped.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void OnlyARunningTrialSignsIn()
        {
            string code = ClientSession.Unique("TRIAL");
            var args = new Dictionary<string, object> { { "@c", code } };
            DataMapper.Execute("insert into t_h_hotel (hotel_code, name, tel, link_code, create_time) values (@c, @c, '00000000', 'L0001', date_sub(now(), interval 31 day))", args);
            DataMapper.Execute("insert into t_h_user (user_id, name, password, forbidden, hotel_code, link_code) values (@c, @c, 'pw', 0, @c, 'L0001')", args);
            DataMapper.Execute("insert into t_h_user_hotel (user_id, hotel_code) values (@c, @c)", args);
            try
            {
                // as the client starts: no session yet
                Model.Common.Session.GetSession.SetSessionId(null);
                var ended = new LoginViewModel { LoginName = code, Password = "pw" };

                Assert.Equal("试用期已结束,请注册后使用", ended.SignIn());
                Assert.Null(Model.Common.Session.GetSession.SessionId());
                Assert.NotEqual(code, User.GetUser()?._user_id);
            }
            finally
            {
                DataMapper.Execute("delete from t_h_user_hotel where user_id = @c", args);
                DataMapper.Execute("delete from t_h_user where user_id = @c", args);
                DataMapper.Execute("delete from t_h_hotel where hotel_code = @c", args);
            }

            var seed = new LoginViewModel { LoginName = "admin", Password = "admin" };
            Assert.Null(seed.SignIn());
            Assert.StartsWith(Constants.ERROR13, seed.Warning);
        }

        /// <summary>The back-office launcher (BackGroundHomePage.percontrol) and the report centre (ReportCenterVM.InitPermission)
        /// enable a tile or group only for a right of the signed-in operator: the seed's administrator holds every one.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void AdministratorHoldsEveryLauncherAndReportRight()
        {
            var vm = new LoginViewModel { LoginName = "admin", Password = "admin" };
            Assert.Null(vm.SignIn());

            var rights = typeof(Constants).GetFields().Where(f => f.Name.StartsWith("HTPZ") || f.Name.StartsWith("BBQX")).Select(f => (string)f.GetValue(null)).ToList();
            Assert.Equal(31, rights.Count);
            Assert.All(rights, right => Assert.True(User.VerifyRolePerm(right), right));
        }

        /// <summary>The authority prompt (VerifyWindow.Verify) checks the authorising operator on a session of its own and
        /// drops it: the client goes on with the operator's own session.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void AuthorityPromptLeavesTheOperatorsSession()
        {
            ClientSession.SignIn();
            string own = Model.Common.Session.GetSession.SessionId();

            string sessionId = DateTime.Now.Ticks.ToString();
            var authoriser = UserConnect.VerifySuccess(sessionId, "admin", "admin");
            UserConnect.MoveSessionId(sessionId);

            Assert.NotNull(authoriser);
            Assert.Equal(own, Model.Common.Session.GetSession.SessionId());
            // and the server still holds it
            Assert.NotNull(HotelConnect.SearchHShiftNo());
        }

        [Fact]
        public void SignInWithoutAPasswordAsksForIt()
        {
            var vm = new LoginViewModel { LoginName = " admin ", Password = "" };

            Assert.Equal("请输入工号和密码", vm.SignIn());
        }

        /// <summary>The parts open a screen by its text, so no two menu rows may share one.</summary>
        [Fact]
        public void MenuTextsOpenOneScreenEach()
        {
            var duplicates = Screens.All.GroupBy(s => s.Text).Where(g => g.Count() > 1).Select(g => g.Key).ToList();

            Assert.Empty(duplicates);
        }

        /// <summary>Each row names its view as "Namespace.Type, Assembly" of a client part that the shell ships.</summary>
        [Fact]
        public void MenuRowsNameViewsOfThePartsTheShellShips()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "MELREVIO.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            string shell = File.ReadAllText(Path.Combine(root, "Client", "Shell", "Shell.csproj"));
            var parts = Regex.Matches(shell, "ProjectReference Include=\"([^\"]+)\"").Cast<Match>()
                .Select(m => File.ReadAllText(Path.Combine(root, "Client", "Shell", m.Groups[1].Value.Replace('\\', Path.DirectorySeparatorChar))))
                .ToDictionary(p => Regex.Match(p, "<AssemblyName>(.*?)</AssemblyName>").Groups[1].Value,
                              p => Regex.Match(p, "<RootNamespace>(.*?)</RootNamespace>").Groups[1].Value);

            Assert.All(Screens.All, screen =>
            {
                string[] name = screen.ViewType.Split(',').Select(s => s.Trim()).ToArray();
                Assert.Equal(2, name.Length);
                Assert.True(parts.ContainsKey(name[1]), screen.Text + ": " + name[1]);
                Assert.StartsWith(parts[name[1]] + ".", name[0]);
            });
        }
    }

    [CollectionDefinition("ClientSignIn", DisableParallelization = true)]
    public class ClientSignInCollection
    {
    }
}
