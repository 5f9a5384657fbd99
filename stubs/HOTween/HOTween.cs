// Stand-in for HOTween: only its namespaces, which two files import and never use.
namespace Holoville.HOTween
{
	internal static class Placeholder
	{
	}
}

namespace Holoville.HOTween.Core
{
	internal static class Placeholder
	{
	}
}
