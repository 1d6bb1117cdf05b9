/*
 * Validates and renames object ids within the current scene. IsNameRepeat rejects a name that
 * contains M4EditorManager.NowAllowString or that equals the id of the frame, any module or any
 * element. ReplaceName visits the frame, each module and each element, and renames each object's
 * own id and its parent reference. It also rewrites references inside that object's events.
 * Because every object is visited, every event owned by an object in the scene is covered.
 */
namespace M4Editor
{
    public class ObjectReplaceName
    {
        public static bool IsNameRepeat(string newName)
        {
            // A name containing this string is reported as a repeat, so callers refuse it the same
            // way as a duplicate.
            if (newName.Contains(M4EditorManager.NowAllowString))
            {
                return true;
            }

            // Only direct object_id fields are compared; event ids are checked separately by
            // EventReplaceName.
            var scene = DataManager.ins.CurrentScene;

            if (scene.frame != null)
            {
                if(scene.frame.object_id == newName)
                {
                    return true;
                }
            }

            if(scene.modules != null)
            {
                foreach (var m in scene.modules)
                {
                    if(m.object_id == newName)
                    {
                        return true;
                    }
                }
            }

            if(scene.elements != null)
            {
                foreach (var m in scene.elements)
                {
                    if (m.object_id == newName)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static void ReplaceName(string oldName, string newName)
        {
            if (oldName == newName)
            {
                return;
            }

            var scene = DataManager.ins.CurrentScene;

            // Null frame, modules or elements are skipped. The scene must not be null.
            if (scene.frame != null)
            {
                ReplaceName(scene.frame, oldName, newName);
            }

            if (scene.modules != null)
            {
                foreach (var m in scene.modules)
                {
                    ReplaceName(m, oldName, newName);
                }
            }

            if (scene.elements != null)
            {
                foreach (var m in scene.elements)
                {
                    ReplaceName(m, oldName, newName);
                }
            }


        }

        /// <summary>
        /// Renames one object and the object references in its events. A null object or an
        /// unchanged name does nothing.
        /// </summary>
        public static void ReplaceName(M4ObjectData objData, string oldName, string newName)
        {
            if (objData == null)
            {
                return;
            }

            if (oldName == newName)
            {
                return;
            }

            if (objData.object_id == oldName)
            {
                objData.object_id = newName;
            }

            // Children that name the renamed object as their parent are updated, so they still
            // point to it.
            if (objData.transform_settings != null)
            {
                if(objData.transform_settings.parent_object == oldName)
                {
                    objData.transform_settings.parent_object = newName;
                }
            }

            if (objData.events != null)
            {
                foreach (var e in objData.events)
                {
                    if (e.conditions != null)
                    {
                        foreach (var condition in e.conditions)
                        {
                            // Only the listed condition types hold an object id in target. Others,
                            // such as is_event_active whose target is an event id, are left
                            // unchanged.
                            switch (condition.condition)
                            {
                                case M4ConditionType.click:
                                case M4ConditionType.video_finish:
                                case M4ConditionType.ani_start:
                                case M4ConditionType.ani_finish:
                                case M4ConditionType.is_object_active:
                                case M4ConditionType.is_ani_playing:
                                case M4ConditionType.video_play:
                                case M4ConditionType.video_pause:
                                case M4ConditionType.video_stop:
                                case M4ConditionType.on_object_enable:
                                case M4ConditionType.is_video_playing:
                                case M4ConditionType.on_trigger_enter:
                                case M4ConditionType.on_trigger_exit:
                                    if (condition.target == oldName)
                                    {
                                        condition.target = newName;
                                    }
                                    break;

                            }
                        }
                    }

                    if (e.commands != null)
                    {
                        foreach (var cmd in e.commands)
                        {
                            // The listed commands hold object ids in targets. Every entry is
                            // compared, so a command with several targets renames each match.
                            switch (cmd.cmd)
                            {
                                case M4CmdType.move_object:
                                case M4CmdType.rotate_object:
                                case M4CmdType.scale_object:
                                case M4CmdType.fade_object:
                                case M4CmdType.set_active:
                                case M4CmdType.set_take_photo_state:
                                case M4CmdType.play_animation:
                                case M4CmdType.pause_animation:
                                case M4CmdType.stop_animation:
                                case M4CmdType.click_btn:
                                case M4CmdType.play_video:
                                case M4CmdType.play_target_video:
                                case M4CmdType.pause_video:
                                case M4CmdType.stop_video:
                                case M4CmdType.set_video_full_screen:
                                case M4CmdType.change_text:
                                    // A null targets list is skipped rather than iterated.
                                    if (cmd.targets != null)
                                    {
                                        for (int i = 0; i < cmd.targets.Count; i++)
                                        {
                                            if (cmd.targets[i] == oldName)
                                            {
                                                cmd.targets[i] = newName;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

        }

    }
}
