/// <summary>
/// Reply listing every module's interactive entries. GetM4InteractiveTrackID copies each entry's
/// track_id, in the same order, into a new array, and it needs interactive_data to be non-null.
/// </summary>
[System.Serializable]
public class GetAllModuleResourceData : APIResponseDataBase
{
    public class InteractiveClass
    {
        public int id;
        public string title, type, track_id;
    }

    public InteractiveClass[] interactive_data;

    public string[] GetM4InteractiveTrackID
    {
        get
        {
            var array = new string[interactive_data.Length];
            for (int i = 0; i < interactive_data.Length; i++)
            {
                array[i] = interactive_data[i].track_id;
            }
            return array;
        }
    }
}
