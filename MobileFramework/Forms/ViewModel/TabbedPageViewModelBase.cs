/*
 * Base view model for a tabbed page that keeps the page and the app engine, plus a bindable
 * message label with text, color and font attributes. Setting the text also raises
 * IsMessageLabelVisible, which is true only for non-blank text. Until they are set, the color
 * reads as red and the font attributes as "None".
 */
using MobileFramework.Engine;
using MvvmHelpers;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace MobileFramework.Forms.ViewModel
{
	public abstract class TabbedPageViewModelBase<Tabbed> : BaseViewModel
	{
		protected readonly AppEngine appEngine = null;
		protected readonly Tabbed tabbedPage = default;

		String _messageLabel = null;
		Color? _messageLabelColor = null;
		String _messageLabelFontAttributes = null;

		public String MessageLabel
		{
			get { return _messageLabel; }
			set
			{
				_messageLabel = value;

				OnPropertyChanged();
				OnPropertyChanged(nameof(IsMessageLabelVisible));
			}
		}

		public bool IsMessageLabelVisible => !String.IsNullOrWhiteSpace(_messageLabel);

		public Color MessageLabelColor
		{
			get => _messageLabelColor == null ? Color.Red : _messageLabelColor.Value;
			set
			{
				_messageLabelColor = value;
				OnPropertyChanged();
			}
		}

		public String MessageLabelFontAttributes
		{
			get => String.IsNullOrWhiteSpace(_messageLabelFontAttributes) ? "None" : _messageLabelFontAttributes;
			set
			{
				_messageLabelFontAttributes = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Chains to the parameterless constructor so the app engine is always taken from
		/// AppEngine.Instance.
		/// </summary>
		public TabbedPageViewModelBase(Tabbed tabbedPage) : this() => this.tabbedPage = tabbedPage;

		public TabbedPageViewModelBase() => appEngine = AppEngine.Instance;
	}
}
