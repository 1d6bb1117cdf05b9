/// <summary>
/// Reply whose comment is an array of filename entries, hiding the base string field. OriPathString
/// gives the first entry's ios_filename_ori, or null when Method.CheckHasClassValue rejects the
/// array, and Clear also clears that array.
/// </summary>
[System.Serializable]
public class PCAssetbundleS3PathData : APIResponseDataBase
{
    public data[] comment;
    public class data : IClearStruct
    {
        public string android_filename_ori;
        public string ios_filename_ori;

        public void Clear()
        {
            android_filename_ori = default(string);
        }
    }

    #region Function
    public string OriPathString
    {
        get
        {
            if (!Method.CheckHasClassValue(comment, 1)) return default(string);
            return comment[0].ios_filename_ori;
        }
    }
    #endregion

    public override void Clear()
    {
        base.Clear();
        Method.ClearClassIFArray(ref comment);
    }
}
