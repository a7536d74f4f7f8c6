namespace SpaceSomething.Common.Data
{
    /// <summary>
    /// Audio preferences; both volumes start at 100 while sound and music default to off.
    /// </summary>
    public class SpaceSomethingSettings
    {
        public bool IsSoundOn { get; set; }

        public bool IsMusicOn { get; set; }

        public int SoundVolume { get; set; } = 100;

        public int MusicVolume { get; set; } = 100;
    }
}
