/*
 * A start/stop timer contract whose Started property reports the current running state.
 */
namespace GalraVo.Core
{
    public interface ITimer
    {
        bool Started { get; }

        void Start();

        void Stop();
    }
}
