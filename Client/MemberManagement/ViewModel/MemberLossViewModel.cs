/*
 * Empty view model for the member loss page, holding only BaseViewModel behaviour.
 */
using Common.ViewModelBase;


namespace MemberManagement.ViewModel
{
    public class MemberLossViewModel:BaseViewModel
    {
        
    }
}
