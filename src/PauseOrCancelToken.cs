using System.Threading;
using System.Threading.Tasks;

public class PauseOrCancelToken
{
    private PauseToken pt;
    private CancellationToken ct;

    public PauseOrCancelToken(PauseTokenSource pts, CancellationTokenSource cts)
    {
        pt = pts.Token;
        ct = cts.Token;
    }

    public CancellationToken CancellationToken { get { return ct; } }

    // useful in Tasks that have no CancellationTokenSource
    //   e.g. a CPU-intensive Task that uses a counter rather than checking for Cancellation
    public async Task PauseIfRequested() { await pt.WaitWhilePausedAsync(); }

    // useful in I/O Tasks using HttpClient or Stream as they can accept a CancellationToken
    public void CancelIfRequested() { ct.ThrowIfCancellationRequested(); }

    /// <summary>
    /// Cancellation is checked before and after waiting, so a cancel issued during a pause is seen
    /// as soon as the pause ends.
    /// </summary>
    public async Task PauseOrCancel()
    {
        ct.ThrowIfCancellationRequested();
        await pt.WaitWhilePausedAsync();
        ct.ThrowIfCancellationRequested();
    }
}
