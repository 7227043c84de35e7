/*
 * Paged list response with a total and an item list whose Data getter never returns null; the
 * obsolete write-only List property fills the same list.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace MobileFramework.Http.Output.DTO
{
	[Preserve(AllMembers = true)]
	public abstract class ListOutputDTOBase<DTO>
	{
		public int Total { get; set; }

		[Obsolete]
		public List<DTO> List { set { data = value; } }
		public List<DTO> Data { get { return _getNotEmptyData(); } set { data = value; } }
		List<DTO> data = new List<DTO>();
		private List<DTO> _getNotEmptyData()
		{
			// After null is assigned, each read returns a new empty list.
			return data ?? new List<DTO>();
		}
	}
}
