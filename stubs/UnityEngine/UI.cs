// Stand-in for Unity's UI namespace: the scripts name it in a using and use none of its types.
namespace UnityEngine.UI
{
}
