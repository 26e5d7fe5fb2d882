/*
 * Hosts the SMS module's tabbed workspace of page view models. Reading StoreWorkSpaces for the
 * first time resolves the five pages from Unity, starts watching collection changes and opens the
 * home page. AddTabItemHandle uses the fields that this first read fills, so it needs
 * StoreWorkSpaces to have been read already. AddTabItemCommand passes a tab key to
 * AddTabItemHandle, which adds the matching page if no open tab has its display name, then makes
 * that page the collection view's current item. A page's RequestClose disposes the page and
 * removes it from the collection.
 */
using Common;
using Common.ViewModelBase;
using Model.HotelService;
using Model.ServiceConnect;
using Model.SmsModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using SmsManagement.Bussiness;
using Common.Event;

namespace SmsManagement.ViewModel
{
    public class SmsMainViewModel : BaseViewModel
    {
        private IUnityContainer _unity;
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// The container is kept because the pages are resolved later, inside the StoreWorkSpaces
        /// getter.
        /// </summary>
        public SmsMainViewModel(IUnityContainer unity, IRegionManager region)
        {
            DisPlayName = "小飞鸽";
            _unity = unity;
            _regionManager = region;
        }

        public ICommand AddTabItemCommand
        {
            // A new DelegateCommand is built on each read; its string parameter is the tab key
            // used by AddTabItemHandle.
            get { return new DelegateCommand<string>(AddTabItemHandle); }
        }

        #region  默认页面
        /// <summary>
        /// These fields stay null until StoreWorkSpaces is first read. Because they keep the same
        /// instances, reopening a closed tab adds the same object back.
        /// </summary>
        private SmaMainPageViewModel smsMainPage;/*主页*/
        private SmsSearchViewModel smsSearchvM;/*短信查询*/
        private TemplateManagementVm templateManagementVm;/*模板管理*/
        private SmsBussinessVm smsBussinessVm;/*业务设置*/
        private SmsAccountViewModel smsmAccountVml;/*账户管理*/
        #endregion

        /// <summary>
        /// Each key is checked against the page's display name, not the key itself. For example,
        /// "业务" looks for "业务设置", the DisPlayName of SmsBussinessVm. The page is refreshed only
        /// when it is added, and an already-open page is just selected. With an unknown key,
        /// baseViewModel stays the new BaseViewModel created here, which is not in the collection.
        /// </summary>
        public void AddTabItemHandle(string str)
        {
            BaseViewModel baseViewModel =new BaseViewModel();
            switch (str)
            {
                case "首页":
                    {
                        if (
                        _storeWorkSpaces.FirstOrDefault(
                            s => s.DisPlayName == "首页") == null)
                        {
                            _storeWorkSpaces.Add(smsMainPage);
                            baseViewModel = smsMainPage;
                            smsMainPage.Refsher();
                        }
                        else
                        {
                            baseViewModel = smsMainPage;
                        }
                    }
                    break;
                case "查询":
                    {
                        if (
                        _storeWorkSpaces.FirstOrDefault(
                            s => s.DisPlayName == "短信查询") == null)
                        {
                            _storeWorkSpaces.Add(smsSearchvM);
                            baseViewModel = smsSearchvM;
                            smsSearchvM.Refsher();
                        }
                        else
                        {
                            baseViewModel = smsSearchvM;
                        }
                        break;
                    }
                case "模板":
                    {
                        if (
                        _storeWorkSpaces.FirstOrDefault(
                            s => s.DisPlayName == "模板管理") == null)
                        {
                            _storeWorkSpaces.Add(templateManagementVm);
                            baseViewModel = templateManagementVm;
                            templateManagementVm.Refresh();
                            
                        }
                        else
                        {
                            baseViewModel = templateManagementVm;
                        }
                        break;
                    }
                case "业务":
                    {
                        if (
                        _storeWorkSpaces.FirstOrDefault(
                            s => s.DisPlayName == "业务设置") == null)
                        {
                            _storeWorkSpaces.Add(smsBussinessVm);
                            baseViewModel = smsBussinessVm;
                            smsBussinessVm.Refsher();
                        }
                        else
                        {
                            baseViewModel = smsBussinessVm;
                        }
                        break;
                    }
                // The account page is added without any refresh call.
                case "账户":
                    {
                        if (
                    _storeWorkSpaces.FirstOrDefault(
                        s => s.DisPlayName == "账户管理") == null)
                        {
                            _storeWorkSpaces.Add(smsmAccountVml);
                            baseViewModel = smsmAccountVml;
                        }
                        else
                        {
                            baseViewModel = smsmAccountVml;
                        }
                        break;
                    }
               
            }
               
            // This is the default view that WPF bindings to _storeWorkSpaces share, so moving its
            // current item selects the shown page.
            var view = CollectionViewSource.GetDefaultView(_storeWorkSpaces);
            view.MoveCurrentTo(baseViewModel);
        }

