using Common.ViewModelBase;

namespace Backstage.ViewModel
{
    /// <summary>The print window's data context.</summary>
    public class MyPrintViewModel : BaseViewModel
    {
    }
}
