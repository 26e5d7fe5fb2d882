// Stand-in for Telerik.Windows.Controls.LocalizationManager: holds the resource manager that control texts are looked up in.
using System.Resources;

namespace Telerik.Windows.Controls
{
    public class LocalizationManager
    {
        private static LocalizationManager _manager = new LocalizationManager();

        /// <summary>The manager in use.</summary>
        public static LocalizationManager Manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        public ResourceManager ResourceManager { get; set; }
    }
}
