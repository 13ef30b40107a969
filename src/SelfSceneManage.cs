/// <summary>
/// Holds the name of the scene MatchingScene loads next; WoScene rewrites it before switching.
/// </summary>
public class SelfSceneManage
{
    public static string goScene = "wo";
}
