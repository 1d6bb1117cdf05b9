/// <summary>The AR engine an M4 project is made for (M4Data.arEngine).</summary>
public enum M4AREngine
{
    AR_Foundation,
    None,
    CAVE
}

/// <summary>What an element's collider takes its size from.</summary>
public enum ColCorSize
{
    by_self_define,
    by_text,
    by_image
}

/// <summary>Where an M1/M3 audio button plays: the earpiece (listen) or the speaker.</summary>
public enum AudioOutputOption
{
    na,
    listen,
    speaker
}
