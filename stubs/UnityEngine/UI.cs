// Stand-in for the UnityEngine.UI namespace. The scripts name it in their usings but use none of its
// types (their UI is NGUI's), so it only has to exist.
namespace UnityEngine.UI
{
    internal static class NamespaceMarker
    {
    }
}
