namespace CustomerManagement.Bussiness
{
    /// <summary>结算账务来源: the entries to settle are the open entries, or those of one account book.</summary>
    public enum InvoiceMode
    {
        Invoice = 0,
        AccountSet = 1
    }

    /// <summary>挂账客户类型 (THUnitAccount._custom_type): 0 contract company, 1 intermediary.</summary>
    public enum CustomsOfType
    {
        Company = 0,
        Medium = 1
    }

    /// <summary>昼夜类型 of the settlement order.</summary>
    public enum BusinessType
    {
        Day = 0,
        Night = 1
    }
}

namespace CustomerManagement.ViewModel
{
    /// <summary>挂账账务的客户类型 (THUnitAccount._custom_type) of the receipts the receipt queries list.</summary>
    public enum DEFINEACCOUNT
    {
        /// <summary>收款</summary>
        CUSTOM_RECEIVABLE = 5
    }
}
