/// <summary>The platform the app runs on; each has its own model URL (android_url, ios_url, pc_url; others use pc_url).</summary>
public enum AppPlatform
{
    android,
    iOS,
    pc,
    others
}

/// <summary>File types by their lower-case extension, as read from URLs and file keys.</summary>
public enum AppFileType
{
    Unknown,
    png,
    jpg,
    gif,
    mp3,
    mp4,
    assetbundle
}
