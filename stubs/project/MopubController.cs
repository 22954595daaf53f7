// Stand-in for the MoPub ad controller (not available here): the project's own in-editor fake ads, EditorAdsController.
public class MopubController : EditorAdsController
{
}
