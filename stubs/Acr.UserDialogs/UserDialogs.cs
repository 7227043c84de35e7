// Stands in for the Acr.UserDialogs package (the phone's native dialogs). Every call records an
// open dialog; the device stand-in prints it, and a user's tap (or a test) answers it through
// DialogRecord.Tap. Nothing answers a dialog by itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        IDisposable Alert(AlertConfig config);
        Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null);
        IDisposable Confirm(ConfirmConfig config);
        IProgressDialog Progress(ProgressDialogConfig config);
        IDisposable Toast(ToastConfig config);
        IDisposable ActionSheet(ActionSheetConfig config);
        IDisposable DatePrompt(DatePromptConfig config);
        IDisposable TimePrompt(TimePromptConfig config);
    }

    public class UserDialogs : IUserDialogs
    {
        /// <summary>
        /// Unlike the Android library, where Instance throws until UserDialogs.Init has been called
        /// with an activity or application, this stub gives a ready instance from the start.
        /// </summary>
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        /// <summary>Raised for every recorded dialog (the device prints it).</summary>
        public static event Action<DialogRecord> DialogOpened;

        static readonly List<DialogRecord> open = new List<DialogRecord>();

        /// <summary>Snapshot of the dialogs still open, oldest first.</summary>
        public static IReadOnlyList<DialogRecord> OpenDialogs
        {
            get { lock (open) return open.ToArray(); }
        }

        internal static DialogRecord Open(string kind, string title, string message, IEnumerable<string> buttons, object value, Func<int, object, Action> answer)
        {
            var record = new DialogRecord(kind, title, message, buttons.ToList(), value, answer);
            lock (open) open.Add(record);
            DialogOpened?.Invoke(record);
            return record;
        }

        internal static void Remove(DialogRecord record)
        {
            lock (open) open.Remove(record);
        }

        public IDisposable Alert(AlertConfig config)
        {
            return Open("Alert", config.Title, config.Message, new[] { config.OkText }, null,
                (i, v) => () => config.OnAction?.Invoke());
        }

        /// <summary>Completes when the alert is tapped; cancelling the token closes the alert.</summary>
        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
        {
            var tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            var record = Open("Alert", config.Title, config.Message, new[] { config.OkText }, null,
                (i, v) => () =>
                {
                    config.OnAction?.Invoke();
                    tcs.TrySetResult(null);
                });
            cancelToken?.Register(() =>
            {
                record.Dispose();
                tcs.TrySetCanceled();
            });
            return tcs.Task;
        }

        public IDisposable Confirm(ConfirmConfig config)
        {
            return Open("Confirm", config.Title, config.Message, new[] { config.OkText, config.CancelText }, null,
                (i, v) => () => config.OnAction?.Invoke(i == 0));
        }

        /// <summary>The dialog shows at once; it stays recorded until it is disposed.</summary>
        public IProgressDialog Progress(ProgressDialogConfig config)
        {
            var dialog = new ProgressDialog(config);
            dialog.Show();
            return dialog;
        }

        /// <summary>The toast goes away when its duration ends; tapping its action runs the action.</summary>
        public IDisposable Toast(ToastConfig config)
        {
            var buttons = config.Action?.Text != null ? new[] { config.Action.Text } : new string[0];
            var record = Open("Toast", null, config.Message, buttons, null,
                (i, v) => () => config.Action.Action?.Invoke());
            Task.Delay(config.Duration).ContinueWith(t => record.Dispose());
            return record;
        }

        public IDisposable ActionSheet(ActionSheetConfig config)
        {
            var options = config.Options.ToList();
            if (config.Cancel != null)
                options.Add(config.Cancel.Value);
            // The sheet's Destructive option is never added to the buttons here, unlike the
            // library, which shows it as its own button, so only Options and Cancel can be tapped.
            return Open("ActionSheet", config.Title, config.Message, options.Select(o => o.Text), null,
                (i, v) => () => options[i].Action?.Invoke());
        }

        public IDisposable DatePrompt(DatePromptConfig config)
        {
            var buttons = config.IsCancellable ? new[] { config.OkText, config.CancelText } : new[] { config.OkText };
            return Open("DatePrompt", config.Title, null, buttons, config.SelectedDate,
                (i, v) =>
                {
                    var date = (DateTime?)v ?? config.SelectedDate ?? DateTime.Today;
                    // Unlike the library, whose native date picker keeps the choice between
                    // MinimumDate and MaximumDate, this stub lets a tap pass any date and throws
                    // when OK is tapped with a date outside that range.
                    if (i == 0 && (date.Date < config.MinimumDate?.Date || date.Date > config.MaximumDate?.Date))
                        throw new ArgumentOutOfRangeException(nameof(v), date, "The date is outside the prompt's range");
                    return () => config.OnAction?.Invoke(new DatePromptResult(i == 0, date));
                });
        }

        public IDisposable TimePrompt(TimePromptConfig config)
        {
            var buttons = config.IsCancellable ? new[] { config.OkText, config.CancelText } : new[] { config.OkText };
            return Open("TimePrompt", config.Title, null, buttons, config.SelectedTime,
                (i, v) =>
                {
                    var time = (TimeSpan?)v ?? config.SelectedTime ?? DateTime.Now.TimeOfDay;
                    if (i == 0 && (time.TotalMinutes < config.MinimumMinutesTimeOfDay || time.TotalMinutes > config.MaximumMinutesTimeOfDay))
                        throw new ArgumentOutOfRangeException(nameof(v), time, "The time is outside the prompt's range");
                    return () => config.OnAction?.Invoke(new TimePromptResult(i == 0, time));
                });
        }

        class ProgressDialog : IProgressDialog
        {
            readonly ProgressDialogConfig config;
            DialogRecord record;

            public ProgressDialog(ProgressDialogConfig config)
            {
                this.config = config;
            }

            public bool IsShowing => record != null && record.IsOpen;

            public void Show()
            {
                lock (this)
                {
                    if (IsShowing)
                        return;
                    record = Open("Progress", config.Title, null, new string[0], null, null);
                }
            }

            public void Dispose()
            {
                record?.Dispose();
            }
        }
    }

    /// <summary>One dialog as the user sees it.</summary>
    public class DialogRecord : IDisposable
    {
        readonly Func<int, object, Action> answer;
        readonly object gate = new object();

        internal DialogRecord(string kind, string title, string message, IReadOnlyList<string> buttons, object value, Func<int, object, Action> answer)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons;
            Value = value;
            this.answer = answer;
            IsOpen = true;
        }

        /// <summary>"Alert", "Confirm", "Progress", "Toast", "ActionSheet", "DatePrompt", "TimePrompt"</summary>
        public string Kind { get; }
        public string Title { get; }
        public string Message { get; }
        /// <summary>The button / option texts a user can tap.</summary>
        public IReadOnlyList<string> Buttons { get; }
        /// <summary>The value a prompt opens with (DateTime? or TimeSpan?), else null.</summary>
        public object Value { get; }
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Closes the dialog and calls its action with the chosen button. value: the DateTime /
        /// TimeSpan chosen for prompts; null keeps the prompt's selected value.
        /// </summary>
        public void Tap(string button, object value = null)
        {
            int index = Buttons.ToList().IndexOf(button);
            if (index < 0)
                throw new ArgumentException($"'{button}' is not a button of this {Kind}", nameof(button));
            var action = answer(index, value);
            if (!Close())
                throw new InvalidOperationException($"The {Kind} is no longer open");
            action();
        }

        /// <summary>Closes the dialog without an answer.</summary>
        public void Dispose()
        {
            Close();
        }

        bool Close()
        {
            lock (gate)
            {
                if (!IsOpen)
                    return false;
                IsOpen = false;
            }
            UserDialogs.Remove(this);
            return true;
        }
    }
}
