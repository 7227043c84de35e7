/*
 * Observable model of the user. Standard fields live in a BindingContainer and raise change
 * notifications. A string dictionary holds custom values, with typed add, update and get helpers.
 * A separate custom info object can be attached. Flush empties the dictionary and attaches an
 * empty custom info, leaving the standard fields alone.
 */
using Module.Utility;
using MobileFramework.Forms.Utility.ListView;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace MobileFramework.Engine.Authentication {
    public class UserInfoStandard : ObservableListItem {
        private ImageSource _image;

        /// <summary>
        /// Every value is stored as a string; bool and int values go through ToString.
        /// </summary>
        public readonly Dictionary<string, string> CustomDictionary = new Dictionary<string, string>();
        /// <summary>
        /// The standard properties keep their values here rather than in fields.
        /// </summary>
        private BindingContainer bc = new BindingContainer();

        public UserInfoStandard() {
            // This default decides the placeholder image until Sex changes.
            Sex = "Male";
        }

        public int IdentityKey {
            get => bc.Get<int>();
            set {
                bc.Set(value);
                OnPropertyChanged();
            }
        }

        public string Name {
            get => bc.Get<string>();
            set {
                bc.Set(value);
                OnPropertyChanged();
            }
        }

        public string FamilyName {
            get => bc.Get<string>();
            set {
                bc.Set(value);
                OnPropertyChanged();
            }
        }

        public string NickName {
            get => bc.Get<string>();
            set {
                bc.Set(value);
                OnPropertyChanged();
            }
        }

        public string Avatar {
            get => bc.Get<string>();
            set {
                bc.Set(value);
                OnPropertyChanged();
            }
        }

        public string UserName {
            get => bc.Get<string>();
            set {
                bc.Set(value);
                OnPropertyChanged();
            }
        }

        public string Email {
            get => bc.Get<string>();
            set {
                bc.Set(value);
                OnPropertyChanged();
            }
        }

        public string Phone {
            get => bc.Get<string>();
            set {
                bc.Set(value);
                OnPropertyChanged();
            }
        }

        public string FullName {
            get => bc.Get<string>();
            set {
                bc.Set(value);
                OnPropertyChanged();
            }
        }

        public string Sex {
            get => bc.Get<string>();
            set {
                bc.Set(value);
                OnPropertyChanged();
            }
        }

        public string Pec {
            get => bc.Get<string>();
            set {
                bc.Set(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The placeholder is chosen from Sex on the first read and then cached. A later change of
        /// Sex does not refresh it. Setting null makes the next read build it again.
        /// </summary>
        public ImageSource AvatarImage {
            get {
                if (_image == null) {
                    _image = DefaultResourceCatalogue.Instance.ProfilePlaceholder(Sex);
                }
                return _image;
            }
            set {
                _image = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key. The change notification carries the key as the
        /// property name.
        /// </summary>
        public void Add(string key, string value) {
            CustomDictionary.Add(key, value);
            OnPropertyChanged(key);
        }

        public void Add(string key, bool value) {
            // Stored as "True" or "False", which GetBool's Boolean.Parse reads back.
            CustomDictionary.Add(key, value.ToString());
            OnPropertyChanged(key);
        }

        public void Add(string key, int value) {
            CustomDictionary.Add(key, value.ToString());
            OnPropertyChanged(key);
        }

        /// <summary>
        /// Inserts the key or overwrites it, never throwing on a duplicate.
        /// </summary>
        public void Update(string key, string value) {
            CustomDictionary[key] = value;
            OnPropertyChanged(key);
        }

        public void Update(string key, bool value) {
            CustomDictionary[key] = value.ToString();
            OnPropertyChanged(key);
        }

        public void Update(string key, int value) {
            CustomDictionary[key] = value.ToString();
            OnPropertyChanged(key);
        }

        /// <summary>
        /// A missing key, a null value or an empty value all return the default. For example, a
        /// stored "" with default "x" returns "x".
        /// </summary>
        public string Get(string key, string defaultValue = "") {
            String value = null;
            CustomDictionary.TryGetValue(key, out value);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        /// <summary>
        /// An unparsable value is logged and gives the default. For example, "1" stored by Add(int)
        /// fails Boolean.Parse and returns defaultValue.
        /// </summary>
        public bool GetBool(string key, bool defaultValue = false) {
            String value = null;
            CustomDictionary.TryGetValue(key, out value);
            if (string.IsNullOrEmpty(value)) {
                return defaultValue;
            }
            try {
                return Boolean.Parse(value);
            } catch (Exception ex) {
                Logger.Instance.Error("Error convert bool value for key '" + key + "' => '" + value + "'", ex);
                return defaultValue;
            }
        }

        public void CustomDictionaryClear() {
            CustomDictionary.Clear();
        }

        /// <summary>
        /// Null until SetCustomInfo or Flush sets it.
        /// </summary>
        public IUserInfoCustom CustomInfo { get; private set; }

        public void SetCustomInfo(IUserInfoCustom customInfo) {
            this.CustomInfo = customInfo;
        }

        /// <summary>
        /// Standard properties such as Name or Email are not cleared here.
        /// </summary>
        public void Flush() {
            this.CustomDictionaryClear();
            this.CustomInfo = new UserInfoCustomEmpty();
        }

        /// <summary>
        /// A plain property that raises no change notification.
        /// </summary>
        public bool LockChangePassword { get; set; }
    }

    public class UserInfoCustomEmpty : IUserInfoCustom {
    }
}
