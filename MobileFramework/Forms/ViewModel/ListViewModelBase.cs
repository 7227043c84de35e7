/*
 * Base view model for a paged list page. Subclasses turn each DTO into a row and implement
 * LoadData, while this class holds the rows, the paging numbers and the page commands. A typical
 * LoadData calls StandardDoPostAsyncWithPaging. That method clears the list, writes paging into
 * the request and posts it behind a loading dialog. Back on the main thread, it either alerts or
 * stores the response through SetupSearchDataAndPaging. Page commands change CurrentPage, set
 * BookingReload to hide the list, then call LoadData again.
 */
using Acr.UserDialogs;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Http;
using MobileFramework.Http.Input.DTO;
using MobileFramework.Http.Output.DTO;
using MobileFramework.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace MobileFramework.Forms.ViewModel
{
	public abstract class ListViewModelBase<TPage, TListItem, DTO> : ContentPageViewModelBase<TPage>, IListVieModel where TPage : ContentPage
	{
		/// <summary>
		/// True while a reload is pending, which hides the list through ShowListView.
		/// </summary>
		bool _bookingReload = false;
		bool _loadInProgress = false;
		List<DTO> _searchData;

		Command _commandRefresh;
		Command _commandFirstPage;
		Command _commandLastPage;
		Command _commandBeforePage;
		Command _commandNextPage;

		protected abstract TListItem BuildListItem(DTO entity, int index);
		public abstract void LoadData();
		ObservableCollection<TListItem> _searchList = new ObservableCollection<TListItem>();

		#region Constructor

		public ListViewModelBase(TPage page, List<DTO> data) : this(page)
		{
			this.SetupSearchData = data;
		}

		public ListViewModelBase(TPage page) : base(page)
		{
			// Paging values are read from the binding container, and any value of zero or less is
			// replaced by the defaults of page size 10 and page 1.
			if (PageSize <= 0)
				PageSize = 10;

			if (CurrentPage <= 0)
				CurrentPage = 1;
		}

		#endregion

		#region Binding

		public bool BookingReload
		{
			get { return _bookingReload; }
			set
			{
				_bookingReload = value;

				OnPropertyChanged(nameof(BookingReload));
				// ShowListView depends on this flag, so its change is raised as well.
				OnPropertyChanged(nameof(ShowListView));
			}
		}

		public bool LoadInProgress
		{
			get { return _loadInProgress; }
			set
			{
				_loadInProgress = value;

				OnPropertyChanged(nameof(LoadInProgress));
			}
		}

		/// <summary>
		/// The list is visible only when no reload is pending and at least one row is stored.
		/// </summary>
		public bool ShowListView => !_bookingReload && _searchData != null && _searchData.Count > 0;

		public ObservableCollection<TListItem> SearchList
		{
			get { return _searchList; }
			set
			{
				_searchList = value;

				OnPropertyChanged(nameof(SearchList));
			}
		}
		#endregion

		#region Data

		protected List<DTO> SetupSearchData
		{
			private get => _searchData;
			// Rebuilds SearchList in place, giving each row its zero-based position. A null value
			// throws in the loop and is logged, leaving SearchList empty and no change
			// notifications raised.
			set
			{
				try
				{
					_searchData = value;

					SearchList.Clear();

					int index = 0;

					foreach (DTO data in _searchData)
					{
						SearchList.Add(BuildListItem(data, index++));
					}

					OnPropertyChanged(nameof(SearchList));
					OnPropertyChanged(nameof(ShowListView));
				}
				catch (Exception e)
				{
					Logger.Instance.Error("Error setup search data", e, false);
				}
			}
		}

		/// <summary>
		/// A given bookingReload is written to the field directly, so only ShowListView's change is
		/// raised, not BookingReload's. The stored list is the object passed in earlier and is
		/// cleared in place.
		/// </summary>
		public void ResetSearchData(bool? bookingReload = null)
		{
			if (bookingReload != null)
				_bookingReload = bookingReload.Value;

			_searchData?.Clear();
			SearchList?.Clear();

			OnPropertyChanged(nameof(SearchList));
			OnPropertyChanged(nameof(ShowListView));
		}
		#endregion Data

		#region Paging

		protected ListOutputDTOBase<DTO> SetupSearchDataAndPaging
		{
			// Example: Total 95, PageSize 10, page 3 returning 10 rows. Since 95 > 10, Pages = 95
			// / 10 = 9, and 9 * 10 < 95 makes it 10. First = 20, last = 20 + 10 = 30, and first
			// then becomes 21, so the page shows 21 to 30 of 95. With 7 total and 7 rows there is
			// one page showing 1 to 7, and with 0 total it shows 0 to 0.
			set
			{
				SetupSearchData = value.Data;

				CurrentTotalElement = value.Total;
				CurrentPageElement = value.Data.Count;

				if (CurrentTotalElement <= CurrentPageElement)
				{
					Pages = 1;
					CurrentPage = 1;

					CurrentPageFirstElement = CurrentTotalElement > 0 ? 1 : 0;
					CurrentPageLastElement = CurrentTotalElement;

					return;
				}

				// Integer division rounded up by the check below.
				Pages = CurrentTotalElement / PageSize;

				if (Pages * PageSize < CurrentTotalElement)
					Pages++;

				CurrentPageFirstElement = (CurrentPage - 1) * PageSize;
				CurrentPageLastElement = CurrentPageFirstElement + (CurrentPageElement < PageSize ? CurrentPageElement : PageSize);

				CurrentPageFirstElement++;
			}
		}

		protected void ApplyPaging(PageableInputDTOBase filter)
		{
			// Take holds the end offset rather than a count. For page 3 of size 10 this gives Skip
			// 20 and Take 30, with Page and PageSize sent as well.
			filter.Take = CurrentPage * PageSize;
			filter.Skip = (CurrentPage - 1) * PageSize;

			filter.Page = CurrentPage;
			filter.PageSize = PageSize;
		}

		protected void StandardDoPostAsyncWithPaging<TRequest, TResponse>(TRequest data, String url) where TRequest : PageableInputDTOBase where TResponse : ListOutputDTOBase<DTO>
		{
			// Old rows are cleared before the request, so they are gone while the loading dialog
			// shows.
			ResetSearchData();

			ApplyPaging(data);

			HttpRestRequest<TResponse> request = appEngine.HttpRequest<TResponse>(url);
			DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(data, result =>
			{
				// The result handler switches to the main thread before changing bound properties
				// or showing alerts.
				AppEngine.BeginInvokeOnMainThread(new Action(() =>
				{
					if (result.IsValid)
					{
						// An empty page shows a no-records alert and stores no data, so
						// ShowListView stays false.
						if (result.ResponseData.Data.Count == 0)
						{
							LoadInProgress = false;

							UserDialogs.Instance.Alert(new AlertConfig()
							{
								Title = page.Title,
								Message = I18n.Translate("MESSAGE_NO_RECORD_FOUND"),
								OkText = I18n.Translate("BUTTON_CLOSE")
							});

							return;
						}

						// The reload is over, so the list shows the new rows.
						BookingReload = false;
						SetupSearchDataAndPaging = result.ResponseData;

						LoadInProgress = false;
					}
					else
					{
						// On failure the result's own message is shown to the user.
						LoadInProgress = false;

						UserDialogs.Instance.Alert(new AlertConfig()
						{
							Title = page.Title,
							Message = result.Message,
							OkText = I18n.Translate("BUTTON_CLOSE")
						});
					}
				}));
			}));
		}
		#endregion Paging

		#region Paging Bindings

		/// <summary>
		/// Each paging value is kept in the binding container under its property name.
		/// </summary>
		public int CurrentPage
		{
			get { return BindingGet<int>(); }
			set { BindingSet(value); }
		}

		public int Pages
		{
			get { return BindingGet<int>(); }
			set { BindingSet(value); }
		}

		public int PageSize
		{
			get { return BindingGet<int>(); }
			set { BindingSet(value); }
		}

		public int CurrentPageElement
		{
			get { return BindingGet<int>(); }
			set { BindingSet(value); }
		}

		public int CurrentPageFirstElement
		{
			get { return BindingGet<int>(); }
			set { BindingSet(value); }
		}

		public int CurrentPageLastElement
		{
			get { return BindingGet<int>(); }
			set { BindingSet(value); }
		}

		public int CurrentTotalElement
		{
			get { return BindingGet<int>(); }
			set { BindingSet(value); }
		}
		#endregion Paging Bindings

		#region Command

		public Command RefreshCommand => _commandRefresh ?? (_commandRefresh = new Command(() => _executeRefresh()));

		/// <summary>
		/// Reloads the current page without changing CurrentPage.
		/// </summary>
		private void _executeRefresh()
		{
			BookingReload = true;
			LoadData();
		}

		#region Paging

		public Command FirstPageCommand => _commandFirstPage ?? (_commandFirstPage = new Command(() => _executeFirstPage()));

		private void _executeFirstPage()
		{
			// Already on the first page means nothing to reload.
			if (CurrentPage == 1)
				return;

			CurrentPage = 1;

			BookingReload = true;
			LoadData();
		}

		public Command LastPageCommand => _commandLastPage ?? (_commandLastPage = new Command(() => _executeLastPage()));

		private void _executeLastPage()
		{
			// Also skips when there is a single page, so no request is sent for the page already
			// shown.
			if (CurrentPage == Pages || Pages == 1)
				return;

			CurrentPage = Pages;

			BookingReload = true;
			LoadData();
		}

		public Command BeforePageCommand => _commandBeforePage ?? (_commandBeforePage = new Command(() => _executeBeforePage()));

		private void _executeBeforePage()
		{
			if (CurrentPage <= 1)
				return;

			CurrentPage--;

			BookingReload = true;
			LoadData();
		}

		public Command NextPageCommand => _commandNextPage ?? (_commandNextPage = new Command(() => _executeNextPage()));

		private void _executeNextPage()
		{
			// Pages comes from the last response, so the command stops at the last page it
			// reported.
			if (CurrentPage >= Pages)
				return;

			CurrentPage++;

			BookingReload = true;
			LoadData();
		}
		#endregion Paging
		#endregion Command
	}
}
