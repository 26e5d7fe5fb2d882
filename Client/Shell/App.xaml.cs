using System;
using System.Collections.Generic;
using System.Windows;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;

namespace Shell
{
    /// <summary>
    /// The client's start: the container with the region manager and the view models the parts resolve by name,
    /// then sign-in, then the main window. The server address is read by Model.ServiceConnect from
    /// appSettings "ServerAddress" (App.config, i.e. Shell.exe.config).
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// View models the parts resolve by name, made once at start: the parts set up the instance they resolve
        /// and then open the view that resolves it again (through a region).
        /// </summary>
        private static readonly string[,] SharedViewModels =
        {
            { "AddPayMethodViewModel", "Backstage.ViewModel.AddPayMethodViewModel, Backstage" },
            { "AddOrdinaryVm", "CheckInStandard.ViewModel.AddOrdinaryVm, CheckInStandard" },
            { "AddHourVm", "CheckInStandard.ViewModel.AddHourVm, CheckInStandard" },
            { "HourSettingVm", "CheckInStandard.ViewModel.HourSettingVm, CheckInStandard" },
            { "AddSpecialVm", "CheckInStandard.ViewModel.AddSpecialVm, CheckInStandard" },
            { "SpecialSettingVm", "CheckInStandard.ViewModel.SpecialSettingVm, CheckInStandard" },
            { "AddPromotionruleViewModel", "MarketManager.ViewModel.AddPromotionruleViewModel, MarketManager" },
        };

        /// <summary>View models the parts resolve by name and keep themselves: a new one on each resolve.</summary>
        private static readonly string[,] ViewModels =
        {
            { "SmaMainPageViewModel", "SmsManagement.ViewModel.SmaMainPageViewModel, SmsManagement" },
            { "SmsSearchViewModel", "SmsManagement.ViewModel.SmsSearchViewModel, SmsManagement" },
            { "SmsBussinessVm", "SmsManagement.ViewModel.SmsBussinessVm, SmsManagement" },
            { "TemplateManagementVm", "SmsManagement.ViewModel.TemplateManagementVm, SmsManagement" },
            // SmsMainViewModel resolves the account page under the template page's name.
            { "TemplateManagementVm", "SmsManagement.ViewModel.SmsAccountViewModel, SmsManagement" },
        };

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            IUnityContainer container = new UnityContainer();
            container.RegisterInstance<IRegionManager>(new RegionManager());
            RegisterViewModels(container);
            ServiceLocator.SetLocatorProvider(() => new ContainerLocator(container));

            if (new LoginWindow().ShowDialog() != true)
            {
                Shutdown();
                return;
            }
            MainWindow = new MainWindow(container);
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
        }

        /// <summary>The container behind CommonServiceLocator, for the windows that look the region manager up there.</summary>
        private sealed class ContainerLocator : ServiceLocatorImplBase
        {
            private readonly IUnityContainer _container;

            public ContainerLocator(IUnityContainer container)
            {
                _container = container;
            }

            protected override object DoGetInstance(Type serviceType, string key)
            {
                return _container.Resolve(serviceType, key);
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                return new[] { _container.Resolve(serviceType, null) };
            }
        }

        /// <summary>Registers each listed view model whose type can be loaded, under its name; a type that cannot be loaded is skipped.</summary>
        private static void RegisterViewModels(IUnityContainer container)
        {
            for (int i = 0; i < SharedViewModels.GetLength(0); i++)
            {
                Type type = Type.GetType(SharedViewModels[i, 1]);
                if (type != null)
                    container.RegisterInstance(type, SharedViewModels[i, 0], container.Resolve(type, null));
            }
            for (int i = 0; i < ViewModels.GetLength(0); i++)
            {
                Type type = Type.GetType(ViewModels[i, 1]);
                if (type != null)
                    container.RegisterType(type, type, ViewModels[i, 0]);
            }
        }
    }
}
