/*
 * A behavior that recolours an Entry while it is typed in: it subscribes to TextChanged when
 * attached and unsubscribes when detached, so a detached entry is no longer recoloured.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace MobileFramework.Forms.Behavior
{
    /// <summary>
    /// Shows Entry text in red while it is not an e-mail address.
    /// </summary>
    public class EntryEmailValidator : Behavior<Entry>
    {
        public const string EmailRegex = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            bool valid = string.IsNullOrEmpty(entry.Text) || Regex.IsMatch(entry.Text.Trim(), EmailRegex);
            entry.TextColor = valid ? Color.Default : Color.Red;
        }
    }
}
