/*
 * Property-less request body, kept whole by the linker through Preserve.
 */
using Xamarin.Forms.Internals;

namespace MobileFramework.Http.Input.DTO
{
	[Preserve(AllMembers = true)]
	public class EmptyInputDTO
	{
		

		public EmptyInputDTO()
		{
			

		}
	}
}
