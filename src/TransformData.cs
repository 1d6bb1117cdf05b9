/*
 * Snapshots a Transform's name, parent and local position, rotation and scale, together with the
 * Transform itself. MatchData writes the snapshot back to that captured Transform or to another
 * one.
 */
using UnityEngine;

[System.Serializable]
public class TransformData : IClearStruct
{
    public string Name;
    public Vector3 Position;
    public Vector3 Rotation;
    public Vector3 Scale;
    public Transform Parent;

    public Transform Target;


    public TransformData() { }

    public TransformData(Transform target) {
        SetData(target);
    }

    public void SetData(Transform target) {
        // A null target leaves every field as it was.
        if(target!=null) {
            Name = target.name;
            Position = target.localPosition;
            // Rotation is kept as Euler angles, so writing it back restores an equivalent
            // orientation, not necessarily the same angle values.
            Rotation = target.localEulerAngles;
            Scale = target.localScale;
            Parent = target.parent;
            Target = target;
        }
    }

    public void MatchData(bool matchName = true,bool matchParent = true) {
        if(Target!=null) {
            if(matchName)
                Target.name = Name;
            // The parent changes before the local values are written, so the stored position,
            // rotation and scale apply relative to the restored parent.
            if(matchParent)
                Target.parent = Parent;
            Target.localPosition = Position;
            Target.localEulerAngles = Rotation;
            Target.localScale = Scale;
        }
    }
    public void MatchData(Transform target,bool matchNameAndParent = true) {
        if(target!=null) {
            if(matchNameAndParent) {
                target.name = Name;
                target.parent = Parent;
            }
            target.localPosition = Position;
            target.localEulerAngles = Rotation;
            target.localScale = Scale;
        }
    }

    public void Clear() {
        // Only the name and references are cleared; Position, Rotation and Scale keep their
        // values.
        Name = null;
        Parent = null;

        Target = null;
    }
}
