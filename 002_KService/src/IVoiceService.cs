namespace K.Service
{
    /// <summary>
    /// Spoken payment prompts and amounts (K.CommonService.VoiceService). Silent until Launch(true).
    /// </summary>
    public interface IVoiceService
    {
        bool Check();

        void Launch(bool isLaunch);

        bool IsLaunch();

        void Speaking(VoiceEnum voice);

        void Speaking(string amount, VoiceEnum paymentMethods);

        VoiceEnum ToEnum(string type);
    }
}
