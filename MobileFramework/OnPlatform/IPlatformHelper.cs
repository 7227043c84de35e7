/*
 * Declares a platform service member that opens a URI and returns an asynchronous boolean result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace MobileFramework.OnPlatform
{
	[Preserve(AllMembers = true)]
	public partial interface IPlatformHelper
	{
		Task<bool> LaunchUri(Uri uri);

	}
}
