namespace proLoveRollColor
{
    /// <summary>
    /// Fixed settings shared by the panels.
    /// </summary>
    public class Const : Singleton<Const>
    {
        /// <summary>
        /// Ad placement ids: 0 opening, 1 reset, 2 win, 3 hint video, 6 envelope close, 7 envelope
        /// video, 8 turntable video, 9 rain video; 4 and 5 are not used.
        /// </summary>
        public string[] AdList = { "opening", "reset", "win", "hint_video", "unused_4", "unused_5", "envelope_close", "envelope_video", "turntable_video", "rain_video" };
    }
}
