using System;
using Model.ServiceConnect;
using Xunit;

namespace MELREVIO.Client.Tests
{
    /// <summary>What the client tests share: the seed's administrator signed in as the login window does it, and unique codes.</summary>
    internal static class ClientSession
    {
        public static Model.HotelService.THUser SignIn()
        {
            var user = UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), "admin", "admin");
            Assert.NotNull(user);
            return user;
        }

        private static int unique;

        public static string Unique(string prefix)
        {
            return prefix + DateTime.Now.ToString("HHmmssfff") + System.Threading.Interlocked.Increment(ref unique);
        }
    }
}
