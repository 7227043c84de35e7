using Acr.UserDialogs;
using MobileFramework.Forms.StandardPage;
using MobileFramework.Localization;
using System;
using Xamarin.Forms;

namespace MobileFramework.Forms.ViewModel
{
	public abstract class ContentPageViewModelBase<Page> : ViewModelBase 
	{
		protected readonly Page page;

		public ContentPageViewModelBase(Page page):base()
		{
			this.page = page;
		}
		[Obsolete]
		public string MessageLabel
		{
			get => BindingGet<string>();
			set
			{
				BindingSet(value);
				OnPropertyChanged(nameof(IsMessageLabelVisible));
			}
		}

		[Obsolete]
		public bool IsMessageLabelVisible => !string.IsNullOrWhiteSpace(MessageLabel);


		public Color MessageLabelColor
		{
			get => BindingGet(Color.Red);
			set => BindingSet(value);
		}

		public string MessageLabelFontAttributes
		{
			get => BindingGet("None");
			set => BindingSet(value);
		}

		/// <summary>
		/// Default method for overriding OnGoBack method on Page
		/// </summary>
		/// <param name="canGoBackCondition">Check condition function</param>
		/// <param name="confirm">Action invoked after the user confirms</param>
		/// <returns>true check condition success (condition no post Confirm), false condition is post (Confirm dialog)</returns>
		public bool DefaultCheckDirtyAndCanGoBack(Func<bool> canGoBackCondition=null, Action confirm = null)
		{
			if (canGoBackCondition != null)
			{
				if (canGoBackCondition())
				{
					return true;
				}
			}
			else if (!IsBindingDirty)
			{
				return true;

			}

			UserDialogs.Instance.Confirm(new ConfirmConfig()
				.SetTitle(this.Title)
				.SetMessage(I18n.Translate("MESSAGE_CONFIRM_PAGE_DIRTY"))
				.SetOkText(I18n.Translate("BUTTON_YES"))
				.SetCancelText(I18n.Translate("BUTTON_CANCEL"))
			   .SetAction(confirmed =>
			   {
				   // Cancel keeps the user on the page.
				   if (!confirmed)
				   {
					   return;
				   }

					//call back page for Go back
					if (confirm != null)
					   confirm();
				   // Navigation back happens only when page is a ContentPageEngine; other page
				   // types only run confirm.
				   ContentPageEngine pe = page as ContentPageEngine;
				   if (pe != null)
						pe.GoBack();
			   }));
			return false;

		}
	}
}
