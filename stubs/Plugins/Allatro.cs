// Stand-in for the ALLATRO asset's namespace: the game imports it and uses nothing from it.
namespace ALLATRO
{
	internal static class Namespace { }
}
