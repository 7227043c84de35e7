/*
 * Drives page navigation by either replacing the application's MainPage or pushing onto the
 * container it currently holds, which is a NavigationPage, the Detail of a MasterDetailPage, or
 * neither, in which case the new page becomes MainPage. Module requests pass through
 * GoTo(IAppModule), which fills the module's options, can run its starter's async action chain,
 * and then hands off to GoToDirect, which makes the UI change in a callback queued on the main
 * thread. The _openInProgress flag is shared by both methods so that a module navigation is
 * dropped while another is still in flight. Modal pages are recorded newest-first in
 * ModalOPagesPipe by ModalOpen and ModalCloseAsync, and BackClickCounter drives the Android
 * double-press-to-exit rule in BackButtonAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FormsPlugin.Iconize;
using MobileFramework.Config;
using MobileFramework.Config.Module;
using MobileFramework.Engine.Analytics;
using MobileFramework.Engine.Module;
using MobileFramework.Engine.PageNavigation;
using MobileFramework.Engine.Utility;
using MobileFramework.Forms;
using MobileFramework.Localization;
using MobileFramework.OnPlatform;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace MobileFramework.Engine
{
    public class Navigation
    {
        private AppEngine appEngine;

        internal Navigation(AppEngine appEngine)
        {
            this.appEngine = appEngine;
            // Index 0 is always the most recently opened modal: ModalOpen inserts there and
            // ModalCloseAsync removes from there.
            ModalOPagesPipe = new List<Page>();
        }

        /// <summary>
        /// Set by GoTo(IAppModule) and GoToDirect and cleared when a push task finishes, when the
        /// page is assigned or when an exception is caught. While it is true, further
        /// GoTo(IAppModule) calls are logged and dropped, not queued.
        /// </summary>
        private bool _openInProgress;

        /// <summary>
        /// Counts consecutive back presses on the root page. Every navigation method here resets it
        /// to 0, so only presses with no navigation in between add up.
        /// </summary>
        public int BackClickCounter { get; private set; }
        public List<Page> ModalOPagesPipe { get; private set; }

        /// <summary>
        /// Runs synchronously on the calling thread. Wait() blocks until the message download
        /// completes, so the caller does not continue until both user info and messages are
        /// available.
        /// </summary>
        private void CompleteApplicationSetupLoadingRemoteData()
        {
            // Carico UserInfo se non presenti.
            if (!appEngine.AuthService.IsValidUserInfo)
                appEngine.AuthService.LoadUserInfoSync();

            // Carico Messaggi dopo il completamento delle impostazioni
            appEngine.PushMessageManager.GetMessagesFromServerAsync().Wait();
        }

        /// <summary>
        /// Uses the fixed key "Module" as the namespace; the two-argument overload lets the caller
        /// choose it.
        /// </summary>
        public AppModuleConfig GetModuleConfig(string appModuleName)
        {
            return appEngine.ModuleMapping.GetModule(appModuleName).GetModuleConfig("Module");
        }

        public AppModuleConfig GetModuleConfig(string defaultNamespace, string appModuleName)
        {
            return appEngine.ModuleMapping.GetModule(appModuleName).GetModuleConfig(defaultNamespace);
        }

        /// <summary>
        /// Shows the root module that matches the login state as MainPage, then disposes the root
        /// page of the other module so the unused tree is not kept alive.
        /// </summary>
        public void GoToRoot()
        {
            var moduleMapping = appEngine.ModuleMapping;
            ResetBackClickCounter();

            // When logged in, user info and messages are loaded synchronously before the page
            // switch, so the home shows the unread badge when it first appears.
            if (appEngine.IsLogged)
            {
                CompleteApplicationSetupLoadingRemoteData();
                GoToMainPage(moduleMapping.RootLoggedModule);
                moduleMapping.RootAnonymousModule.DisposeRootPage();
            }
            else
            {
                GoToMainPage(appEngine.ModuleMapping.RootAnonymousModule);
                moduleMapping.RootLoggedModule.DisposeRootPage();
            }
        }

        /// <summary>
        /// The string overloads look the module up by name in ModuleMapping and open it as a normal
        /// push, never as main page and never as modal.
        /// </summary>
        public void GoTo(string appModuleName, bool master, DinamicRunModuleOptions runOptions = null)
        {
            GoTo(appEngine.ModuleMapping.GetModule(appModuleName), master, runOptions, false, false);
        }

        public void GoTo(string appModuleName, DinamicRunModuleOptions runOptions)
        {
            GoTo(appEngine.ModuleMapping.GetModule(appModuleName), false, runOptions, false, false);
        }

        public void GoTo(string appModuleName)
        {
            GoTo(appEngine.ModuleMapping.GetModule(appModuleName), false, null, false, false);
        }

        /// <summary>
        /// The callback is attached only when the module implements
        /// IWithResponseService&lt;Result&gt;. Otherwise it is dropped without notice and the
        /// module still opens as a modal.
        /// </summary>
        public void GoToModal<Result>(string appModuleName, Action<Result> response, bool master = false, DinamicRunModuleOptions runOptions = null)
        {
            var app = appEngine.ModuleMapping.GetModule(appModuleName);
            
            if (app is IWithResponseService<Result>)
                ((IWithResponseService<Result>) app).ServiceResponse = response;

            GoTo(app, master, runOptions, false, true);
        }

        /// <summary>
        /// Passing mainPage as true makes GoToDirect replace MainPage instead of pushing onto the
        /// current stack.
        /// </summary>
        private void GoToMainPage(IAppModule appModule, DinamicRunModuleOptions runOptions = null)
        {
            GoTo(appModule, false, runOptions, true);
        }

        public bool IsOpenInProgress {
            get
            {
                return _openInProgress; 
            }
        }

        /// <summary>
        /// Entry point for opening a module. Only exceptions thrown synchronously in this method
        /// are caught here; the starter chain and the queued main-thread work run later, outside
        /// this try block.
        /// </summary>
        public void GoTo(IAppModule appModule, bool master = false, DinamicRunModuleOptions runOptions = null, bool mainPage = false, bool openAsModal = false)
        {
            try
            {
                // Reentry guard: a second call made before the first navigation has cleared the
                // flag is dropped, for example a double tap on a menu item.
                if (_openInProgress)
                {
                    Logger.Instance.Warn("GoTo in progress, stop this!");
                    return;
                }

                _openInProgress = true;

                if (appModule.AppOptions == null)
                {
                    appModule.AppOptions = new AppModuleOptions();
                }

                // RunOptions is replaced on every call, so options from an earlier open never
                // carry over; a null argument gives a fresh default instance.
                appModule.AppOptions.RunOptions = runOptions == null ? new DinamicRunModuleOptions() : runOptions;

                // With a starter, the page opens only after the starter's async action sequence
                // calls afterAllActions. Until then the flag stays set and other GoTo(IAppModule)
                // calls are dropped.
                if (appModule.SetupModuleStarter != null)
                {
                    var starter = appModule.SetupModuleStarter;
                    starter.Options = appModule.AppOptions;
                    starter.RunOptions = appModule.AppOptions.RunOptions;
                    starter.ChangeLocalLocalizationCoordinate();
                    Action<ActionChainResult> afterAllActions = (ActionChainResult result) =>
                    {
                        // checkOpenInProgress is false because this method has already set the
                        // flag itself, and GoToDirect would otherwise reject its own navigation.
                        GoToDirect(appModule, master, false, mainPage, openAsModal);
                    };

                    starter.StartActionSequence(
                        LaunchMode.Async, // Modo di esecuzione
                        afterAllActions   // Azione da eseguire al termine
                    ); 
                }
                else
                {
                    GoToDirect(appModule, master, false, mainPage, openAsModal);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance?
                    .Error("Error in AppEngine.Navigation.GoTo(...) with AppModule", ex, true)?
                    .TrackError("Error in AppEngine.Navigation.GoTo(...) with AppModule", ex)?
                    .TrackAnalyticsError("Error in AppEngine.Navigation.GoTo(...) with AppModule", ex);

                // Clearing the flag here keeps a failed open from blocking every later module
                // navigation.
                _openInProgress = false;
            }
        }

        /// <summary>
        /// Clears _openInProgress on every path that it handles, sometimes only after a push task
        /// completes through ContinueWith, which runs whether the push succeeds or fails.
        /// </summary>
        protected void GoToDirect(IAppModule appModule, bool master, bool checkOpenInProgress, bool useAsMainPage, bool openAsModal)
        {
            try
            {
                if (checkOpenInProgress && _openInProgress)
                {
                    Logger.Instance.Warn("GoTo in progress, stop this!");
                    return;
                }

                _openInProgress = true;
                // Registers the view for analytics before the page is built and does not wait for
                // the call to finish.
                appEngine.AnalyticsManager.RegisterAsync(TraceType.ViewIn, appModule.Name);
                
                if (openAsModal)
                {
                    // For a modal, the root page is built on the calling thread. Back-button
                    // override is turned off because a modal is closed with ModalCloseAsync and is
                    // not popped like a pushed page.
                    Page page = appModule.OpenRootPage();
                    var contentPage = page as ContentPageEngine;
                    if (contentPage != null)
                    {
                        contentPage.EnableBackButtonOverride = false;
                    }

                    AppEngine.BeginInvokeOnMainThread(async () =>
                    {
                        if (page != null)
                            ModalOpen(() => page, true);
                        // The flag is cleared as soon as ModalOpen returns. ModalOpen queues its
                        // own push, so the modal may not be on screen yet when new navigation is
                        // allowed again.
                        _openInProgress = false;
                    });
                    
                    return;
                }

                AppEngine.BeginInvokeOnMainThread(async () =>
                {
                    ResetBackClickCounter();
                    if (useAsMainPage)
                    {
                        Page page = appModule.OpenRootPage();
                        if (page != null)
                        {
                            // With ForceNavigationIfMainPage set, a bare page is wrapped in an
                            // IconNavigationPage so later GoTo calls have a stack to push onto.
                            // Pages that already are navigation or master-detail containers are
                            // used unchanged.
                            if (appModule.ForceNavigationIfMainPage && !(page is IconNavigationPage) && !(page is NavigationPage) && !(page is MasterDetailPage))
                            {
                                Logger.Instance.Info("Main page is not IconNavigationPage: trasformation");
                                var iconPage = new IconNavigationPage(page);
                                StaticDesigner.OnPlatform.Designer.SetupStatusBar(iconPage);

                                MainPage = iconPage;
                            }
                            else
                            {
                                MainPage = page;
                            }
                        }

                        // Runs even when OpenRootPage returned null, in which case MainPage is
                        // left unchanged.
                        _openInProgress = false;
                    }
                    else if (MainPage is IconNavigationPage)
                    {
                        Page page = appModule.OpenRootPage();
                        if (page != null)
                        {
                            // The flag is cleared only when the push task ends, so a second GoTo
                            // made during the push animation is still rejected.
                            await ((IconNavigationPage)MainPage).PushAsync(page).ContinueWith(x => _openInProgress = false);
                        }
                        else
                            _openInProgress = false;
                    }
                    else if (MainPage is NavigationPage)
                    {
                        Page page = appModule.OpenRootPage();
                        if (page != null)
                            await ((NavigationPage)MainPage).PushAsync(page).ContinueWith(x => _openInProgress = false);
                        else
                            _openInProgress = false;
                    }
                    else if (MainPage is MasterDetailPage)
                    {
                        var mainPage = (MasterDetailPage)MainPage;
                        // A logout module is never shown as a page. Choosing it from the menu runs
                        // DoLogout(false) directly.
                        if (appModule is ILogoutModule)
                        {
                            ((ILogoutModule) appModule).DoLogout(false);
						    _openInProgress = false;
                        }
                        else if (master)
                        {
                            // master means the module replaces the whole Detail instead of being
                            // pushed onto it.
                            Page page = appModule.OpenRootPage();
                            if (page != null)
                            {
                                var contentPage = page as ContentPageEngine;
                                if (contentPage != null)
                                {
                                    contentPage.EnableBackButtonOverride = false;            
                                }
                                // The Detail swap is queued again on the main thread, so the flag
                                // below is cleared before the new Detail is in place.
                                AppEngine.BeginInvokeOnMainThread(() =>
                                {
                                    var detailPage = new IconNavigationPage(page);
                                    StaticDesigner.OnPlatform.Designer.SetupStatusBar(detailPage);
                                    ((MasterDetailPage)MainPage).Detail = detailPage;
                                });
                            }

                            _openInProgress = false;
                        }
                        else
                        {
                            // Detail is a NavigationPage (an IconNavigationPage when set by the
                            // master branch above).
                            Page page = appModule.OpenRootPage();
                            if (page != null)
                                await ((NavigationPage)mainPage.Detail)
                                    .PushAsync(page).ContinueWith(x => _openInProgress = false);
                            else
                                _openInProgress = false;
                        }
						
                        // Closes the master menu after any of the three branches, so the user sees
                        // the Detail after picking an item.
                        mainPage.IsPresented = false;
                    }
                    else
                    {
                        // No navigation container is present, so the module's root page simply
                        // replaces MainPage.
                        Page page = appModule.OpenRootPage();
                        if (page != null)
                            MainPage = page;

                        _openInProgress = false;
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Instance?
                    .Error("Error in GoToDirect with AppModule", ex, true)?
                    .TrackError("Error in GoToDirect with AppModule", ex)?
                    .TrackAnalyticsError("Error in GoToDirect with AppModule", ex);

                _openInProgress = false;
            }
        }

        /// <summary>
        /// A null starter opens the page at once. Otherwise the page opens once the starter's async
        /// action chain has finished. The _openInProgress guard is not used on this path.
        /// </summary>
        public void GoTo(Func<Page> fpage, PageStarter starter)
        {
            if (starter == null)
            {
                GoTo(fpage);
                return;
            }
            
            Action<ActionChainResult> afterAllActions = (ActionChainResult result) =>
            {
                GoTo(fpage);
            };

            starter.StartActionSequence(
                LaunchMode.Async, // Modo di esecuzione
                afterAllActions   // Azione da eseguire al termine
            ); 
        }

        /// <summary>
        /// The page factory runs on the main thread, and the push is queued again on the main
        /// thread after it. Pushes onto a plain navigation stack are not animated, while the
        /// MasterDetailPage branch animates its push.
        /// </summary>
        public void GoTo(Func<Page> fpage)
        {
            AppEngine.BeginInvokeOnMainThread(() =>
            {
                Page page = fpage();
                const bool animated = false;

                AppEngine.BeginInvokeOnMainThread(async () =>
                {
                    NavigationPage.SetBackButtonTitle(page, "");
                    ResetBackClickCounter();
                    if (MainPage is IconNavigationPage)
                    {
                        await ((IconNavigationPage) MainPage).PushAsync(page, animated);
                    }
                    else if (MainPage is NavigationPage)
                    {
                        await ((NavigationPage) MainPage).PushAsync(page, animated);
                    }
                    else if (MainPage is MasterDetailPage)
                    {
                        var masterDetailPage = (MasterDetailPage) MainPage;
                        // Assumes Detail is a NavigationPage; any other Detail type makes this
                        // cast throw inside the queued callback.
                        await ((NavigationPage) masterDetailPage.Detail).Navigation.PushAsync(page, true);
                        masterDetailPage.IsPresented = false;
                    }
                    else
                    {
                        MainPage = page;
                    }

                    // OnOpenAsync runs on a thread-pool task started after the push and is not
                    // awaited, so it must not touch UI elements without marshalling back to the
                    // main thread.
                    var openAsyncPage = page as IWithOpenAsyncPage;
                    if (openAsyncPage != null)
                    {
                        Logger.Instance.Info("Execute OnOpenAsync method of CHILD page");
                        Task task = new Task(() => {
                            openAsyncPage.OnOpenAsync();
                        });
                        task.Start();
                    }
                });
            });
        }

        /// <summary>
        /// With toRoot, only GoBackToRoot is queued; otherwise a single pop.
        /// </summary>
        public void GoBack(bool toRoot = false)
        {
            if (toRoot)
            {
                GoBackToRoot();
                return;
            }
            
            // The pop is queued on the main thread and its task is not awaited, so the page may
            // still be on the stack when this method returns.
            AppEngine.BeginInvokeOnMainThread(() =>
            {
                ResetBackClickCounter();
                if (MainPage is NavigationPage)
                {
                    ((NavigationPage) MainPage).PopAsync();
                }
                else if (MainPage is MasterDetailPage)
                {
                    ((NavigationPage) ((MasterDetailPage) MainPage).Detail).PopAsync();
                }
                Logger.Instance.Warn("No page to GoBack!");
            });
        }

        /// <summary>
        /// Returns to the first page of the active navigation stack, either MainPage itself or the
        /// Detail of a MasterDetailPage.
        /// </summary>
        public void GoBackToRoot()
        {
            AppEngine.BeginInvokeOnMainThread(async () =>
            {
                ResetBackClickCounter();
                if (MainPage is NavigationPage)
                {
                    await ((NavigationPage)MainPage).PopToRootAsync();
                }
                else if (MainPage is MasterDetailPage)
                {
                    await ((NavigationPage)((MasterDetailPage)MainPage).Detail).PopToRootAsync();
                }
                Logger.Instance.Warn("No page to GoBack!");
            });
        }

        /// <summary>
        /// fpage runs on the calling thread. If the newest modal has the same type name as the new
        /// page, the call is ignored, so opening the same modal screen twice in a row adds only one
        /// entry.
        /// </summary>
        public void ModalOpen(Func<Page> fpage, bool animated = true)
        {
            Page page = fpage();

            if (ModalOPagesPipe.Any() && ModalOPagesPipe.First().GetType().Name == page.GetType().Name)
            {
                Logger.Instance.Warn("Page '" + page.GetType().Name + "' just in modal pipe");
                return;
            }

            AppEngine.BeginInvokeOnMainThread(async () =>
            {
                // The page is recorded before the push so that ModalCloseAsync pops both the modal
                // and its entry at index 0 together.
                ModalOPagesPipe.Insert(0, page);
				
                // Each modal is wrapped in its own IconNavigationPage, which gives the modal a
                // navigation bar and its own push stack.
                var formsPage = new IconNavigationPage(page);
                StaticDesigner.OnPlatform.Designer.SetupStatusBar(formsPage);

                if (MainPage is IconNavigationPage)
                {
                    await ((IconNavigationPage) MainPage).Navigation.PushModalAsync(formsPage, animated);
                }
                else if (MainPage is NavigationPage)
                {
                    await ((NavigationPage) MainPage).Navigation.PushModalAsync(formsPage, animated);
                }
                else if (MainPage is MasterDetailPage)
                {
                    await ((NavigationPage) ((MasterDetailPage) MainPage).Detail).Navigation.PushModalAsync(formsPage,
                        animated);
                }
                else
                {
                    await MainPage.Navigation.PushModalAsync(formsPage, animated);
                }
            });
        }

        /// <summary>
        /// Expects at least one entry in ModalOPagesPipe. With an empty list, RemoveAt(0) throws
        /// inside the main-thread callback after the pop has run.
        /// </summary>
        public void ModalCloseAsync(Action afterClose = null)
        {
            AppEngine.BeginInvokeOnMainThread(async () =>
            {
                if (MainPage is IconNavigationPage)
                {
                    await ((IconNavigationPage)MainPage).Navigation.PopModalAsync();
                }
                else if (MainPage is NavigationPage)
                {
                    await ((NavigationPage)MainPage).Navigation.PopModalAsync();
                }
                else if (MainPage is MasterDetailPage)
                {
                    await ((NavigationPage)((MasterDetailPage)MainPage).Detail).Navigation.PopModalAsync();
                }
                else
                {
                    await MainPage.Navigation.PopModalAsync();
                }

                // Runs after the pop has finished, so afterClose sees the pipe and the screen in
                // the same state.
                ModalOPagesPipe.RemoveAt(0);
                if (afterClose != null)
                {
                    afterClose();
                }
            });
        }

        /// <summary>
        /// Increments first, then compares. With value 2, the first press sets the counter to 1 and
        /// returns false, and the second sets it to 2 and returns true.
        /// </summary>
        public bool ClickOnExitWithoutNavigate(int value)
        {
            BackClickCounter++;
            if (BackClickCounter >= value)
            {
                return true;
            }
            return false;
        }

        internal void ResetBackClickCounter()
        {
            BackClickCounter = 0;
        }

        /// <summary>
        /// Returns the page the user sees: the top of a navigation stack, the top of the Detail
        /// stack, the Detail itself when it is not a NavigationPage, or MainPage as it stands.
        /// </summary>
        public Page CurrentPage
        {
            get
            {
                if (MainPage is IconNavigationPage)
                {
                    return ((IconNavigationPage)MainPage).CurrentPage;
                }
                if (MainPage is NavigationPage)
                {
                    return ((NavigationPage)MainPage).CurrentPage;
                }
                if (MainPage is MasterDetailPage)
                {
                    var page = ((MasterDetailPage) MainPage).Detail;
                    return page as NavigationPage != null ? ((NavigationPage) page).CurrentPage : page;
                }
                return MainPage;
            }
        }

        /// <summary>
        /// Forwards to the running application's MainPage, so every assignment here changes the
        /// page on screen.
        /// </summary>
        public Page MainPage
        {
            get
            {
                return appEngine.CurrentApp.MainPage;
            }
            set
            {
                appEngine.CurrentApp.MainPage = value;
            } 
        }

        /// <summary>
        /// A stack holding only its root page has a count of 1. Any other MainPage type has no
        /// stack and counts as root.
        /// </summary>
        public bool IsOnRoot()
        {
            if (MainPage is NavigationPage)
            {
                return ((NavigationPage) MainPage).Navigation.NavigationStack.Count <= 1;
            }
            if (MainPage is MasterDetailPage)
            {
                return ((MasterDetailPage) MainPage).Detail.Navigation.NavigationStack.Count <= 1;
            }
            return true;
        }


        /// <summary>
        /// Always returns true. On Android, off the root it delegates to the page's OnGoBack or
        /// pops one page. On the root it applies double-press-to-exit. On other platforms it does
        /// nothing.
        /// </summary>
        public bool BackButtonAction()
        {
            if (StaticInfo.PlatformAndroid)
            {
                if (!IsOnRoot())
                {
                    // A ContentPageEngine handles back itself through OnGoBack instead of this
                    // class popping it.
                    if (CurrentPage is ContentPageEngine)
                    {
                        ((ContentPageEngine) CurrentPage).OnGoBack();
                        return true;
                    }
                    GoBack();
                    return true;
                }

                // The second consecutive press on the root kills the app. Because the counter
                // stays at 2 or higher, the toast below does not show again.
                if (ClickOnExitWithoutNavigate(2))
                {
                    Device.BeginInvokeOnMainThread(() => {
                        DependencyService.Get<IPlatformHelper>().KillApplication();
                    });
                }
                // Only the first press shows the exit hint. A failure to show the toast is logged
                // and does not stop the back handling.
                if (BackClickCounter == 1)
                    try
                    {
                        UserDialogs.Instance.Toast(
                            new ToastConfig(I18n.Translate("TOAST_KILL_APP"))
                                .SetDuration(TimeSpan.FromSeconds(3))
                                .SetPosition(ToastPosition.Top)
                                .SetAction(x => { }));
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance?.Error("Error in open toast", ex, true)?.TrackError("Error in open toast", ex)?.TrackAnalyticsError("Error in open toast", ex);
                    }
            }
            return true;
        }
    }
}
