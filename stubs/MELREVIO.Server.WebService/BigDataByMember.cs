// Stand-in for MELREVIO.Server.Common.BigDataByMember, the client of the vendor's cloud membership ("big member")
// service, with the change kinds it takes. No cloud is reached from this machine: no card is found and every change
// answers NotOpened.
using MELREVIO.Server.NewModel.ThirdMember;

namespace MELREVIO.Server.Common
{
    public class BigDataByMember
    {
        public const string NotOpened = "not opened";

        public Member GetMemCard(string cardcode)
        {
            return null;
        }

        public MemberByBlance ChangeMemberMoney(string orderno, string cardno, double money, BigMemberTypeByBlance.Type type)
        {
            return new MemberByBlance { Msg = NotOpened };
        }

        public MemberByBlance ChangeMemberPoint(string orderno, string cardno, double point, BigMemberTypeByIntegal.Type type)
        {
            return new MemberByBlance { Msg = NotOpened };
        }
    }
}

namespace MELREVIO.Server.Common
{
    /// <summary>The kinds of a member's points change that the membership service takes.</summary>
    public class BigMemberTypeByIntegal
    {
        public enum Type
        {
            SHANGZHANG,
            撤销,
            HouseFee_Payment,
            HotelConsumeCancel
        }
    }

    /// <summary>The kinds of a member's balance change that the membership service takes.</summary>
    public class BigMemberTypeByBlance
    {
        public enum Type
        {
            结账
        }
    }
}
