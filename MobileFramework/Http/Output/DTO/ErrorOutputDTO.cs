/*
 * Error DTO read from 400 and 401 response bodies; its Error and Error_Description properties
 * alias Code and Message, so either JSON naming fills the same values.
 */
using System;

using MobileFramework.Localization;
using Xamarin.Forms.Internals;

namespace MobileFramework.Http.Output.DTO
{
	class ErrorOutputDTO
	{
		public string Error { get { return this.Code; }  set { this.Code = value; } }
		public string Error_Description { get { return this.Message; } set { this.Message = value; } }
		private string _message;
		public int Type { get; set; }
		public string Code { get; set; }
		public string Message {
			get
			{
				// An empty message falls back to the code: Code "E1" with no message reads as
				// "E1".
				if (!string.IsNullOrEmpty(_message))
					return _message;
				return Code;
			}
			set { _message = value; }
		}

		public object[] ValidationError { get; set; }
		public object[] StackTrace { get; set; }
		public object[] Data { get; set; }

	}
}
