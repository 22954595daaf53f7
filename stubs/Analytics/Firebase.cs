// Stand-in for Firebase Analytics (not available here): src imports the namespace and calls none of its types
// (the project's FBAnalytics has empty bodies), so there is nothing to log.
namespace Firebase.Analytics { internal class Imported { } }
