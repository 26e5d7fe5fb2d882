namespace MELREVIO.Server.Common
{
    /// <summary>The kinds of a member's points change.</summary>
    public class BigMemberTypeByIntegal
    {
        public enum Type
        {
            SHANGZHANG,
            撤销
        }
    }
}
