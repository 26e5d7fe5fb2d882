// Stand-in for the Taobao Open Platform SDK's (TopSdk.dll) credit-stay order responses: the
// fields the server reads.
namespace Top.Api.Response
{
    public class XhotelOrderAlipayfaceCreateResponse : TopResponse
    {
        /// <summary>The platform's order number.</summary>
        public long Tid { get; set; }

        /// <summary>Amount guaranteed by the guest's credit, in fen.</summary>
        public long GuaranteeAmout { get; set; }

        public string Remark { get; set; }
    }

    public class XhotelOrderAlipayfaceUpdateResponse : TopResponse
    {
    }

    public class XhotelOrderAlipayfaceSettleResponse : TopResponse
    {
    }

    public class XhotelOrderAlipayfaceCancelsettleResponse : TopResponse
    {
    }

    public class XhotelOrderAlipayfaceCheckResponse : TopResponse
    {
        public bool MatchCondition { get; set; }

        /// <summary>What to do when the guest does not qualify (0 or 1).</summary>
        public long Action { get; set; }
    }

    public class XhotelOrderAlipayfaceExtendResponse : TopResponse
    {
    }
}
