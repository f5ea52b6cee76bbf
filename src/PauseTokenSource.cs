/*
 * Pauses through one shared TaskCompletionSource: while paused, m_paused holds it and waiters
 * await its task, and resuming swaps it to null atomically and completes it, which releases every
 * waiter.
 */
using System.Threading;
using System.Threading.Tasks;

public class PauseTokenSource
{
    internal static readonly Task s_completedTask = Task.FromResult(true);
    private volatile TaskCompletionSource<bool> m_paused;

    public bool IsPaused
    {
        get { return m_paused != null; }
        set
        {
            if (value)
            {
                // A new source is installed only when none exists, so repeated pauses keep the
                // source that waiters already hold.
                Interlocked.CompareExchange(ref m_paused, new TaskCompletionSource<bool>(), null);
            }
            else
            {
                while (true)
                {
                    var tcs = m_paused;
                    if (tcs == null)
                        return;
                    // The loop retries when another thread swapped the field between the read and
                    // the exchange, so exactly one resumer completes a given source.
                    if (Interlocked.CompareExchange(ref m_paused, null, tcs) == tcs)
                    {
                        tcs.SetResult(true);
                        break;
                    }
                }
            }
        }
    }
    public PauseToken Token { get { return new PauseToken(this); } }

    internal Task WaitWhilePausedAsync()
    {
        var cur = m_paused;
        return cur != null ? cur.Task : s_completedTask;
    }
}
