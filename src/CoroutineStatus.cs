/*
 * Wraps a coroutine so callers can poll IsComplete or await AsTask; both change only after the
 * enumerator from RunCoroutine has been driven past the wrapped coroutine.
 */
using System.Collections;
using System.Threading.Tasks;

public class CoroutineStatus
{
    public bool IsComplete { get; private set; }

    private readonly IEnumerator coroutine;
    private readonly TaskCompletionSource<bool> tcs;

    public CoroutineStatus(IEnumerator coroutine)
    {
        this.coroutine = coroutine;
        this.tcs = new TaskCompletionSource<bool>();
    }

    public IEnumerator RunCoroutine()
    {
        yield return coroutine;
        IsComplete = true;
        tcs.SetResult(true);
    }

    public Task AsTask()
    {
        return tcs.Task;
    }
}
