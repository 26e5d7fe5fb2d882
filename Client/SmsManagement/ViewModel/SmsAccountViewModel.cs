/*
 * Backs the account management screen. Its constructor receives a Unity container and a Prism
 * region manager and sets only the display name for this view.
 */
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;

namespace SmsManagement.ViewModel
{
    /// <summary>
    /// 账户管理模块控制类
    /// </summary>
    public class SmsAccountViewModel : BaseViewModel
    {
        #region 构造方法

        /// <summary>
        /// 账户管理模块构造方法
        /// </summary>
        /// <param name="unity">对象</param>
        /// <param name="region">对象</param>
        public SmsAccountViewModel(IUnityContainer unity, IRegionManager region)
        {
            this.DisPlayName = "账户管理";
        }
        #endregion
    }
}
