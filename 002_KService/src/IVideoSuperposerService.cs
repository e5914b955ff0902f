namespace K.Service
{
    /// <summary>
    /// Text overlay on the camera picture through the overlay box named by the VideoSuperposer_*
    /// settings (K.VideoSuperposerService.VideoSuperposerServiceImpl).
    /// </summary>
    public interface IVideoSuperposerService
    {
        bool Init();

        bool SetWord(string txt);

        void Clear();

        void Exit();
    }
}
