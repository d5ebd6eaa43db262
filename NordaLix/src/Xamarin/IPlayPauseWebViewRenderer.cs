/*
 * Contract for a web view renderer that can be paused and resumed.
 */
namespace NordaLix.Xamarin
{
    public interface IPlayPauseWebViewRenderer
    {
        void Pause();
        void Resume();
    }

    
}