        /// <summary>
        /// 所有的标签页
        /// </summary>
        private ObservableCollection<BaseViewModel> _storeWorkSpaces;

        public ObservableCollection<BaseViewModel> StoreWorkSpaces
        {
            get
            {
                if (_storeWorkSpaces == null)
                {
                    _storeWorkSpaces = new ObservableCollection<BaseViewModel>();
                    // The handler is attached before the home page is added, so the home page's
                    // RequestClose is wired as well.
                    _storeWorkSpaces.CollectionChanged += OnWorkspacesChanged;
                    // Each page is resolved by a registration name. The resolved instances are
                    // kept in the fields above so AddTabItemHandle can add them later.
                    smsMainPage = _unity.Resolve<SmaMainPageViewModel>("SmaMainPageViewModel");
                    smsSearchvM = _unity.Resolve<SmsSearchViewModel>("SmsSearchViewModel");
                    smsBussinessVm = _unity.Resolve<SmsBussinessVm>("SmsBussinessVm");
                    templateManagementVm = _unity.Resolve<TemplateManagementVm>("TemplateManagementVm");
                    smsmAccountVml = _unity.Resolve<SmsAccountViewModel>("TemplateManagementVm");
                    _storeWorkSpaces.Add(smsMainPage);
                   var view= CollectionViewSource.GetDefaultView(_storeWorkSpaces);
                    // The home page is refreshed only here at creation, and again when
                    // AddTabItemHandle adds it back after it was closed.
                    smsMainPage.Refsher();
                }
                return _storeWorkSpaces;
            }
        }

        /// <summary>
        /// Add events carry NewItems and Remove events carry OldItems. A Reset, such as from Clear,
        /// carries neither, so no handler is detached in that case.
        /// </summary>
        void OnWorkspacesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Count != 0)
                foreach (Object workspace in e.NewItems)
                {
                    ((BaseViewModel)workspace).RequestClose += OnWorkspaceRequestClose;
                }
            if (e.OldItems != null && e.OldItems.Count != 0)
                foreach (BaseViewModel workspace in e.OldItems)
                {
                    workspace.RequestClose -= OnWorkspaceRequestClose;
                }
        }

        private void OnWorkspaceRequestClose(object sender, EventArgs e)
        {
            // The sender is expected to be a page in this collection. Removing it raises
            // CollectionChanged, which detaches this handler from it.
            BaseViewModel workspace = sender as BaseViewModel;
            workspace.Dispose();
            this.StoreWorkSpaces.Remove(workspace);
        }


        /// <summary>
        /// A public delegate field, not an event, so any caller can replace it as well as add to
        /// it.
        /// </summary>
        public EventHandler<CustomEventArgs> NotfityStoreManagerEvent;

        protected virtual void OnNotfityStoreManagerEvent(CustomEventArgs args)
        {
            // The handler is copied to a local first so it cannot become null between the check
            // and the call.
            var handle = NotfityStoreManagerEvent;
            if (handle != null)
            {
                handle(this,args);
            }
        }
      
       
    }
}
