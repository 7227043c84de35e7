/*
 * Validation helpers that read a value, mostly a property fetched by name through reflection, and
 * test it. They then call either action with the accepted value or mandatory with the property
 * name. Only Do, IsDecimal and IsInt catch exceptions, logging them with a dialog. The other
 * reflection-based checks let a missing property or a wrong cast throw to the caller.
 */
using System;
using MobileFramework.Forms.Behavior;
using MobileFramework.Forms.Utility;
using MobileFramework.Forms.Utility.Pickers;
using MobileFramework.Utility;

namespace MobileFramework.Engine.Utility
{
    public class Check
    {
        /// <summary>
        /// Esegui l'Action se la var e' diversa da null, altrimenti esegui Action
        /// </summary>
        /// <param name="value"></param>
        /// <param name="action"></param>
        /// <param name="mandatory"></param>
        public static void IsNotNullOrWhiteSpace(string value, Action<string> action, Action mandatory = null)
        {
            // Whitespace-only text counts as empty. Accepted text reaches action trimmed, so "
            // abc " is passed as "abc".
            if (!String.IsNullOrWhiteSpace(value))
            {
                action(value.Trim());
            }
            else
            {
                if (mandatory != null)
                {
                    mandatory();
                }
            }
        }

        /// <summary>
        /// Esegui l'Action se la var e' diversa da null, altrimenti esegui Action mandatory
        /// </summary>
        /// <param name="element"></param>
        /// <param name="propertyName"></param>
        /// <param name="action"></param>
        /// <param name="mandatory"></param>
        public static void IsNotNullOrWhiteSpace(object element, string propertyName, Action<string> action, Action<string> mandatory = null)
        {
            // The property must exist and hold a string or null. Otherwise the null returned by
            // GetProperty, or the cast, throws, and nothing here catches it.
            string value = (string)element.GetType().GetProperty(propertyName).GetValue(element, null);

            if (!String.IsNullOrWhiteSpace(value))
            {
                action(value.Trim());
            }
            else
            {
                if (mandatory != null)
                {
                    mandatory(propertyName);
                }
            }
        }

