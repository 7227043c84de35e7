/*
 * Behavior that caps an Entry's text at MaxLength characters; it subscribes to TextChanged on
 * attach and unsubscribes on detach.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace MobileFramework.Forms.Behavior
{
    public class EntryLengthValidator : Behavior<Entry>
    {
        public int MaxLength { get; set; }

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

            // Pasting "abcdef" with MaxLength 4 trims one character per pass, since each Text
            // assignment raises TextChanged again: first "abcde", then "abcd".
            if (entry.Text != null && entry.Text.Length > MaxLength)
            {
                string text = entry.Text;
                text = text.Remove(text.Length - 1);
                entry.Text = text;
            }
        }
    }

}
