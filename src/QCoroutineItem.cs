/// <summary>
/// One queued animation: the routine, its callback and context, and the game time it may start at.
/// </summary>
public class QCoroutineItem
{
	public AsyncAnim routineObj;
	public CoCallback callback;
	public CBContext context;
	public float timeToRun;
}
