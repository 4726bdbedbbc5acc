/// <summary>
/// Declares no members of its own; all of its behaviour comes from
/// Singleton&lt;CustomMonoBehaviour&gt;.
/// </summary>
public class CustomMonoBehaviour : Singleton<CustomMonoBehaviour>
{
}
