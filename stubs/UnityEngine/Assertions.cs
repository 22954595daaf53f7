// Stand-in for Unity's engine (not available here): UnityEngine.Assertions (the scripts only import the namespace).
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition)
        {
            if (!condition) Debug.LogError("Assertion failed. Value was False");
        }
    }
}
