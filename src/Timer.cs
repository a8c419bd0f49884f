/// <summary>
/// 由 Update(deltaTime) 推进的计时器：开始后每过 interval 秒触发一次 tick
/// </summary>
public class Timer
{
    public delegate void EventHandler();

    public event EventHandler tick;

    private float interval;
    private float elapsed;
    private bool running;

    public Timer(float interval)
    {
        this.interval = interval;
    }

    public void Start()
    {
        // Restarting throws away any partial interval.
        elapsed = 0;
        running = true;
    }

    public void Stop()
    {
        running = false;
    }

    public void Update(float deltaTime)
    {
        if (!running)
        {
            return;
        }
        elapsed += deltaTime;
        // Fires once per whole interval elapsed: interval 0.1 and deltaTime 0.25 fire twice and
        // keep about 0.05; the running check lets a tick handler's Stop end the loop.
        while (running && elapsed >= interval)
        {
            elapsed -= interval;
            if (tick != null)
            {
                tick();
            }
        }
    }
}
