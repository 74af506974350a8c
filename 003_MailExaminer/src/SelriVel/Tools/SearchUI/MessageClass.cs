/*
 * Gives the nested constants class an explicit constructor that is never inlined.
 */
using System.Runtime.CompilerServices;

namespace SelriVel.Tools.SearchUI
{
	internal partial class MessageClass
	{
		internal partial class constants
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public constants()
			{
			}
		}
	}
}
