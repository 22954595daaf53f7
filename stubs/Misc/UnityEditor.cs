// Stand-in for the UnityEditor assembly (not available here; there is no editor): src imports the namespace and
// uses none of its types.
namespace UnityEditor { internal class Imported { } }
