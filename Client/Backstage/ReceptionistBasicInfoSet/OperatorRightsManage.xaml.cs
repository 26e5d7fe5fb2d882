/*
 * Rights window that binds an OperatorRightsManageVM, built either from the injected Unity
 * container and Prism region manager or from a single HRole. Both constructors make the
 * application's main window the owner and set the view model as the data context. A named-element
 * search helps locate controls inside the window's visual tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Backstage.ViewModel;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Telerik.Windows.Controls;

namespace Backstage.ReceptionistBasicInfoSet
{
    /// <summary>
    /// OperatorRightsManage.xaml 的交互逻辑
    /// </summary>
    public partial class OperatorRightsManage : RadWindow
    {

        public OperatorRightsManage(IUnityContainer container, IRegionManager regionManager)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new OperatorRightsManageVM(container, regionManager);
            DataContext = _vm;
        }

        /// <summary>
        /// Role constructor: the view model receives only the given role, not the container or
        /// region manager.
        /// </summary>
        public OperatorRightsManage(HRole role)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new OperatorRightsManageVM(role);
            DataContext = _vm;
        }

        private OperatorRightsManageVM _vm;


        #region 视图树
        /// <summary>
        /// 查找界面元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            // Depth-first named-child search: each child's Name is checked and then its subtree is
            // searched. It returns null when nothing matches, or at once when the first name match
            // is not a T.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                string controlName = child.GetValue(NameProperty) as string;
                if (controlName == name)
                {
                    return child as T;
                }
                T result = FindVisualChildByName<T>(child, name);
                if (result != null)
                    return result;
            }
            return null;
        }
        #endregion
    }
}
