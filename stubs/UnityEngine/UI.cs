// Stand-in for the Unity engine: the UnityEngine.UI namespace one game file imports (nothing of it is used).
namespace UnityEngine.UI
{
	internal static class NamespaceAnchor { }
}
