/// <summary>
/// Standalone build targets, with Itchio as the only value.
/// </summary>
public enum StandalonePlatform
{
    Itchio
}
