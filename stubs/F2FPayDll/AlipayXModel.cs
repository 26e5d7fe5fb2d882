// Stand-in for the AlipayX library's models (AlipayX.Model): the server names these types in
// using-aliases only and reads nothing from them.
namespace AlipayX.Model
{
    public class AlipayTradePayRequest
    {
    }

    public class Z_AlipayTradePayResult
    {
    }

    public class Z_AlipayTradeRefundResult
    {
    }

    public class Z_AlipayTradeQueryResult
    {
    }
}
