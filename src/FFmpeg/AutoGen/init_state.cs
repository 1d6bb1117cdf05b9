/*
 * Three initialisation stages numbered 0 to 2, from not started to done.
 */
namespace FFmpeg.AutoGen
{
    public enum init_state
    {
        AVLINK_UNINIT = 0,
        AVLINK_STARTINIT = 1,
        AVLINK_INIT = 2,
    }
}
