// Stand-in for MiniJSON (not available here): src imports the namespace and calls none of its members.
namespace MiniJSON { internal class Imported { } }
