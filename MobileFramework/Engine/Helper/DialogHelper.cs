/*
 * Keeps one shared loading dialog from Acr.UserDialogs, counted so that nested show and hide calls
 * share a single dialog. LoadingDialogShow raises the counter under progressLock and creates the
 * dialog only when none is open. LoadingDialogHide lowers the counter and, once it reaches zero,
 * schedules disposal on the main thread through AppEngine, checking the state again under the same
 * lock. The task helpers put a show before the given tasks and a hide after them. The alerts are
 * always raised on the main thread.
 */
using Acr.UserDialogs;
using MobileFramework.Localization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MobileFramework.Engine.Helper
{
    public class DialogHelper
    {
        public static DialogHelper Instance { get; } = new DialogHelper();
        //Progress
        private int progressOpenedCounter = 0;
        private IProgressDialog lastProgressOpened = null;
        private readonly object progressLock = new object();
        private DialogHelper() { }

        /// <summary>
        /// Shows the dialog, then waits for all tasks on a worker thread before hiding it; a failed
        /// task still hides it, and its error fails the returned task.
        /// </summary>
        public Task StartTasksWithLoadingDialogAsync(Task[] tasks)
        {
            Task task = null;            
            LoadingDialogShow();
            {
                task = new Task(() =>
                {
                    try
                    {
                        Task.WaitAll(tasks);
                    }
                    finally
                    {
                        LoadingDialogHide();
                    }
                });                
            }
            // Start queues the wrapper on the default scheduler, so Task.WaitAll blocks a pool
            // thread rather than the caller; a task that is never started would never hide the
            // dialog.
            task.Start();
            return task;
        }
        public Task StartTasksWithLoadingDialogAsync(IList<Task> tasks)
        {
            Task task = null;
            LoadingDialogShow();
            {
                // The hide runs after all tasks finish, whether they succeed or fail; a failure is
                // then passed on to the returned task.
                task = Task.WhenAll(tasks).ContinueWith(x =>
                {
                    LoadingDialogHide();
                    // GetResult rethrows the first failure of the WhenAll task without its
                    // AggregateException wrapper; an empty list completes at once, so the dialog
                    // is shown and hidden straight away.
                    x.GetAwaiter().GetResult();
                });
            }
            return task;
        }
        /// <summary>
        /// Because it is async void, callers cannot await it or catch its errors, so failures are
        /// logged here; the dialog is hidden whatever the outcome.
        /// </summary>
        public async void StartTaskWithLoadingDialog(Task task)
        {
            LoadingDialogShow();
            {
                await task.ContinueWith(x =>
                {
                    LoadingDialogHide();
                });
                // A cancelled task has no Exception, so cancellation hides the dialog without
                // logging anything.
                if (task.Exception != null)
                {
                    // Logs the real cause instead of the AggregateException wrapper when there is
                    // one.
                    var exc = task.Exception.InnerException != null ? task.Exception.InnerException : task.Exception;
                    Logger.Instance.Error($"Error in internal action: {exc.Message}", exc, true);
                }
            }
        }
        //***DIALOGS*****
        public IProgressDialog LoadingDialogShow(string message=null)
        {
            lock (progressLock)
            {
                // The counter goes up even when the open dialog is reused, so each show needs its
                // own hide: two shows give a counter of 2 and one dialog, the first hide leaves 1,
                // and the second schedules the disposal.
                progressOpenedCounter++;
                if (lastProgressOpened != null)
                {
                    return lastProgressOpened;                
                }
                // Reached only when no dialog is open, so a message passed while one is showing
                // does not change the existing title.
                if(String.IsNullOrWhiteSpace(message))
                    message = I18n.Translate("LABEL_LOADING");
                var options = new ProgressDialogConfig()
                    .SetTitle(message)
                    .SetIsDeterministic(false)
                    .SetMaskType(MaskType.None);
                lastProgressOpened = UserDialogs.Instance.Progress(options);
                lastProgressOpened.Show();
                return lastProgressOpened;
            }
        }

        public void LoadingDialogHide(Boolean forceHide = false)
        {
            lock (progressLock)
            {
                // forceHide drops every outstanding show at once, and the clamp stops extra hides
                // from pushing the counter below zero, so the next show counts from 1 again.
                progressOpenedCounter--;
                if (forceHide)
                {
                    progressOpenedCounter = 0;
                }
                if (progressOpenedCounter < 0)
                {
                    progressOpenedCounter = 0;
                }
                // Only the last hide disposes the dialog, on the main thread, and then resets the
                // state, unless a show has taken the dialog again in the meantime.
                if (lastProgressOpened != null && progressOpenedCounter == 0)
                {
                    AppEngine.BeginInvokeOnMainThread(new Action(() =>
                    {
                        AppEngine.BeginAsyncAction(new Action(() =>
                        {
                            lock (progressLock)
                            {
                                if (lastProgressOpened == null || progressOpenedCounter > 0)
                                    return;
                                try
                                {
                                    // A failed dispose is only logged; the state is reset below
                                    // either way, so the next show creates a new dialog.
                                    if (lastProgressOpened.IsShowing)
                                    {
                                        lastProgressOpened.Dispose();
                                    }                            
                                }
                                catch (Exception ex)
                                {
                                    Logger.Instance.Error($"Exception in dispose loaded dialog", ex, false);
                                }
                                lastProgressOpened = null;
                                progressOpenedCounter = 0;
                            }
                        }));
                    }));
                }
            }
        }

        /// <summary>
        /// Shows a translated "not available" alert with the given title and a close button.
        /// </summary>
        public void NotImplemented(String title)
        {
            AppEngine.BeginInvokeOnMainThread(new Action(() =>
            {
                UserDialogs.Instance.Alert(new AlertConfig().
                    SetTitle(title).
                    SetMessage(I18n.Translate("MESSAGE_FUNCTION_NOT_AVAILABLE")).
                    SetOkText(I18n.Translate("BUTTON_CLOSE")));
            }));
        }
        /// <summary>
        /// The optional action runs when the user taps the close button.
        /// </summary>
        public void Alert(String title, String message, Action action=null)
        {
            AppEngine.BeginInvokeOnMainThread(new Action(() =>
            {
                UserDialogs.Instance.Alert(new AlertConfig().
                    SetTitle(title).
                    SetMessage(message).
                    SetOkText(I18n.Translate("BUTTON_CLOSE")).
                    SetAction(action));
            }));
        }
    }
}
