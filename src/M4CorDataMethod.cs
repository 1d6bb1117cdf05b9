/*
 * Helpers that fill the media fields of an M4CorData: one video URL, appendable BGM, sound and
 * image URL lists, and photo frame and tryout icon lists. Each list is created on first use
 * through the inherited GetTryValue, so callers can pass records whose lists are still null. The
 * ModuleClass and ModuleDataClass overloads unwrap module content and forward to the plain-value
 * overloads, and do nothing when that content is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class M4CorDataMethod : M4DataBase
{
    #region M4CorData
    protected void Add_VideoPath(M4CorData m4CorData, string path)
    {
        m4CorData.video_url = path;
    }

    /// <summary>
    /// Takes the first non-empty value of contents.url, data.url, video_filename_url,
    /// keyframevideo_filename_url and vr360_video_url, in that order. If all are empty or missing,
    /// video_url is left as it was.
    /// </summary>
    protected void Add_VideoPath(M4CorData m4CorData, ModuleClass contents)
    {
        if(contents != null)
        {
            if (!string.IsNullOrEmpty(contents.url))
            {
                Add_VideoPath(m4CorData, contents.url);
            }
            else if (contents.data != null)
            {
                if (!string.IsNullOrEmpty(contents.data.url))
                {
                    Add_VideoPath(m4CorData, contents.data.url);
                }
                else if (!string.IsNullOrEmpty(contents.data.video_filename_url))
                {
                    Add_VideoPath(m4CorData, contents.data.video_filename_url);
                }
                else if (!string.IsNullOrEmpty(contents.data.keyframevideo_filename_url))
                {
                    Add_VideoPath(m4CorData, contents.data.keyframevideo_filename_url);
                }
                else if (!string.IsNullOrEmpty(contents.data.vr360_video_url))
                {
                    Add_VideoPath(m4CorData, contents.data.vr360_video_url);
                }
            }
        }
    }

    /// <summary>
    /// Returns the list length after appending, which is the 1-based position of the new URL;
    /// Add_Sound and Add_Image follow the same pattern.
    /// </summary>
    protected virtual int Add_BGM(M4CorData m4CorData, string url)
    {
        GetTryValue(ref m4CorData.bgm_urls);
        m4CorData.bgm_urls.Add(url);
        return m4CorData.bgm_urls.Count;
    }

    protected virtual int Add_Sound(M4CorData m4CorData, string url)
    {
        GetTryValue(ref m4CorData.sound_urls);
        m4CorData.sound_urls.Add(url);
        return m4CorData.sound_urls.Count;

    }

    protected virtual int Add_Image(M4CorData m4CorData, string url)
    {
        GetTryValue(ref m4CorData.image_urls);
        m4CorData.image_urls.Add(url);
        return m4CorData.image_urls.Count;
    }

    protected void Add_PhotoFrame_Prompt(M4CorData m4CorData, ModuleDataClass data)
    {
        if(data != null)
        {
            Add_PhotoFrame_Prompt(m4CorData, data.intro, data.camera_mask, data.help);
        }
    }

    /// <summary>
    /// Replaces image_urls with a new list rather than appending, so URLs added earlier through
    /// Add_Image are dropped. Empty arguments are skipped, so help may land at index 0, 1 or 2.
    /// </summary>
    protected void Add_PhotoFrame_Prompt(M4CorData m4CorData, string intro, string camera_mask, string help)
    {
        m4CorData.image_urls = new List<string>();
        if (!string.IsNullOrEmpty(intro))
        {
            m4CorData.image_urls.Add(intro);
        }
        if (!string.IsNullOrEmpty(camera_mask))
        {
            m4CorData.image_urls.Add(camera_mask);
        }
        if (!string.IsNullOrEmpty(help))
        {
            m4CorData.image_urls.Add(help);
        }
    }

    protected void Add_PhotoFrame(M4CorData m4CorData, ModuleDataClass data)
    {
        if (data != null && data.photo_masks != null)
        {
            // photo_masks is copied into a new list before it is appended.
            Add_PhotoFrame(m4CorData, new List<string>(data.photo_masks));
        }
    }

    protected void Add_PhotoFrame(M4CorData m4CorData, List<string> photo_frame)
    {
        GetTryValue(ref m4CorData.photo_frame_urls);
        // Appends, so repeated calls accumulate frames; a null list makes AddRange throw
        // ArgumentNullException.
        m4CorData.photo_frame_urls.AddRange(photo_frame);
    }

    protected void Add_TryoutIcons(M4CorData m4CorData, ModuleDataClass data)
    {
        if (data != null && data.photo_icons != null)
        {
            Add_TryoutIcons(m4CorData, new List<string>(data.photo_icons));
        }
    }

    protected void Add_TryoutIcons(M4CorData m4CorData, List<string> photo_icons)
    {
        GetTryValue(ref m4CorData.tryout_image_urls);
        m4CorData.tryout_image_urls.AddRange(photo_icons);
    }
    #endregion
}
