namespace Reception.ViewModel
{
    /// <summary>What a non-resident bill pays for; a breakfast-voucher sale (voucher _type 1) prints its vouchers.</summary>
    internal enum PaymentType
    {
        Breakfast = 1
    }
}
