// Stands in for the Acr.UserDialogs package: the dialog configurations the app builds, with the
// package's default button texts.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// The stub fixes "Ok" here; the package takes the default from the settable static
        /// AlertConfig.DefaultOkText.
        /// </summary>
        public string OkText { get; set; } = "Ok";
        public Action OnAction { get; set; }

        public AlertConfig SetTitle(string title) { Title = title; return this; }
        public AlertConfig SetMessage(string message) { Message = message; return this; }
        public AlertConfig SetOkText(string text) { OkText = text; return this; }
        public AlertConfig SetAction(Action action) { OnAction = action; return this; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        /// <summary>Called with true for the ok button, false for cancel.</summary>
        public Action<bool> OnAction { get; set; }

        public ConfirmConfig SetTitle(string title) { Title = title; return this; }
        public ConfirmConfig SetMessage(string message) { Message = message; return this; }
        public ConfirmConfig SetOkText(string text) { OkText = text; return this; }
        public ConfirmConfig SetCancelText(string text) { CancelText = text; return this; }
        public ConfirmConfig SetAction(Action<bool> action) { OnAction = action; return this; }
    }

    public enum MaskType
    {
        /// <summary>
        /// The stub has only None; the package also defines Black, Clear and Gradient.
        /// </summary>
        None
    }

    public class ProgressDialogConfig
    {
        public string Title { get; set; }
        public bool IsDeterministic { get; set; }
        public MaskType MaskType { get; set; }

        public ProgressDialogConfig SetTitle(string title) { Title = title; return this; }
        public ProgressDialogConfig SetIsDeterministic(bool isDeterministic) { IsDeterministic = isDeterministic; return this; }
        public ProgressDialogConfig SetMaskType(MaskType maskType) { MaskType = maskType; return this; }
    }

    public interface IProgressDialog : IDisposable
    {
        bool IsShowing { get; }
        void Show();
    }

    public enum ToastPosition
    {
        /// <summary>
        /// The stub has only Top, so a new ToastConfig shows at Top; in the package the default
        /// position is Bottom.
        /// </summary>
        Top
    }

    /// <summary>The button a toast may carry.</summary>
    public class ToastAction
    {
        public string Text { get; set; }
        public Action Action { get; set; }
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(2.5);
        public ToastPosition Position { get; set; }
        public ToastAction Action { get; set; }

        public ToastConfig SetDuration(TimeSpan duration) { Duration = duration; return this; }
        public ToastConfig SetPosition(ToastPosition position) { Position = position; return this; }

        /// <summary>Builds the toast's button; the callback fills it in.</summary>
        public ToastConfig SetAction(Action<ToastAction> action)
        {
            Action = new ToastAction();
            action(Action);
            return this;
        }
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public bool UseBottomSheet { get; set; }

        internal List<(string Text, Action Action)> Options { get; } = new List<(string Text, Action Action)>();
        internal (string Text, Action Action)? Cancel { get; private set; }

        public ActionSheetConfig SetCancel(string text)
        {
            Cancel = (text ?? "Cancel", null);
            return this;
        }

        public ActionSheetConfig Add(string text, Action action)
        {
            Options.Add((text, action));
            return this;
        }
    }

    public class DatePromptConfig
    {
        public string Title { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public bool IsCancellable { get; set; } = true;
        public DateTime? SelectedDate { get; set; }
        public DateTime? MinimumDate { get; set; }
        public DateTime? MaximumDate { get; set; }
        public Action<DatePromptResult> OnAction { get; set; }
    }

    public class DatePromptResult
    {
        public DatePromptResult(bool ok, DateTime selectedDate)
        {
            Ok = ok;
            SelectedDate = selectedDate;
        }

        public bool Ok { get; }
        public DateTime SelectedDate { get; }
    }

    public class TimePromptConfig
    {
        public string Title { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public bool IsCancellable { get; set; } = true;
        public TimeSpan? SelectedTime { get; set; }
        public int? MinimumMinutesTimeOfDay { get; set; }
        public int? MaximumMinutesTimeOfDay { get; set; }
        public Action<TimePromptResult> OnAction { get; set; }
    }

    public class TimePromptResult
    {
        public TimePromptResult(bool ok, TimeSpan selectedTime)
        {
            Ok = ok;
            SelectedTime = selectedTime;
        }

        public bool Ok { get; }
        public TimeSpan SelectedTime { get; }
    }
}
