// Stand-in for the Boomlagoon.JSON and DG.Tweening (DOTween) plug-ins: the game only names their namespaces in a using.
namespace Boomlagoon.JSON
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace DG.Tweening.Core
{
	internal static class NamespacePlaceholder
	{
	}
}
