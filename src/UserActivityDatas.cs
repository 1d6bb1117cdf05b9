/// <summary>
/// Reply listing events and M4 interactive entries. Each entry type formats its fields through
/// Method.GetLogValueFormat in ToString for logging.
/// </summary>
[System.Serializable]
public class UserActivityDatas : APIResponseDataBase
{
    public class Event
    {
        public int id;
        public string event_title;

        public override string ToString()
        {
            return Method.GetLogValueFormat("id", id, "event_title", event_title);
        }
    }
    public class Interactive
    {
        public int M4ID;
        public int event_id;
        public int interactive_id;
        public string interactive_title;

        public override string ToString()
        {
            return Method.GetLogValueFormat("M4ID", M4ID, "event_id", event_id, "interactive_id", interactive_id, "interactive_title", interactive_title);
        }
    }

    public Event[] event_data;
    public Interactive[] m4_data;
}
