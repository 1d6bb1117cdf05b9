/*
 * Holds the logged-in credentials and the activity and interaction choices for dropdown menus, as
 * static state shared by every caller. Add_UserActivityDatas fills EventList from server data.
 * ActivityList then numbers the events that pass the M4List check and returns their titles.
 * Get_InteractionList maps a chosen dropdown index back to an event through ListIndex, stores it
 * in UserChooseActivity and returns that event's interaction titles. Set_UserChooseInteractive
 * then picks one interaction of that event. The calls depend on this order, since each reads the
 * state the previous one left.
 */
using Battlehub.UIControls;
using System;
using System.Collections.Generic;

namespace M4Editor
{
    public static class Account
    {
        public static string AccountID { get; private set; }
        public static string Password { get; private set; }

        /// <summary>
        /// Set by Get_InteractionList; Set_UserChooseInteractive reads it and does nothing while it
        /// is null.
        /// </summary>
        public static EventInfo UserChooseActivity = null;
        public static UserActivityDatas.Interactive UserChooseInteractive = null;

        public static List<EventInfo> EventList { get; private set; }

        public class EventInfo
        {
            /// <summary>
            /// Position of this event in the list ActivityList last returned, or -1 if it was left
            /// out; Get_InteractionList matches dropdown indexes against it.
            /// </summary>
            public int ListIndex = 0;

            /// <summary>
            /// 包含第一個===請選擇===
            /// </summary>
            public List<UserActivityDatas.Interactive> M4List;
            public int EventID { get; set; }
            public string EventTitle { get; private set; }

            public EventInfo(UserActivityDatas.Event eventInfo)
            {
                EventID = eventInfo.id;
                EventTitle = eventInfo.event_title;
                Init();
            }

            public EventInfo()
            {
                EventID = -1;
                EventTitle = "---請選擇---";
                Init();
            }

            /// <summary>
            /// Seeds M4List with a placeholder whose ids are all -1, so index 0 of every
            /// interaction list is the prompt entry and real interactions start at 1.
            /// </summary>
            void Init()
            {
                var _data = new UserActivityDatas.Interactive();
                _data.M4ID = -1;
                _data.event_id = -1;
                _data.interactive_id = -1;
                _data.interactive_title = "---請選擇---";
                M4List = new List<UserActivityDatas.Interactive>() { _data };
            }
        }

        public static void Set_UserChooseInteractive(int index)
        {
            // An index past the end of M4List leaves the previous choice in place.
            if ((UserChooseActivity != null) && (index < UserChooseActivity.M4List.Count))
                UserChooseInteractive = UserChooseActivity.M4List[index];
        }

        public static List<string> ActivityList
        {
            get
            {
                List<string> res = new List<string>();
                if (Method.CheckHasClassValue(EventList, 1))
                {
                    // Visible events are numbered from 1 because slot 0 of the result holds
                    // EventList[0]'s title. Example: with EventList [placeholder, A, B, C] where
                    // only A and C pass the check, A gets 1, B gets -1, C gets 2, and the result
                    // is [placeholder title, A, C].
                    int listIndex = 1;
                    for (int i = 0; i < EventList.Count; i++)
                    {
                        if (Method.CheckHasClassValue(EventList[i].M4List, 2))
                        {
                            EventList[i].ListIndex = listIndex;
                            listIndex++;
                            res.Add(EventList[i].EventTitle);
                        }
                        else
                        {
                            EventList[i].ListIndex = -1;
                        }
                        
                    }
                    // With no visible event, the result holds a single message entry instead of
                    // the placeholder title.
                    if(res.Count > 0)
                        res.Insert(0, EventList[0].EventTitle);
                    else
                        res.Add("沒有設定任何M4互動，請從後台新增");
                }

                return res;
            }
        }
        public static List<string> Get_InteractionList(int ActivityIndex)
        {
            List<string> res = new List<string>();

            if (EventList != null)
            {
                for (int i = 0, max = EventList.Count; i < max; i++)
                {
                    // The first event whose ListIndex equals the dropdown index becomes
                    // UserChooseActivity, and its M4List titles are returned with the placeholder
                    // first.
                    if (EventList[i].ListIndex == ActivityIndex)
                    {
                        UserChooseActivity = EventList[i];
                        break;
                    }
                }
                if (UserChooseActivity != null)
                {
                    var _list = UserChooseActivity.M4List;
                    if (_list != null)
                    {
                        for (int i = 0; i < _list.Count; i++)
                        {
                            res.Add(_list[i].interactive_title);
                        }
                    }
                }
            }

            return res;
        }

        public static void Add_UserActivityDatas(UserActivityDatas data)
        {
            if (data != null)
            {
                if (EventList == null)
                    EventList = new List<EventInfo>();

                var events = data.event_data;
                var m4s = data.m4_data;

                if (events != null)
                {
                    // When event data exists, the placeholder event with EventID -1 is put ahead
                    // of the server events; ActivityList reads it as EventList[0].
                    EventInfo _defaultInfo = new EventInfo();
                    EventList.Add(_defaultInfo);
                    for (int i = 0; i < events.Length; i++)
                    {
                        if (events[i] != null)
                            EventList.Add(new EventInfo(events[i]));
                    }
                }
                if(m4s != null)
                {
                    for (int i = 0; i < m4s.Length; i++)
                    {
                        if (m4s[i] != null)
                        {
                            // Each interaction is appended to every event whose EventID equals its
                            // event_id; an interaction with no matching event is dropped.
                            foreach (var _event in EventList)
                            {
                                if (m4s[i].event_id == _event.EventID)
                                {
                                    _event.M4List.Add(m4s[i]);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The credentials are kept in AccountID and Password before the request is sent; the
        /// result arrives only through the status callback passed to ServerConnector.
        /// </summary>
        public static void Login(string id, string pwd, Action<Login> status)
        {
            AccountID = id;
            Password = pwd;

            ServerConnector.ins.Login(AccountID, Password, status);
        }

        static void LoadRecentInteraction()
        {
        }

        public static void SaveRecentInteraction()
        {
        }
    }
}