        public static void Do<T>(object element, string propertyName, Func<T, bool> customCheck, Action<T> action, Action<string> mandatory = null)
        {
            try
            {
                // A property type that does not match T makes the cast throw. The catch below
                // turns that into a logged error rather than a call to mandatory.
                T value = (T)element.GetType().GetProperty(propertyName).GetValue(element, null);
                if (customCheck(value))
                {
                    action(value);
                    return;
                }

                if (mandatory != null)
                {
                    mandatory(propertyName);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Error("Error in Check.Do: " + e.Message, e, showDialog: true);
            }
        }

        public static void IsDecimal(object element, string propertyName, Func<decimal, bool> customCheck, Action<decimal> action, Action<string> mandatory = null)
        {
            try
            {
                Decimal value;
                // The result of TryParse is ignored. Null or unparsable text leaves value at 0, so
                // "abc" reaches customCheck as 0 and customCheck decides whether 0 is accepted.
                // Parsing uses the current culture.
                Decimal.TryParse((string)element.GetType().GetProperty(propertyName).GetValue(element, null), out value);
                if (customCheck(value))
                {
                    action(value);
                    return;
                }

                if (mandatory != null)
                {
                    mandatory(propertyName);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Error("Error in Check.Do: " + e.Message, e, showDialog: true);
            }
        }

        public static void IsInt(object element, string propertyName, Func<int, bool> customCheck, Action<int> action, Action<string> mandatory = null)
        {
            try
            {
                int value;
                // Same rule as IsDecimal: text such as "12.5", or a number outside the int range,
                // fails to parse and is checked as 0.
                int.TryParse((string)element.GetType().GetProperty(propertyName).GetValue(element, null), out value);
                if (customCheck(value))
                {
                    action(value);
                    return;
                }

                if (mandatory != null)
                {
                    mandatory(propertyName);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Error("Error in Check.Do: " + e.Message, e, showDialog: true);
            }
        }

        public static void IsChecked(object element, string propertyName, Action<bool> action, Action<string> mandatory = null)
        {
            // Only true passes, so action always receives true; false calls mandatory.
            bool value = (bool)element.GetType().GetProperty(propertyName).GetValue(element, null);
            if (value)
            {
                action(value);
                return;
            }

            if (mandatory != null)
            {
                mandatory(propertyName);
            }
        }

        public static void IsValidEmail(object element, string propertyName, Action<string> action, Action<string> mandatory = null)
        {
            string value = (string)element.GetType().GetProperty(propertyName).GetValue(element, null);
            // The trimmed value must match EntryEmailValidator.EmailRegex. Empty input skips the
            // regex and goes straight to mandatory.
            if (!String.IsNullOrWhiteSpace(value) && System.Text.RegularExpressions.Regex.Match(value.Trim(), EntryEmailValidator.EmailRegex).Success)
            {
                action(value.Trim());
                return;
            }

            if (mandatory != null)
            {
                mandatory(propertyName);
            }
        }

        public static void IsValidDateTime(DateTime? value, Action<DateTime> action)
        {
            // A null date is skipped with no further call; this overload has no mandatory
            // callback.
            if (value == null)
            {
                return;
            }

            action((DateTime)value);
        }

        [Obsolete]
        public static void IsValidDateTime(object element, string propertyName, Action<DateTime> action, Action<string> mandatory = null)
        {
            // The unboxing cast throws if the property holds null or is not a DateTime.
            DateTime value = (DateTime)element.GetType().GetProperty(propertyName).GetValue(element, null);
            action(value);
        }

        public static void IsValidDateTime(UserDialogsDateTimePromptBinder dateTimePromptBinder, string propertyName, Action<DateTime> action, Action<string> mandatory)
        {
            // A null DateTime on the binder counts as missing and calls mandatory.
            if(dateTimePromptBinder.DateTime != null)
            {
                DateTime value = (DateTime)dateTimePromptBinder.DateTime;
                action(value);
                return;
            }

            if (mandatory != null)
            {
                mandatory(propertyName);
            }
        }

        public static void IsNotNullAndFormatRS3Framework(DateTime? value, Action<string> action)
        {
            if (value != null)
            {
                // The date is formatted by the ToStringResDataFramework extension; a null date
                // calls nothing.
                action(value.Value.ToStringResDataFramework());
            }
        }

        public static void IsNotNullAndFormatRS3Framework(object element, string propertyName, Action<string> action, Action<string> mandatory = null)
        {
            // An empty date calls mandatory, as the sibling checks do.
            DateTime? value = (DateTime?)element.GetType().GetProperty(propertyName).GetValue(element, null);
            // The cast to DateTime? accepts both DateTime and DateTime? properties, because a
            // boxed DateTime unboxes to either.
            if (value != null)
            {
                action(value.Value.ToStringResDataFramework());
                return;
            }

            if (mandatory != null)
            {
                mandatory(propertyName);
            }
        }

        [Obsolete]
        public static void IsSelection<T>(PickerSupportBase<T> lista, int index, Action<T> action)
        {
            if (index < 0)
            {
                return;
            }

            // Se index < 0 allora non è stato effettuato nessun cambio nel picker
            T item = lista.SourceElementAt(index);

            // An element that is null at a valid index is skipped as well.
            if (item != null)
            {
                action(item);
            }
        }

        public static void IsSelection<T>(UserDialogsActionSheetBinder<T> userDialogsActionSheetBinder, string propertyName, Action<T> action, Action<string> mandatory = null)
        {
            // IsSelected decides the outcome, not a null check on SelectedItem, so a selected item
            // that is null still reaches action.
            if (userDialogsActionSheetBinder.IsSelected)
            {
                action(userDialogsActionSheetBinder.SelectedItem);
                return;
            }

            if (mandatory != null)
            {
                mandatory(propertyName);
            }
        }
    }
}
