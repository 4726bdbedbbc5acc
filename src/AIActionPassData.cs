/// <summary>
/// Holds the ids of a pass's passer and receiver.
/// </summary>
public class AIActionPassData 
{
	public string passerId;
	public string receiverId;
}
