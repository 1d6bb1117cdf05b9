/// <summary>
/// Reply listing interactive entries with id, title, type and track_id.
/// </summary>
[System.Serializable]
public class GetModuleResourceData : APIResponseDataBase
{
    public class InteractiveClass
    {
        public int id;
        public string title, type, track_id;
    }

    public InteractiveClass[] interactive_data;
}
