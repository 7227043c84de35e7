/*
 * Request DTOs for paged, sorted and filtered list queries. Take defaults to 99999 and Skip to
 * zero, Sort starts as an empty list, and Filter stays null until set. A Filter can nest further
 * Filter objects in its filters list, so filters form a tree.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace MobileFramework.Http.Input.DTO
{
	[Preserve(AllMembers = true)]
	public class PageableInputDTOBase
	{
		public int Skip { get; set; }
		public int Take { get; set; }= 99999;
		public int Page { get; set; }
		public int PageSize { get; set; }
		public List<Sort> Sort { get; set; }
		public Filter Filter { get; set; }

	
		public PageableInputDTOBase()
		{
			Sort = new List<Sort>();
		}
	}

	[Preserve(AllMembers = true)]
	public class Sort
	{
		public string Field { get; set; }
		public string Dir { get; set; }
		public Sort()
		{

		}

		public Sort(string field, string dir) : this()
		{
			Field = field;
			Dir = dir;
		}
	}

	[Preserve(AllMembers = true)]
	public class Filter
	{
		public string Field { get; set; }
		public string Operator { get; set; }
		public Object Value { get; set; }
		public string Logic { get; set; }
		public List<Filter> filters { get; set; }
		public Filter()
		{

		}
	}

}
