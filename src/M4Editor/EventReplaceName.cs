/*
 * Checks and renames event ids within the current scene only. IsNameRepeat searches the events of
 * the frame, every module and every element. ReplaceName walks the same three sources and, for
 * each event, renames the id itself and each reference to it. References sit in different places
 * by type: the target of is_event_active conditions, the targets of set_event_active, fixed slots
 * in values for several command types, and odd indexes for probability_exe_event.
 */
namespace M4Editor
{
    public class EventReplaceName
    {
        public static bool IsNameRepeat(string name)
        {

            // Null frame, modules, elements or events lists are skipped, but the scene itself must
            // not be null.
            var scene = DataManager.ins.CurrentScene;

            if (scene.frame != null)
            {
                if (scene.frame.events != null)
                {
                    foreach (var e in scene.frame.events)
                    {
                        // Uses exact ordinal string equality and returns on the first match.
                        if (e.event_id == name)
                        {
                            return true;
                        }
                    }
                }
            }

            if (scene.modules != null)
            {
                foreach (var m in scene.modules)
                {
                    if (m.events != null)
                    {
                        foreach (var e in m.events)
                        {
                            if (e.event_id == name)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            if (scene.elements != null)
            {
                foreach (var m in scene.elements)
                {
                    if (m.events != null)
                    {
                        foreach (var e in m.events)
                        {
                            if (e.event_id == name)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        public static void ReplaceName(string oldName, string newName)
        {
            // Same old and new name means there is nothing to change.
            if (oldName == newName)
            {
                return;
            }

            var scene = DataManager.ins.CurrentScene;

            if (scene.frame != null)
            {
                if (scene.frame.events != null)
                {
                    foreach (var e in scene.frame.events)
                    {
                        ReplaceName(e, oldName, newName);
                    }
                }
            }

            if (scene.modules != null)
            {
                foreach (var m in scene.modules)
                {
                    if (m.events != null)
                    {
                        foreach (var e in m.events)
                        {
                            ReplaceName(e, oldName, newName);
                        }
                    }
                }
            }

            if (scene.elements != null)
            {
                foreach (var m in scene.elements)
                {
                    if (m.events != null)
                    {
                        foreach (var e in m.events)
                        {
                            ReplaceName(e, oldName, newName);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Renames one event and the references inside it. A null event or an unchanged name does
        /// nothing.
        /// </summary>
        public static void ReplaceName(M4EventData m4Event, string oldName, string newName)
        {
            if (m4Event == null)
            {
                return;
            }

            if (oldName == newName)
            {
                return;
            }
            if (m4Event.event_id == oldName)
            {
                m4Event.event_id = newName;
            }

            if (m4Event.conditions != null)
            {
                foreach (var condition in m4Event.conditions)
                {
                    // Only is_event_active conditions are treated as holding an event id in
                    // target.
                    if (condition.condition == M4ConditionType.is_event_active)
                    {
                        if (condition.target == oldName)
                        {
                            condition.target = newName;
                        }
                    }
                }
            }

            if (m4Event.commands != null)
            {
                foreach (var cmd in m4Event.commands)
                {
                    switch (cmd.cmd)
                    {

                        case M4CmdType.set_event_active:

                            // Every entry is compared, so a command listing several events renames
                            // each match.
                            for (int i = 0; i < cmd.targets.Count; i++)
                            {
                                if (cmd.targets[i] == oldName)
                                {
                                    cmd.targets[i] = newName;
                                }
                            }

                            break;
                        // These commands keep event ids in values[4] and values[5]. Those slots
                        // are read without a count check, so values needs at least six entries.
                        case (M4CmdType.hide_element):
                        case (M4CmdType.show_element):

                            if (cmd.values[4] == oldName)
                            {
                                cmd.values[4] = newName;
                            }
                            if (cmd.values[5] == oldName)
                            {
                                cmd.values[5] = newName;
                            }


                            break;
                        // The event id is expected at values[3].
                        case M4CmdType.set_qr_scan_active:


                            if (cmd.values[3] == oldName)
                            {
                                cmd.values[3] = newName;
                            }

                            break;
                        // These three commands keep the event id at values[1].
                        case M4CmdType.bg_download_file:
                        case M4CmdType.save_video_path_from_url:
                        case M4CmdType.share_video_path_from_url:


                            if (cmd.values[1] == oldName)
                            {
                                cmd.values[1] = newName;
                            }

                            break;

                        // The event id is at values[0] for these photo commands.
                        case M4CmdType.save_current_photo:
                        case M4CmdType.share_current_photo:

                            if (cmd.values[0] == oldName)
                            {
                                cmd.values[0] = newName;
                            }


                            break;

                        case M4CmdType.probability_exe_event:
                            // Checks indexes 1, 3, 5 and so on. For example, values [p0,e0,p1,e1]
                            // compares e0 and e1 and leaves the even entries alone.
                            for (int i = 1; cmd.values.Count > i; i += 2)
                            {
                                if (cmd.values[i] == oldName)
                                {
                                    cmd.values[i] = newName;
                                }
                            }

                            break;

                        // The delayed event id is at values[1].
                        case M4CmdType.delay_exe_event:
                            if (cmd.values[1] == oldName)
                            {
                                cmd.values[1] = newName;
                            }
                            break;
                    }

                }

            }
        }

    }
}
