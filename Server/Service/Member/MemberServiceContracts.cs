using System.ServiceModel;

namespace MELREVIO.Server.Service.Member
{
    /// <summary>Operations of MemberService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IMPromationLogService
    {
    }

    /// <summary>Operations of MemberService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ITMChangeCardLogService
    {
    }

    /// <summary>Operations of MemberService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IMPointLogService
    {
    }

    /// <summary>Operations of MemberService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IMPointExchangeLogService
    {
    }

    /// <summary>Operations of MemberService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IMemberConsumeService
    {
    }

    /// <summary>Operations of MemberService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ITMStoreValueModeService
    {
    }

    /// <summary>Operations of MemberService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ITMAmountPresentRuleService
    {
    }

    /// <summary>Operations of MemberService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ITMActivitiesService
    {
    }

    /// <summary>Operations of MemberService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ITMPointExchangeRuleService
    {
    }

    /// <summary>Operations of MemberService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ITMRelationMemberStandardService
    {
    }
}
