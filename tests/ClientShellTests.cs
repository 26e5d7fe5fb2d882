using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Common;
using Shell;
using Xunit;

namespace MELREVIO.Client.Tests
{
    /// <summary>The client's start: signing in (against a running server) and the main menu's screen table.</summary>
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
}
