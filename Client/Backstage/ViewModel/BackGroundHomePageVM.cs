using Common.ViewModelBase;

namespace Backstage.ViewModel
{
    /// <summary>
    /// The back-office launcher; each tile sends its text on "AddTabItemHandleHT" for the shell to open.
    /// </summary>
    public class BackGroundHomePageVM : BaseViewModel
    {
        public BackGroundHomePageVM()
        {
            DisPlayName = "后台设置";
        }
    }
}
