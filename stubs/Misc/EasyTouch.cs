// Stand-in for EasyTouch (not available here): src imports its namespace and uses none of its types.
namespace HedgehogTeam.EasyTouch { internal class Imported { } }
