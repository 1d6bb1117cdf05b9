/*
 * Checks and renames navigation image names across the whole edited project, not just the current
 * scene. IsNameRepeat looks only at naviImageDatas. ReplaceName renames matching entries there. It
 * then updates each on_scan_target condition whose target is the old name, in the events of every
 * scene's frame, modules and elements.
 */
namespace M4Editor
{
    public class NaviImageReplaceName
    {
        public static bool IsNameRepeat(string name)
        {

            // A null list means no name can repeat, so the result is false.
            var naviImageDatas = DataManager.ins.EditM4.naviImageDatas;


            if (naviImageDatas != null)
            {
                foreach (var naviImage in naviImageDatas)
                {
                    if (naviImage.imageName == name)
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



            // Unlike IsNameRepeat, this loop has no null check, so naviImageDatas and scenes must
            // exist here.
            foreach (var naviImage in (DataManager.ins.EditM4.naviImageDatas))
            {
                if (naviImage.imageName == oldName)
                {
                    naviImage.imageName = newName;
                }
            }

            // Visits every scene of the edited project, because any scene's events may refer to
            // the image.
            foreach (var m4Data in (DataManager.ins.EditM4.scenes))
            {
                var scene = m4Data;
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
        }

        /// <summary>
        /// Only on_scan_target condition targets are rewritten. Commands are left untouched.
        /// </summary>
        private static void ReplaceName(M4EventData m4Event, string oldName, string newName)
        {
            if (m4Event.conditions != null)
            {
                foreach (var condition in m4Event.conditions)
                {
                    if (condition.condition == M4ConditionType.on_scan_target)
                    {
                        if (condition.target == oldName)
                        {
                            condition.target = newName;
                        }
                    }
                }
            }
        }

    }
}
