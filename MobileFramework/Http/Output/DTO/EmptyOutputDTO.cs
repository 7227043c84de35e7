/*
 * Property-less response type, kept whole by the linker through Preserve.
 */
using Xamarin.Forms.Internals;

namespace MobileFramework.Http.Output.DTO
{
	[Preserve(AllMembers = true)]
	public class EmptyOutputDTO
	{
		

		public EmptyOutputDTO()
		{
			

		}
	}
}
