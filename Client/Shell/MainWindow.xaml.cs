/*
 * Builds the menu from Screens.All, one header per module in the order modules first appear. A
 * screen opens either from a menu click or from a messenger notification naming its text. Open
 * marks the screen's module as checked in a collection shared through the container and reuses a
 * tab whose header equals the text. Otherwise it resolves the view through the container: a Window
 * is shown modally, and anything else becomes a new tab.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using Model.HotelService;

namespace Shell
{
    /// <summary>
    /// The main window: one menu per module with its screens (<see cref="Screens"/>), each opened in a tab
    /// (a window opens as a dialog), and the parts' requests to open a screen by its text.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>Notifications (NotificationMessage&lt;string&gt;, content = screen text) that open a tab.</summary>
        private static readonly string[] OpenTabTokens =
        {
            "AddTabItemHandleHT", "AddTabItemHandleQT", "AddTabItemHandleFinance", "AddTabItemHandleMarket",
            "AddTabItemHandleRooms", "AddTabItemHandleReport"
        };

        private readonly IUnityContainer _container;

        /// <summary>The modules; the one whose screen was opened last is checked (the report centre reads it).</summary>
        private readonly ObservableCollection<NavigtionHeaderModel> _modules = new ObservableCollection<NavigtionHeaderModel>();

        public MainWindow(IUnityContainer container)
        {
            InitializeComponent();
            _container = container;
            // Registered before any view is resolved, so every view that asks for this name gets
            // this same collection.
            _container.RegisterInstance(Constants.CURRENT_MODULE, _modules);

            var headers = new Dictionary<string, MenuItem>();
            foreach (Screen screen in Screens.All)
            {
                MenuItem header;
                if (!headers.TryGetValue(screen.Module, out header))
                {
                    header = new MenuItem { Header = screen.Module };
                    headers.Add(screen.Module, header);
                    MainMenu.Items.Add(header);
                    _modules.Add(new NavigtionHeaderModel { ModelName = screen.Module });
                }
                Screen target = screen;
                // The type is checked once here, so an entry that can't be loaded stays disabled.
                // Requests by text are checked again in OnOpenTab.
                var item = new MenuItem { Header = screen.Text, IsEnabled = Type.GetType(screen.ViewType) != null };
                item.Click += (s, e) => Open(target);
                header.Items.Add(item);
            }
            var close = new MenuItem { Header = "关闭页" };
            // Removing a tab drops its view, so opening the screen again resolves a new one.
            close.Click += (s, e) => Tabs.Items.Remove(Tabs.SelectedItem);
            MainMenu.Items.Add(close);

            Messenger.Default.Register<NotificationMessage<string>>(this, OnOpenTab);
        }

        private void OnOpenTab(NotificationMessage<string> message)
        {
            if (!OpenTabTokens.Contains(message.Notification))
                return;
            // The first entry with the matching text wins.
            Screen screen = Screens.All.FirstOrDefault(s => s.Text == message.Content);
            if (screen == null || Type.GetType(screen.ViewType) == null)
            {
                MessageBox.Show(this, message.Content + " 尚未加入");
                return;
            }
            Open(screen);
        }

        /// <summary>Shows the screen's tab, making the view through the container the first time.</summary>
        private void Open(Screen screen)
        {
            foreach (NavigtionHeaderModel module in _modules)
                module.IsCheck = module.ModelName == screen.Module;
            // Tabs are added only by this method, always with the screen text as a string header,
            // so the cast holds.
            TabItem tab = Tabs.Items.OfType<TabItem>().FirstOrDefault(t => (string)t.Header == screen.Text);
            if (tab == null)
            {
                object view;
                try
                {
                    view = _container.Resolve(Type.GetType(screen.ViewType), null);
                }
                catch (Exception ex)
                {
                    // Errors thrown while constructing a view can arrive wrapped by the container,
                    // so the inner message is shown, titled with the screen text.
                    MessageBox.Show(this, (ex.InnerException ?? ex).Message, screen.Text);
                    return;
                }
                Window window = view as Window;
                if (window != null)
                {
                    window.Owner = this;
                    // A window is never added as a tab, so each open makes a new one and blocks
                    // here until it closes.
                    window.ShowDialog();
                    return;
                }
                tab = new TabItem { Header = screen.Text, Content = view };
                Tabs.Items.Add(tab);
            }
            Tabs.SelectedItem = tab;
        }
    }
}
