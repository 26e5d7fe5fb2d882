// What the CheckIn part needs of Common beyond its own files.
namespace Common
{
    /// <summary>Amount text in Chinese capitals, called on the amount string itself.</summary>
    public static class MoneyStringExtensions
    {
        public static string GetCnString(this string money)
        {
            return MoneyToString.GetCnString(money);
        }
    }
}
